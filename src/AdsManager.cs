/*
 * Runs one persistent hub for ads, purchases, analytics and consent. Start sets up Google Mobile
 * Ads banners, interstitials and a rewarded video, maps SKUs and starts OpenIAB billing, turns on
 * Firebase Analytics, and starts a country lookup that can open an age-verification dialog. Game
 * code reaches it through the static Instance and calls one trigger per moment, such as
 * OnNextButton or OnGameFail; each trigger shows a loader on CanvasObj, waits three seconds, then
 * shows the matching interstitial if one is loaded. Shared state lives in PlayerPrefs string flags
 * (RemoveAds, ConsentReceived, UserConsent, IPPermission) that the triggers and pop-ups read
 * before acting. Results go back through OnRewardedVideoCallBack after a rewarded video pays out
 * and through OnItemPurchased after a store purchase succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using Firebase.Analytics;
using OnePF;
using GoogleMobileAdsMediationTestSuite.Api;

public class AdsManager : MonoBehaviour, AdsPlacement
{
    /// <summary>
    /// Set by the first instance to wake. Later copies destroy their GameObject in Awake, so
    /// callers reach the live manager through this field.
    /// </summary>
    public static AdsManager Instance;
    public static string consentValue = "false";
    private RewardVideoResults _rewardVideoResults;
    /// <summary>
    /// These hold the reward kind and amount given to ShowRewardedVideo until
    /// RewardBasedVideo_OnAdRewarded passes them on. The amount the ad itself reports is not used.
    /// </summary>
    private RewardType _rewardType;
    private int _rewardValue;
    [Space(10)]
    public bool TestMode;
    [Space(10)]
    public bool TestDevice;
    [Space(10)]
    public bool isPlayerPrefsDelete;
    [Space(20)]
    public GameObject CanvasObj;
    public GameObject AdLoader;
    /// <summary>
    /// Stays null until CheckConsent parses a reply, so after a failed lookup StartConsent matches
    /// no listed country.
    /// </summary>
    private string countryCode;
    public DialogBox DialogBox;
    public GameObject Loading;
    /// <summary>
    /// The loader currently on screen. ShowAdLoader replaces it, and each Show*Ad coroutine
    /// destroys it after its wait.
    /// </summary>
    private GameObject LoaderObj;
    protected bool firebaseInitialized = false;
    #region AdManager_Admob_Variables
    [Header("Google Mobile Ads Ids")]
    [Space(10)]
    [Tooltip("Please enter the Google Mobile Ads Ids here and include your appIds in meta data of AndroidManifest.xml")]
    public string admobAppId;
    public string admobMenuBannerId;
    public string admobRectBannerId;
    public string admobTopLeftBannerId;
    public string admobTopRightBannerId;
    [Space(10)]
    public string onLoadingInterstitialId;
    public string onHomeInterstitialId;
    public string onNextInterstitialId;
    public string onReplayInterstitialId;
    public string onPauseInterstitialId;
    public string onGameFailInterstitialId;
    public string onGameCompleteInterstitialId;
    public string onMoreGamesInterstitialId;
    public string onExitInterstitialId;
    public string onSettingsInterstitialId;

    [Space(10)]
    public string admobRewardBasedVideoAdId;
    /// <summary>
    /// Each banner view is created, loaded and hidden once, from StartRequesting. The Show and Hide
    /// wrappers only toggle visibility, and they do nothing while a view is still null.
    /// </summary>
    private  BannerView menubannerView;
    private  BannerView rectbannerView;
    private  BannerView topLeftbannerView;
    private  BannerView topRightbannerView;
     /// <summary>
     /// Each interstitial field is replaced through a ref parameter in RequestInterstitial. It
     /// stays null until StartRequesting reaches that placement.
     /// </summary>
     internal  InterstitialAd onLoadingInterstitial;
    private  InterstitialAd onHomeInterstitial;
    private  InterstitialAd onNextInterstitial;
    private  InterstitialAd onReplayInterstitial;
    private  InterstitialAd onPauseInterstitial;
    private  InterstitialAd onGameFailInterstitial;
    private  InterstitialAd onGameCompleteInterstitial;
    private  InterstitialAd onMoreGamesInterstitial;
    private  InterstitialAd onExitInterstitial;
    private  InterstitialAd onSettingsInterstitial;
    /// <summary>
    /// Holds the interstitial last passed to ShowAdmobInterstetials, whether or not it was shown.
    /// Interstitial_OnAdClosed reloads this one.
    /// </summary>
    private InterstitialAd adServed;
    private RewardBasedVideoAd rewardBasedVideo;
    private AdRequest menubannerRequest;
    private AdRequest rectBannerRequest;
    private AdRequest TopLeftBannerRequest;
    private AdRequest TopRightBannerRequest;
    /// <summary>
    /// Overwritten by every RequestInterstitial call and reused for all later interstitial reloads.
    /// The rebuilt requests differ only in the test-device setting, which is the same for all of
    /// them.
    /// </summary>
    private AdRequest interstitialRequest;
    private AdRequest rewardedRequest;
    #endregion //AdManager_Admob_Variables    
    
    // OpenIAB
    private bool _isInitialized;
    /// <summary>
    /// _isInitialized becomes true only on billingSupportedEvent, and it gates purchases and price
    /// lookups. _inventory keeps the last non-null query result.
    /// </summary>
    private Inventory _inventory;
    #region AdManager_OpenIAB_Variables    
    [Space (10)]
    public string base64Key;
    /// <summary>
    /// Each entry is mapped to the same id for the Google store in InitializeAds.
    /// </summary>
    public string[] skus;
    /// <summary>
    /// Compared with the purchased SKU by the handler that Awake adds to OnItemPurchased.
    /// </summary>
    public string removeAdsSku = "remove_ads";
    #endregion //AdManager_OpenIAB_Variables
    #region AdManager_OtherVariables
    internal string mediatedBanner;
    internal string mediatedInterstitial;
    internal string mediatedrewardedVideo;
    private string currentPurchasingSku;
    private string adsManagerVersion = "2.1";
    /// <summary>
    /// Checked by CheckPermissions on Android only.
    /// </summary>
    private const string STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
    public enum SensitiveInfo
    {
        storagePermission,
        IPAddress
    }
    #endregion //AdManager_OtherVariables
    /// <summary>
    /// Sets the parent that ShowAdLoader, LoadScene and every pop-up attach to. Nothing else in
    /// this class changes CanvasObj.
    /// </summary>
    public void SetCanvas(GameObject _parent)
    {
        CanvasObj = _parent;
    }

    public GameObject GetCanvas()
    {
        return CanvasObj;
    }
    private void ShowAdLoader()
    {
        // The loader is parented to the canvas with worldPositionStays false, so it takes the
        // canvas layout rather than its prefab world position. CanvasObj must be set first, or
        // this throws. A loader still showing from an earlier trigger is removed first.
        if (LoaderObj) Destroy(LoaderObj);
        LoaderObj = Instantiate(AdLoader);
        LoaderObj.transform.SetParent(GetCanvas().transform, false);
    }

    #region Load_Custom_Scene
    /// <summary>
    /// Instantiates the Loading prefab and hands it the scene name, then parents it to the canvas
    /// with worldPositionStays false so it takes the canvas layout. The load itself is done by the
    /// Loading component.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        GameObject loader = Instantiate(Loading);
        loader.GetComponent<Loading>().LoadScene(sceneName);
        loader.transform.SetParent(GetCanvas().transform, false);
    }
    /// <summary>
    /// This function loads scene at specific index
    /// </summary>
    /// <param name="sceneIndex"></param>
    public void LoadScene(int sceneIndex)
    {
        // Same flow as the name overload, but by build index.
        GameObject loader = Instantiate(Loading);
        loader.GetComponent<Loading>().LoadScene(sceneIndex);
        loader.transform.SetParent(GetCanvas().transform, false);
    }
    #endregion

    #region AdManager_Admob_BannerFunctions
    /// <summary>
    /// This will Show top, bottom or middle positioned banner at bottom of the screen
    /// </summary>
    public void ShowMenuBanner()
    {
        ShowAdmobMenuBanner();
    }
    /// <summary>
    /// This will close the bottom banner if showen
    /// </summary>
    public void HideMenuBanner()
    {
        HideAdmobMenuBanner();
    }
    /// <summary>
    /// This will Show square position centered banner in middle of the screen
    /// </summary>
    public void ShowRectBanner()
    {
        ShowAdmobRectBanner();
    }
    /// <summary>
    /// This will close the square banner if showen
    /// </summary>
    public void HideRectBanner()
    {
        HideAdmobRectBanner();
    }
    /// <summary>
    /// This will show top left banner for other functionalities
    /// </summary>
    public void ShowTopLeftBanner()
    {
        ShowAdmobTopLeftBanner();
    }
    /// <summary>
    /// This will hide top left banner for other functionalities
    /// </summary>
    public void HideTopLeftBanner()
    {
        HideAdmobTopLeftBanner();
    }
    /// <summary>
    /// This will show top right banner for other functionalities
    /// </summary>
    public void ShowTopRightBanner()
    {
        ShowAdmobTopRightBanner();
    }
    /// <summary>
    /// This will hide top right banner for other functionalities
    /// </summary>
    public void HideTopRightBanner()
    {
        HideAdmobTopRightBanner();
    }
    /// <summary>
    /// This will show both top left and right banners for other functionalities
    /// </summary>
    public void ShowOtherBanners()
    {
        ShowAdmobTopLeftBanner();
        ShowAdmobTopRightBanner();
        ShowAdmobRectBanner();
    }
    /// <summary>
    /// This will hide both top left and right banners for other functionalities
    /// </summary>
    public void HideOtherBanners()
    {
        HideAdmobTopLeftBanner();
        HideAdmobTopRightBanner();
        HideAdmobRectBanner();
    }
    #endregion //AdManager_Admob_BannerFunctions

    #region AdManager_SharedEvents
    /// <summary>
    /// Raised by RewardBasedVideo_OnAdRewarded with Completed, plus the type and amount that the
    /// caller gave ShowRewardedVideo.
    /// </summary>
    public delegate void OnRewardedVideo(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward);
    public event OnRewardedVideo OnRewardedVideoCallBack;
    /// <summary>
    /// Raised only with true, from purchaseSucceededEvent. Awake always subscribes a handler, so
    /// the event has at least one listener when it fires.
    /// </summary>
    public delegate void OnInappItemPurchase(bool _result, string _productID);
    public event OnInappItemPurchase OnItemPurchased;
    #endregion //AdManager_SharedEvents
    /// <summary>
    /// Keeps one manager across scene loads: the first instance stores itself and survives loading,
    /// and later ones destroy their GameObject. The code after the if still runs in a copy being
    /// destroyed, because Destroy takes effect only at the end of the frame.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this.gameObject);
        }
        //REmove all saved data in Playerprefs will help to revoke permissions etc.
        if (isPlayerPrefsDelete)
        {
            PlayerPrefs.DeleteAll();
        }
        // A bought remove-ads SKU turns every ad placement off.
        OnItemPurchased += (bought, sku) => { if (bought && sku == removeAdsSku) PlayerPrefs.SetString("RemoveAds", "true"); };

    }
    /// <summary>
    /// Opens the mediation test suite for the configured app id. Its dismissal is only logged, by
    /// HandleMediationTestSuiteDismissed.
    /// </summary>
    public void ShowMediationTestSuite()
    {
        MediationTestSuite.Show(admobAppId);
    }

    /// <summary>
    /// Ad setup runs first, so StartRequesting begins its staggered loads while Firebase is set up
    /// and the country lookup is in flight. The test-suite dismissal handler is added last.
    /// </summary>
    void Start()
    {
        ///Call to initialise ads function
        InitializeAds();

        ///firebase call
        InitializeFirebase();
        StartCoroutine(CheckConsent());
        MediationTestSuite.OnMediationTestSuiteDismissed += HandleMediationTestSuiteDismissed;
    }

    public void HandleMediationTestSuiteDismissed(object sender, System.EventArgs args)
    {
        print("HandleMediationTestSuiteDismissed event received " + args);
    }
    #region AdManager_InitializeAds
    /// <summary>
    /// AdMob initialises and starts its requests first. Then every SKU is mapped to itself for the
    /// Google store, and only after that does OpenIAB.init run with those mappings in place.
    /// </summary>
    internal void InitializeAds()
    {
        ///admob initialization
        InitializeAdmob();

        for (int i = 0; i < skus.Length; i++)
        {
            OpenIAB.mapSku((string)skus[i], OpenIAB_Android.STORE_GOOGLE, (string)skus[i]);
        }
        ///OpenIAB initialization
        InitializeOpenIab();
    }
    #endregion //AdManager_InitializeAds

    #region AdManager_OpenIAB
    #region AdManager_OpenIAB_OnEnable
    /// <summary>
    /// The handlers go on static OpenIAB events, so OnDisable removes exactly this set. Without
    /// that, a disabled or destroyed manager would still receive billing callbacks.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events for illustration purposes
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
    #endregion //AdManager_OpenIAB_OnEnable

    #region AdManager_OpenIAB_OnDisable
    void OnDisable()
    {
        // Remove all event handlers
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
    #endregion //AdManager_OpenIAB_OnDisable
    #endregion //AdManager_OpenIAB

    #region AdManager_Consent
    /// <summary>
    /// CheckConsent queries this endpoint. The parser expects a JSON reply that contains a
    /// countryCode field.
    /// </summary>
    public string getCountryCodeAPI = "http://ip-api.com/json/";
    /// <summary>
    /// Waits for the request to finish and takes the two-letter code if the reply has one. It then
    /// always calls StartConsent, so a failed lookup still runs the check, with a null code, and
    /// asks nothing.
    /// </summary>
    IEnumerator CheckConsent()
    {
        WWW www = new WWW(getCountryCodeAPI);
        yield return www;

        // check for errors
        if (!string.IsNullOrEmpty(www.text) || www.text.Length != 0)
        {
            string dataB = www.text;
            string[] arrString = dataB.Split(new[] { "countryCode" }, System.StringSplitOptions.RemoveEmptyEntries);
            // The reply is split on the literal key "countryCode", so element 1 is the text right
            // after that key. Substring(3, 2) skips the three characters of closing quote, colon
            // and opening quote and takes the two-letter code. For example, in
            // `"countryCode":"DE",` it yields DE. An error reply has no such key and sets no code.
            if (arrString.Length > 1)
                countryCode = arrString[1].Substring(3, 2);
        }
        StartConsent();
    }
    /// <summary>
    /// Stores the answer as lowercase true or false under IPPermission. PermissionGranted is set to
    /// true either way, so it records only that an answer was given.
    /// </summary>
    internal void IPPermissionResult(bool permission)
    {
        if (permission)
        {
            PlayerPrefs.SetString("IPPermission", "true");
        }
        else
        {
            PlayerPrefs.SetString("IPPermission", "false");
        }
        PlayerPrefs.SetString("PermissionGranted", "true");
    }
    /// <summary>
    /// Asks for consent only when the looked-up code is in the listed set (the EU members plus GB,
    /// CH, NO, IS and LI) and no consent has been stored yet. ConsentReceived defaults to false
    /// when unset, so a first run looked up as DE opens the age dialog, while US or a failed lookup
    /// opens nothing.
    /// </summary>
    void StartConsent()
    {
        if (countryCode == "BE" || countryCode == "GR" || countryCode == "LT" || countryCode == "PT" || countryCode == "BG" || countryCode == "ES" || countryCode == "LU" || countryCode == "RO" || countryCode == "CZ" || countryCode == "FR" || countryCode == "HU" || countryCode == "SI" || countryCode == "DK" || countryCode == "HR" || countryCode == "MT" || countryCode == "SK" || countryCode == "DE" || countryCode == "IT" || countryCode == "NL" || countryCode == "FI" || countryCode == "EE" || countryCode == "CY" || countryCode == "AT" || countryCode == "SE" || countryCode == "IE" || countryCode == "LV" || countryCode == "PL" || countryCode == "GB" || countryCode == "CH" || countryCode == "NO" || countryCode == "IS" || countryCode == "LI")
       {
            if (PlayerPrefs.GetString("ConsentReceived", "false") == "false")
            {

                AskConsent();
                Debug.Log("asking consent");
            }
       }
        
            
    }
    /// <summary>
    /// Records which interstitial was last shown or attempted, so the close handler knows which one
    /// to reload.
    /// </summary>
    private void SetCurrentInterstitial(ref InterstitialAd interstitial)
    {
        adServed = interstitial;
    }
    #endregion //AdManager_Consent

    #region AdManager_Admob
    /// <summary>
    /// MobileAds.Initialize runs before any request. StartRequesting then spreads the requests out
    /// over time.
    /// </summary>
    private void InitializeAdmob()
    {
        string appId = admobAppId;
        MobileAds.Initialize(appId);

        StartCoroutine(StartRequesting());
    }

    /// <summary>
    /// Issues every ad request in a fixed order, with a 0.2 s wait before each request after the
    /// first: four banners, the rewarded video, then ten interstitials. Fourteen waits put the last
    /// request about 2.8 s after start. A trigger that fires before its interstitial field is set
    /// finds null and shows nothing.
    /// </summary>
    private IEnumerator StartRequesting()
    {
        RequestMenuBanner();
        yield return new WaitForSeconds(0.2f);
        RequestRectBanner();
        yield return new WaitForSeconds(0.2f);
        RequestTopLeftBanner();
        yield return new WaitForSeconds(0.2f);
        RequestTopRightBanner();

        yield return new WaitForSeconds(0.2f);

        RequestRewardedVideo();
        
        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onLoadingInterstitial, onLoadingInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onHomeInterstitial, onHomeInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onNextInterstitial, onNextInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onReplayInterstitial, onReplayInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onPauseInterstitial, onPauseInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onGameFailInterstitial, onGameFailInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onGameCompleteInterstitial, onGameCompleteInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onMoreGamesInterstitial, onMoreGamesInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onExitInterstitial, onExitInterstitialId);

        yield return new WaitForSeconds(0.2f);
        RequestInterstitial(ref onSettingsInterstitial, onSettingsInterstitialId);



    }

    /// <summary>
    /// Creates a smart banner docked at the bottom, loads it, and hides it at once so it stays off
    /// screen until ShowMenuBanner is called. Each call builds a new view and drops the reference
    /// to the old one.
    /// </summary>
    private void RequestMenuBanner()
    {
        string adUnitId = admobMenuBannerId;
        if (!TestMode)
        {
            menubannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        }
        else
        {
            menubannerView = new BannerView("ca-app-pub-3940256099942544/6300978111", AdSize.SmartBanner, AdPosition.Bottom);
        }

        // Create an empty ad request.
        if (TestDevice)
            menubannerRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER").Build();
        else
            menubannerRequest = new AdRequest.Builder().Build();

        // Load the banner with the request.
        menubannerView.LoadAd(menubannerRequest);
        HideMenuBanner();
        
    }
    private void RequestRectBanner()
    {
        string adUnitId = admobRectBannerId;
        if (!TestMode)
        {
            // This uses the custom-position constructor, in dp: x centres the 250 dp square on the
            // screen's width in dp (pixels * 160 / dpi) and y is one standard banner height plus
            // 10, placing the square just below a top banner. 1080 pixels at 480 dpi give x 55.
            rectbannerView = new BannerView(adUnitId, new AdSize(250, 250), (int)(Screen.width * 160 / Screen.dpi - 250) / 2, AdSize.Banner.Height + 10);
        }
        else
        {
            rectbannerView = new BannerView("ca-app-pub-3940256099942544/6300978111", new AdSize(250, 250), (int)(Screen.width * 160 / Screen.dpi - 250) / 2, AdSize.Banner.Height + 10);
        }

        // Create an empty ad request.
        if (TestDevice)
            rectBannerRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER").Build();
        else
            rectBannerRequest = new AdRequest.Builder().Build();

        // Load the banner with the request.
        rectbannerView.LoadAd(rectBannerRequest);
        // Hidden right after loading, like the other banners, until ShowRectBanner or
        // ShowOtherBanners is called.
        HideRectBanner();
    }
    /// <summary>
    /// Creates a standard-size banner in the top-left corner, loads it, then hides it.
    /// RequestTopRightBanner does the same for the top-right corner.
    /// </summary>
    private void RequestTopLeftBanner()
    {
        string adUnitId = admobTopLeftBannerId;
        if (!TestMode)
        {
            topLeftbannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.TopLeft);
        }
        else
        {
            topLeftbannerView = new BannerView("ca-app-pub-3940256099942544/6300978111", AdSize.Banner, AdPosition.TopLeft);
        }

        // Create an empty ad request.
        if (TestDevice)
            TopLeftBannerRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER").Build();
        else
            TopLeftBannerRequest = new AdRequest.Builder().Build();

        // Load the banner with the request.
        topLeftbannerView.LoadAd(TopLeftBannerRequest);
        HideTopLeftBanner();
    }
    private void RequestTopRightBanner()
    {
        string adUnitId = admobTopRightBannerId;
        if (!TestMode)
        {
            topRightbannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.TopRight);
        }
        else
        {
            topRightbannerView = new BannerView("ca-app-pub-3940256099942544/6300978111", AdSize.Banner, AdPosition.TopRight);
        }

        // Create an empty ad request.
        if(TestDevice)
            TopRightBannerRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER").Build();
        else
            TopRightBannerRequest = new AdRequest.Builder().Build();

        // Load the banner with the request.
        topRightbannerView.LoadAd(TopRightBannerRequest);
        HideTopRightBanner();
    }
    /// <summary>
    /// Takes the field by ref, so the new InterstitialAd replaces the caller's field itself rather
    /// than a local copy of the reference. Both handlers are attached to each new object, and the
    /// shared interstitialRequest is rebuilt on every call.
    /// </summary>
    private void RequestInterstitial(ref InterstitialAd interstitialAd, string interstialAdId)
    {
        // Initialize an InterstitialAd.

        if (!TestMode)
        {
            interstitialAd = new InterstitialAd(interstialAdId);
        }
        else
        {
            interstitialAd = new InterstitialAd("ca-app-pub-3940256099942544/1033173712");
        }

        interstitialAd.OnAdClosed += Interstitial_OnAdClosed;
        interstitialAd.OnAdLoaded += Interstitial_OnAdLoaded;

        // Create an empty ad request.
        if (TestDevice)
            interstitialRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER").Build();
        else
            interstitialRequest = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitialAd.LoadAd(interstitialRequest);
    }

    private void Interstitial_OnAdLoaded(object sender, System.EventArgs e)
    {
       Debug.Log("___Interstitial___OnAdLoaded");
    }

    /// <summary>
    /// Every interstitial shares this handler. It reloads adServed, the ad last passed to
    /// ShowAdmobInterstetials, with the shared request so that placement can be ready for its next
    /// trigger. Nothing is loaded until a request has been built.
    /// </summary>
    private void Interstitial_OnAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("___Interstitial___OnAdClosed");
        if (interstitialRequest != null)
        {
            adServed.LoadAd(interstitialRequest);
        }

    }

    private void RequestRewardedVideo()
    {
        // Get singleton reward based video ad reference.
        string adUnitId = admobRewardBasedVideoAdId;

        // Create an empty ad request.
        if (TestDevice)
            rewardedRequest = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_PLACEHOLDER").Build();
        else
            rewardedRequest = new AdRequest.Builder().Build();

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        if (!TestMode)
        {
            // Load the rewarded video ad with the request.
            rewardBasedVideo.LoadAd(rewardedRequest, adUnitId);
        }
        else
        {
            rewardBasedVideo.LoadAd(rewardedRequest, "ca-app-pub-3940256099942544/5224354917");
        }
    }
    /// <summary>
    /// These Show and Hide helpers all skip silently while their view is null, which holds until
    /// StartRequesting has created it.
    /// </summary>
    void ShowAdmobMenuBanner()
    {
        if (menubannerView != null)
        {
            menubannerView.Show();
        }
    }

    void HideAdmobMenuBanner()
    {
        if (menubannerView != null)
        {
            menubannerView.Hide();
        }
    }
    void ShowAdmobRectBanner()
    {
        if (rectbannerView != null)
        {
            rectbannerView.Show();
        }
    }

    void HideAdmobRectBanner()
    {
        if (rectbannerView != null)
        {
            rectbannerView.Hide();
        }
    }
    void ShowAdmobTopLeftBanner()
    {
        if (topLeftbannerView != null)
        {
            topLeftbannerView.Show();
        }
    }

    void HideAdmobTopLeftBanner()
    {
        if (topLeftbannerView != null)
        {
            topLeftbannerView.Hide();
        }
    }

    void ShowAdmobTopRightBanner()
    {
        if (topRightbannerView != null)
        {
            topRightbannerView.Show();
        }
    }

    void HideAdmobTopRightBanner()
    {
        if (topRightbannerView != null)
        {
            topRightbannerView.Hide();
        }
    }
    /// <summary>
    /// Returns whether the ad is ready right now. If it is not, a new load starts with the shared
    /// request; loads complete later through the ad callbacks, so this call normally still returns
    /// false and the ad is ready for a later trigger. A null field returns false without starting a
    /// load.
    /// </summary>
    private bool HasInterstitial(ref InterstitialAd interstitial)
    {
        if (interstitial == null)
        {
            return false;
        }

        Debug.Log("___Interstitial___HasInterstitial");
        if (!interstitial.IsLoaded())
        {
            Debug.Log("___Interstitial___NotLoaded_Requesting");
            if (interstitialRequest != null)
            {
                interstitial.LoadAd(interstitialRequest);
            }
        }


        return interstitial.IsLoaded();
    }

    /// <summary>
    /// Shows the ad only if it is loaded, but records it as adServed in either case, so a later
    /// close reloads this one.
    /// </summary>
    public void ShowAdmobInterstetials(ref InterstitialAd interstitial)
    {
        if (interstitial == null)
        {
            return;
        }

        Debug.Log("___Interstitial___ShowAdmobInterstetials");
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        SetCurrentInterstitial(ref interstitial);
    }

    /// <summary>
    /// Follows the same pattern as HasInterstitial for the rewarded singleton. It starts a load
    /// when no video is ready, choosing the id by TestMode as RequestRewardedVideo does, and
    /// reports current readiness. It returns false until StartRequesting has reached the rewarded
    /// request.
    /// </summary>
    public bool HasRewardedVideo()
    {
        if (rewardBasedVideo == null)
        {
            return false;
        }
        if (!rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.LoadAd(rewardedRequest, TestMode ? "ca-app-pub-3940256099942544/5224354917" : admobRewardBasedVideoAdId);
        }

        return rewardBasedVideo.IsLoaded();
    }

    /// <summary>
    /// Does nothing when no video is loaded, and no event is raised in that case, so callers check
    /// HasRewardedVideo first.
    /// </summary>
    public void ShowRewardedVideo(RewardType rewardType, int rewardAmount)
    {
        if (rewardBasedVideo == null)
        {
            return;
        }
        if (rewardBasedVideo.IsLoaded())
        {
            _rewardType = rewardType;
            _rewardValue = rewardAmount;
            // The handler is added per show and removed inside itself, or here when the last video
            // was closed early, so each show reports at most one reward. If it were added only
            // once at init, the handler would run but could report stale reward values.
            rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
            rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// Reports Completed with the stored type and amount, and the Reward argument from the ad is
    /// ignored. For ShowRewardedVideo(type, 50), the callback receives 50 whatever amount the ad
    /// unit reports.
    /// </summary>
    private void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
        rewardBasedVideo.OnAdRewarded -= RewardBasedVideo_OnAdRewarded;
        _rewardVideoResults = RewardVideoResults.Completed;
        OnRewardedVideoCallBack(_rewardVideoResults, _rewardType, _rewardValue);

    }
    #endregion //AdManager_Admob


    #region AdManager_Firebase
    /// <summary>
    /// On every Start, turns collection on, sets the sign-up property, sets a 10-second minimum
    /// session and a 30-minute session timeout, marks Firebase ready, then logs a login event.
    /// </summary>
    private void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
        FirebaseAnalytics.SetMinimumSessionDuration(new System.TimeSpan(0, 0, 10));
        FirebaseAnalytics.SetSessionTimeoutDuration(new System.TimeSpan(0, 30, 0));

        firebaseInitialized = true;
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
    }

    public void SetEvent(string EventName)
    {
        FirebaseAnalytics.LogEvent(EventName);
    }

    /// <summary>
    /// Firebase reads these arguments as event name, parameter name and value, so ScreenName
    /// becomes the logged event and EventName the parameter key. For example,
    /// SetEventWithParam("Level", "score", 3) logs event Level with score set to 3.
    /// </summary>
    public void SetEventWithParam(string ScreenName, string EventName, int value)
    {
        FirebaseAnalytics.LogEvent(ScreenName, EventName, value);
    }

    #endregion //AdManager_Firebase

    #region AdManager_OpenIAB
    /// <summary>
    /// Builds OpenIAB options that prefer and allow only the Google store, and passes the same
    /// base64Key for all three store entries. Inventory is not checked during init and verifyMode
    /// is VERIFY_EVERYTHING. The discovery and inventory timeouts are 10 and 20 seconds.
    /// </summary>
    private void InitializeOpenIab()
    {
        //Application Licence Keys, You can find these keys in you Google play console
        var googlePlayKey = base64Key;
        var samsungAppsKey = base64Key;
        var slideMeKey = base64Key;

        var options = new Options
        {
            checkInventoryTimeoutMs = 20000,
            discoveryTimeoutMs = 10000,
            checkInventory = false,
            verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
            prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },
            availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },

            storeKeys = new Dictionary<string, string>
            {
                {OpenIAB_Android.STORE_GOOGLE, googlePlayKey},
                {OpenIAB_Android.STORE_YANDEX, samsungAppsKey},
                {OpenIAB_Android.STORE_SLIDEME, slideMeKey},
            },
            storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
        };
        OpenIAB.init(options);
    }
    #endregion //AdManager_OpenIAB
    #region AdManager_OpenIAB_Purchases
    /// <summary>
    /// Starts a purchase only once billing has been reported supported, yet records the SKU in
    /// currentPurchasingSku even when nothing was started. The outcome arrives later through
    /// purchaseSucceededEvent or purchaseFailedEvent.
    /// </summary>
    public void PurchaseProduct(string sku)
    {
        if (_isInitialized)
        {
            OpenIAB.purchaseProduct(sku, string.Empty); //You can add Developer payload to this place
        }
        currentPurchasingSku = sku;
    }

    /// <summary>
    /// Starts an inventory query but answers from the inventory stored by an earlier query, because
    /// results arrive later through queryInventorySucceededEvent. The first call after startup
    /// therefore returns the "-- --" placeholder, as does any call made before billing is
    /// supported.
    /// </summary>
    public string GetLocalizedPrice(string sku)
    {
        if (_isInitialized)
        {
            OpenIAB.queryInventory(new string[] { sku });
            if (_inventory != null)
                return _inventory.GetSkuDetails(sku).Price;
            else
                return "-- --";
        }
        else
            return "-- --";
    }
    #endregion //AdManager_OpenIAB_Purchases
    #region AdManager_OpenIAB_EventHandler
    //OpenIAB event handling
    void billingSupportedEvent()
    {
        // Billing calls stay disabled until this runs. If billingNotSupportedEvent fires instead,
        // they stay disabled for the session.
        _isInitialized = true;
        Debug.Log("billingSupportedEvent");
    }

    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);

    }

    /// <summary>
    /// A null inventory leaves the previous one in place, so prices keep coming from the last good
    /// query.
    /// </summary>
    void queryInventorySucceededEvent(Inventory inventory)
    {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
        if (inventory != null)
            _inventory = inventory;
        else
            Debug.Log("Query not Succeeded");
    }

    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    void purchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        // Failed purchases raise no OnItemPurchased call, only a log entry.
        OnItemPurchased(true, purchase.Sku);
    }

    void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
    }

    void consumePurchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);

    }

    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
    #endregion //AdManager_OpenIAB_EventHandler
    #region AdManager_PopUp_Interface
    /// <summary>
    /// GetString returns an empty string for a missing key, so Equals never sees null before
    /// anything is stored. Nothing in this class writes RateUsClicked.
    /// </summary>
    public void ShowRateUsPopUp()
    {
        if (PlayerPrefs.GetString("RateUsClicked").Equals("true"))
        {
            Debug.Log("User has rated this app, No need to show this pop up any more");
            return;
        }
        DialogBox rateUSPopUp = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
        rateUSPopUp.GetComponent<DialogBox>().SetPopUpDetails("RateUsPopUp", "Will you Rate Us?", "Yes", "No", "You might have liked our game, tap on YES and give us a review.", null, null);
        rateUSPopUp.transform.SetParent(CanvasObj.transform, false);
    }
    /// <summary>
    /// Skipped once RemoveAds is true, which is the flag the Awake handler stores after the
    /// remove-ads SKU is bought.
    /// </summary>
    public void ShowRemoveAdsPopUp()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            Debug.Log("Remove Ads has been purchased, No need to show this pop up any more");
            return;
        }
        DialogBox removeAdsPopUp = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
        removeAdsPopUp.GetComponent<DialogBox>().SetPopUpDetails("RemoveAdsPopUp", "Want to remove ads?", "Yes", "No", "Tap on YES and purchase REMOVE_ADS bundle to make your game free from ads.", null, null);
        removeAdsPopUp.transform.SetParent(CanvasObj.transform, false);
    }
    /// <summary>
    /// Show Pop Up dialog box which require, popup name, excluding all buttons
    /// </summary>
    /// <param name="popUpName"> Name of PopUp</param>
    /// <param name="heading">Heading of popUp</param>
    /// <param name="positiveButtonText">Postive button will invoke a function whose name is same as PopUpName</param>
    /// <param name="negativeButtonText">If this string is empty then only single button will apear to deal with the popUp</param>
    /// <param name="instruction">Black text explaining the Heading</param>
    /// <param name="image">Image inside the popUp</param>
    public void ShowPopUp(string popUpName, string heading, string positiveButtonText, string negativeButtonText = "", string instruction = "", Sprite image = null)
    {
        DialogBox popUp = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
        // The overload is chosen from the strings. No negative text with an instruction gives the
        // five-argument form; an empty instruction gives the four-argument form and drops any
        // negative text; anything else gives the full form. ShowPopUp("Info", "Saved", "OK") takes
        // the second branch, and a null instruction is not string.Empty, so it falls to the last
        // branch.
        if (negativeButtonText == string.Empty && instruction != string.Empty)
        {
            popUp.GetComponent<DialogBox>().SetPopUpDetails(popUpName, heading, positiveButtonText, instruction, image);
        }
        else if (instruction == string.Empty)
        {
            popUp.GetComponent<DialogBox>().SetPopUpDetails(popUpName, heading, positiveButtonText, image);
        }
        else
        {
            popUp.GetComponent<DialogBox>().SetPopUpDetails(popUpName, heading, positiveButtonText, negativeButtonText, instruction, image, null);
        }

        popUp.transform.SetParent(CanvasObj.transform, false);
    }
    /// <summary>
    /// Skipped only when the stored answer is true. After a no, each call shows the dialog again.
    /// </summary>
    public void ShowIPPermissionPopUp()
    {
        if (PlayerPrefs.GetString("IPPermission").Equals("true"))
        {
            Debug.Log("IPPermission has been set, No need to show this pop up any more");
            return;
        }
        DialogBox IPRequest = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
        IPRequest.GetComponent<DialogBox>().SetPopUpDetails("IPPermission", "User Permissions..!", "Yes", "No", "We are collecting your ip address for analytics purpose, Do you want us to allow this?", null, null);
        IPRequest.transform.SetParent(CanvasObj.transform, false);
    }
    #endregion //AdManager_PopUp_Interface
    #region AdManager_Consent
    /// <summary>
    /// Consent is gathered through the age dialog, and SetConsent stores the result.
    /// </summary>
    public void AskConsent()
    {
        ShowAgePopUp();   
    }
    public void ShowConsentPopup()
    {
        

    }

    void ShowAgePopUp()
    {
        DialogBox consent = Instantiate(DialogBox, Vector3.zero, Quaternion.identity);
        consent.GetComponent<DialogBox>().SetPopUpDetails("AgePopUp", "Age Verification", "Yes", "No", "Are you under 16?", null, null);
        consent.transform.SetParent(CanvasObj.transform, false);
    }

    /// <summary>
    /// bool.ToString gives True or False with a capital letter, unlike the lowercase flags
    /// elsewhere, so anything that reads UserConsent must compare against that casing.
    /// ConsentReceived becomes true so that StartConsent does not ask again.
    /// </summary>
    public void SetConsent(bool _consent)
    {
        PlayerPrefs.SetString("UserConsent", _consent.ToString());
        PlayerPrefs.SetString("ConsentReceived", "true");
        Debug.Log("Consent Received");
    }
    #endregion //AdManager_Consent
    #region Ad_Interface
    /// <summary>
    /// Every trigger below has this shape: when RemoveAds is true it returns at once; otherwise it
    /// shows the loader and starts a coroutine for that placement's interstitial.
    /// </summary>
    public void OnLoading()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowLoadingAd());
        }

    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the three-second wait still ends while the
    /// game is paused.
    /// </summary>
    IEnumerator ShowLoadingAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        // LoaderObj holds only the latest loader; a trigger that overlaps removes the one before it.
        Destroy(LoaderObj);
        if (HasInterstitial(ref onLoadingInterstitial))
        {
            ShowAdmobInterstetials(ref onLoadingInterstitial);
        }
        StopCoroutine(ShowLoadingAd());
    }





    /// <summary>
    /// Same flow as OnLoading, using the home interstitial.
    /// </summary>
    public void OnHomeButton()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowHomeAd());
        }
    }

    IEnumerator ShowHomeAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);

        if (HasInterstitial(ref onHomeInterstitial))
        {
            ShowAdmobInterstetials(ref onHomeInterstitial);
        }
        StopCoroutine(ShowHomeAd());
    }

    public void OnNextButton()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowNextAd());
        }
    }

    IEnumerator ShowNextAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);

        if (HasInterstitial(ref onNextInterstitial))
        {
            ShowAdmobInterstetials(ref onNextInterstitial);
        }
        StopCoroutine(ShowNextAd());
    }

    public void OnReplayButton()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowReplayAd());
        }
    }

    IEnumerator ShowReplayAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);
        if (HasInterstitial(ref onReplayInterstitial))
        {
            ShowAdmobInterstetials(ref onReplayInterstitial);
        }
        StopCoroutine(ShowReplayAd());
    }

    /// <summary>
    /// Because of the realtime wait, this trigger still reaches its ad even if the pause sets
    /// Time.timeScale to zero.
    /// </summary>
    public void OnGamePause()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowPauseAd());
        }
    }

    IEnumerator ShowPauseAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);

        if (HasInterstitial(ref onPauseInterstitial))
        {
            ShowAdmobInterstetials(ref onPauseInterstitial);
        }
        StopCoroutine(ShowPauseAd());

    }

    /// <summary>
    /// Same flow, for the game-fail placement. Nothing shows if that ad has not finished loading by
    /// the end of the wait.
    /// </summary>
    public void OnGameFail()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowFailAd());
        }
    }

    IEnumerator ShowFailAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);
        if (HasInterstitial(ref onGameFailInterstitial))
        {
            ShowAdmobInterstetials(ref onGameFailInterstitial);
        }
        StopCoroutine(ShowFailAd());
    }

    public void OnGameComplete()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowCompleteAd());
        }
    }

    IEnumerator ShowCompleteAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);

        if (HasInterstitial(ref onGameCompleteInterstitial))
        {
            ShowAdmobInterstetials(ref onGameCompleteInterstitial);
        }
        StopCoroutine(ShowCompleteAd());
    }

    public void OnMoreGames()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowMoreGamesAd());
        }

    }

    IEnumerator ShowMoreGamesAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);

        if (HasInterstitial(ref onMoreGamesInterstitial))
        {
            ShowAdmobInterstetials(ref onMoreGamesInterstitial);
        }

        StopCoroutine(ShowMoreGamesAd());
    }



    /// <summary>
    /// Same three-second flow. The ad appears only if the exit interstitial is loaded when the wait
    /// ends.
    /// </summary>
    public void OnExitScreen()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowExitAd());
        }

    }

    IEnumerator ShowExitAd()
    {
        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);

        if (HasInterstitial(ref onExitInterstitial))
        {
            ShowAdmobInterstetials(ref onExitInterstitial);
        }
        StopCoroutine(ShowExitAd());

    }

    public void OnSettingsScreen()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
        {
            return;
        }
        else
        {
            ShowAdLoader();
            StartCoroutine(ShowSettingsAd());
        }
    }

    IEnumerator ShowSettingsAd()
    {

        yield return new WaitForSecondsRealtime(3f);
        Destroy(LoaderObj);

        if (HasInterstitial(ref onSettingsInterstitial))
        {
            ShowAdmobInterstetials(ref onSettingsInterstitial);
        }

        StopCoroutine(ShowSettingsAd());
    }

    /// <summary>
    /// Only logs whether the storage permission is held. It neither requests the permission nor
    /// stops any ad.
    /// </summary>
    public void BeforeShowingAd()
    {
        if(!CheckPermissions())
        {
            Debug.LogWarning("Missing permission to browse device gallery, please grant the permission first");
            return;
        }
        Debug.Log("Permission Granted...");
    }
    // Check Android Permissions
    bool CheckPermissions()
    {
        // Other platforms count as granted. On Android, the answer comes from
        // AndroidPermissionsManager for WRITE_EXTERNAL_STORAGE.
        if (Application.platform != RuntimePlatform.Android)
        {
            return true;
        }

        return AndroidPermissionsManager.IsPermissionGranted(STORAGE_PERMISSION);
    }
    public void ShowPermissionPopUp(SensitiveInfo sensitiveInfo)
    {
    }
    #endregion Ad_Interface
}
