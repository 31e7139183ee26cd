/*
 * Drives the Gameplay scene built by GameplayScene.Build through its ad, purchase, popup, consent,
 * analytics and scene-loading paths. It advances simulated time with StandIn.Run and StandIn.Step,
 * then asserts on the records the SDK classes keep (InterstitialAd.Shown, BannerView.Views,
 * FirebaseAnalytics.LoggedEvents, MediationTestSuite.ShownAppIds), on StandIn.Logs and on
 * PlayerPrefs. Each test calls StandIn.Reset and then Scene, which empties those static records
 * first, so shows and events from one test never count in the next. Helpers find the ad loader and
 * the DialogBox under the UI, which lets a test see whether an interstitial is pending or a popup
 * is open. The Engine collection keeps xUnit from running these tests in parallel with others in
 * that collection.
 */
using System;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using GoogleMobileAdsMediationTestSuite.Api;
using OnePF;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Banners, interstitial placements, rewarded videos, billing, popups, consent, analytics,
// CustomAd, the mediation test suite and the loading screen, on the Gameplay scene.
[Collection("Engine")]
public class AdsTests
{
    /// <summary>
    /// Product id given to the purchase, dialog and price calls and to OpenIAB's test purchase and
    /// test price hooks; the PlayerPrefs flag those paths write is a separate key, RemoveAds.
    /// </summary>
    const string RemoveAds = "remove_ads";

    // The Gameplay scene, run until every ad is requested (StartRequesting spaces them 0.2 s apart).
    static GameplayHandles Scene(string countryAnswer = null, bool testMode = false)
    {
        // These lists are static and outlive a scene, so they are emptied before the build.
        // Otherwise the View helper's Single call would find duplicate banners for the same unit
        // id.
        InterstitialAd.Shown.Clear();
        BannerView.Views.Clear();
        FirebaseAnalytics.LoggedEvents.Clear();
        MediationTestSuite.ShownAppIds.Clear();
        var h = GameplayScene.Build();
        h.ads.TestMode = testMode;
        if (countryAnswer != null)
        {
            // The JSON goes to a temp file, and that file's URI replaces the country lookup
            // endpoint, so the scene reads this answer. Passing null keeps the built endpoint; the
            // consent test passes an empty string to get an empty answer.
            string file = Path.Combine(Path.GetTempPath(), "h2-ads-country.json");
            File.WriteAllText(file, countryAnswer);
            h.ads.getCountryCodeAPI = new Uri(file).AbsoluteUri;
        }
        StandIn.Run(3f);
        return h;
    }

    static AdsTestManager TestPanel() => new GameObject("AdsTestManager").AddComponent<AdsTestManager>();

    /// <summary>
    /// Transform.Find with a plain name looks only at direct children, so this is null once the
    /// loader is gone. The tests read that as no interstitial pending.
    /// </summary>
    static Transform Loader(GameplayHandles h) => h.ui.transform.Find("AdLoader(Clone)");

    /// <summary>
    /// Returns null when no active DialogBox is under the UI, which the tests take to mean the
    /// popup has closed.
    /// </summary>
    static DialogBox Popup(GameplayHandles h) => h.ui.GetComponentInChildren<DialogBox>();

    /// <summary>
    /// The first step lets a freshly opened box run a frame before its button is clicked. The
    /// second lets the close the click triggers take effect before the caller looks for a popup
    /// again.
    /// </summary>
    static void Answer(DialogBox box, bool yes)
    {
        StandIn.Step(0.02f);
        (yes ? box.positiveButton : box.negativeButton).onClick.Invoke();
        StandIn.Step(0.02f);
    }

    /// <summary>
    /// Called at the end of a test to fail on any logged line starting with Exception, which
    /// catches errors that were logged rather than thrown to the test.
    /// </summary>
    static void NoExceptions() => Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("Exception"));

    [Fact]
    public void GamePausePanel_ShowsLoaderUnderCanvasThenPauseAd_AtTimeScaleZero()
    {
        StandIn.Reset();
        var h = Scene();
        // With time scale zero the loader must still end on time, so the delay before the ad
        // cannot rely on scaled time.
        Time.timeScale = 0;
        TestPanel().GamePausePanel();
        Assert.NotNull(Loader(h));
        // At 2.9 s the loader is up and nothing is shown. By 3.1 s the loader is gone and the
        // pause interstitial has been shown exactly once, so the ad follows a loader of about 3 s.
        StandIn.Run(2.9f);
        Assert.NotNull(Loader(h));
        Assert.Empty(InterstitialAd.Shown);
        StandIn.Run(0.2f);
        Assert.Null(Loader(h));
        Assert.Equal(new[] { "stand-in-onPauseInterstitialId" }, InterstitialAd.Shown);
        // A second trigger within the first one's 3 s leaves no loader behind.
        TestPanel().GameFailPanel();
        StandIn.Run(1f);
        TestPanel().GameCompletePanel();
        StandIn.Run(3.1f);
        Assert.Null(Loader(h));
        NoExceptions();
    }

    [Fact]
    public void PauseAndResume_ShowAndHideTheOtherBanners()
    {
        StandIn.Reset();
        var h = Scene();
        // Single throws if a unit id has more than one view; Scene clears BannerView.Views so each
        // banner is built once.
        BannerView View(string id) => BannerView.Views.Single(v => v.AdUnitId == "stand-in-" + id);
        var others = new[] { "admobTopLeftBannerId", "admobTopRightBannerId", "admobRectBannerId" }.Select(View).ToArray();
        Assert.True(View("admobMenuBannerId").IsVisible);
        Assert.All(others, v => Assert.False(v.IsVisible));
        // The 250 dp square is centred on the 360 dp wide screen (1080 px at 480 dpi).
        Assert.Equal(55, View("admobRectBannerId").X);
        h.ui.PauseGame();
        Assert.All(others, v => Assert.True(v.IsVisible));
        h.ui.ResumeGame();
        Assert.All(others, v => Assert.False(v.IsVisible));
        Assert.True(View("admobMenuBannerId").IsVisible);
    }

    [Fact]
    public void HealthVideo_GivesThePlayerFiftyHealth()
    {
        StandIn.Reset();
        var h = Scene(testMode: true);
        // 100 − 60 leaves 40, and the early-closed video must not change that.
        h.gameManager.ReceiveDamage(60);
        // A video closed early gives nothing, and the next one, reloaded as a test ad, gives 50 once.
        RewardBasedVideoAd.Instance.ClosesNextEarly = true;
        h.ui.ShowRewardedVideo();
        Assert.Equal(40f, h.gameManager.playerHealth);
        Assert.True(h.ads.HasRewardedVideo());
        Assert.Equal("ca-app-pub-3940256099942544/5224354917", RewardBasedVideoAd.Instance.AdUnitId);
        h.ui.ShowRewardedVideo();
        Assert.Equal(90f, h.gameManager.playerHealth);
        Assert.Equal("90", h.ui.healthText.text);
    }

    [Fact]
    public void LaptopWatchVideo_GrantsAccessAndOpensTheLock()
    {
        StandIn.Reset();
        var h = Scene();
        h.ui.laptopHack.SetActive(true);
        // One step lets the freshly activated panel run its startup before its continue button is
        // checked.
        StandIn.Step(0.02f);
        Assert.True(h.laptop.continueBtn.activeSelf);
        h.laptop.WatchVideo();
        Assert.False(h.gate.activeSelf);
        Assert.False(h.ui.laptopHack.activeSelf);
    }

    [Fact]
    public void KeypadWatchVideo_OpensTheLockASecondLater()
    {
        StandIn.Reset();
        var h = Scene();
        h.ui.codePanel.SetActive(true);
        StandIn.Step(0.02f);
        Assert.True(h.codePanel.continueBtn.activeSelf);
        h.codePanel.WatchVideo();
        // Unlike the laptop, the keypad opens the lock only after a delay. Running 1.1 s passes
        // the one second before the gate, the keypad and the main panel are checked.
        StandIn.Run(1.1f);
        Assert.False(h.gate.activeSelf);
        Assert.False(h.ui.codePanel.activeSelf);
        Assert.True(h.ui.mainPanel.activeSelf);
    }

    [Fact]
    public void DoubleReward_AddsTwiceTheLevelCash()
    {
        StandIn.Reset();
        var h = Scene();
        h.ui.StartGameButton();
        // Destroying every guard completes the level, which pays 500 into Cash.
        foreach (var guard in h.guards) guard.Destroy_Assinated();
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        // Doubling adds 1000 more: 500 + 1000 = 1500. The complete screen shows 1000, twice the
        // level cash, and the event name carries level index 0.
        h.ui.DoubleReward();
        Assert.Equal(1500, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("1000", h.ui.levelCompleteCashText.text);
        Assert.Contains("level_completed_0", FirebaseAnalytics.LoggedEvents);
    }

    [Fact]
    public void RemoveAdsPurchase_FailsUnpaid_SucceedsWhenAllowed_ThenPlacementsStop()
    {
        StandIn.Reset();
        var h = Scene();
        var panel = TestPanel();
        // With no test purchase allowed, the store fails the purchase, so the flag stays unset;
        // PlayerPrefs.GetString returns the empty string for a missing key.
        panel.PurchaseProduct(RemoveAds);
        Assert.Contains(StandIn.Logs, l => l.StartsWith("purchaseFailedEvent"));
        Assert.Equal("", PlayerPrefs.GetString("RemoveAds"));
        // The finally clears the static test purchase even when an assert fails, so later tests do
        // not find it allowed.
        try
        {
            OpenIAB.SetTestPurchase(RemoveAds, true);
            panel.ShowRemoveAdsDialog();
            Assert.Equal("Want to remove ads?", Popup(h).headingText.text);
            Answer(Popup(h), true);
        }
        finally
        {
            OpenIAB.SetTestPurchase(RemoveAds, false);
        }
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        Assert.Null(Popup(h));
        // With the flag set, neither the pause placement nor the dialog shows anything. 3.5 s
        // passes the 3 s loader, so a late ad would have been caught.
        panel.GamePausePanel();
        panel.ShowRemoveAdsDialog();
        StandIn.Run(3.5f);
        Assert.Null(Loader(h));
        Assert.Null(Popup(h));
        Assert.Empty(InterstitialAd.Shown);
    }

    [Fact]
    public void LocalizedPrice_IsPlaceholderUntilTheStoreKnowsAPrice()
    {
        StandIn.Reset();
        Scene();
        var panel = TestPanel();
        // While the store knows no price, the panel logs the placeholder; the last log line is
        // read as its answer.
        panel.GetLocalizedPrice(RemoveAds);
        Assert.Equal("-- --", StandIn.Logs.Last());
        try
        {
            OpenIAB.SetTestPrice(RemoveAds, "$0.99");
            panel.GetLocalizedPrice(RemoveAds);
        }
        finally
        {
            OpenIAB.SetTestPrice(RemoveAds, null);
        }
        Assert.Equal("$0.99", StandIn.Logs.Last());
    }

    [Fact]
    public void RateUsPopup_YesOpensTheStoreOnce()
    {
        StandIn.Reset();
        var h = Scene();
        var panel = TestPanel();
        panel.ShowRateUsPopUp();
        var box = Popup(h);
        Assert.Equal("Will you Rate Us?", box.headingText.text);
        Assert.Equal("You might have liked our game, tap on YES and give us a review.", box.instructionText.text);
        Assert.Equal("Yes", box.positiveButtonText.text);
        Assert.Equal("No", box.negativeButtonText.text);
        Assert.True(box.negativeButton.gameObject.activeSelf);
        // Yes opens the store page for the game's package id and records the click. After that, a
        // second ShowRateUsPopUp opens nothing, so the store is opened only once.
        Answer(box, true);
        Assert.Equal(new[] { "market://details?id=stand.in.game" }, StandIn.OpenedURLs);
        Assert.Equal("true", PlayerPrefs.GetString("RateUsClicked"));
        Assert.Null(Popup(h));
        panel.ShowRateUsPopUp();
        Assert.Null(Popup(h));
    }

    [Fact]
    public void IPPermissionPopup_NoStoresTheAnswerAndAsksAgain()
    {
        StandIn.Reset();
        var h = Scene();
        h.ads.ShowIPPermissionPopUp();
        Assert.Equal("User Permissions..!", Popup(h).headingText.text);
        // No writes false for IPPermission but still marks the permission step done, and the popup
        // is offered again on the next call.
        Answer(Popup(h), false);
        Assert.Equal("false", PlayerPrefs.GetString("IPPermission"));
        Assert.Equal("true", PlayerPrefs.GetString("PermissionGranted"));
        Assert.Null(Popup(h));
        h.ads.ShowIPPermissionPopUp();
        Assert.NotNull(Popup(h));
    }

    [Theory]
    [InlineData("DE")]
    [InlineData("GR")]
    [InlineData("GB")]
    public void Consent_EuropeanPlayerAnsweringNotUnder16_GivesConsent(string country)
    {
        StandIn.Reset();
        // Each listed country needs the age check. Answering No to under 16 stores UserConsent as
        // capitalised True, while ConsentReceived is the lowercase string, so checks must match
        // each key's case.
        var h = Scene("{\"status\":\"success\",\"countryCode\":\"" + country + "\",\"region\":\"BE\"}");
        var box = Popup(h);
        Assert.Equal("Age Verification", box.headingText.text);
        Assert.Equal("Are you under 16?", box.instructionText.text);
        Answer(box, false);
        Assert.Equal("True", PlayerPrefs.GetString("UserConsent"));
        Assert.Equal("true", PlayerPrefs.GetString("ConsentReceived"));
        Assert.Null(Popup(h));
    }

    [Fact]
    public void Analytics_LogsLoginPauseAndFail()
    {
        StandIn.Reset();
        var h = Scene();
        h.ui.StartGameButton();
        h.ui.PauseGame();
        h.ui.ResumeGame();
        h.gameManager.LevelFail("Caught");
        h.ads.SetEvent("shop_opened");
        // Resume adds no event, so the four events in order are login from start, pause and fail
        // for level 0, then the custom name passed to SetEvent.
        Assert.Equal(new[] { "login", "level_paused_0", "level_failed_0", "shop_opened" }, FirebaseAnalytics.LoggedEvents);
    }

    [Fact]
    public void CustomAd_ImageAndDownloadOpenTheLink_CloseRemovesIt()
    {
        StandIn.Reset();
        // CustomAd is built outside the scene with only the three buttons it uses. Each button
        // gets an Image so it can carry a sprite.
        var go = new GameObject("CustomAd");
        var ad = go.AddComponent<CustomAd>();
        Button Btn(string name)
        {
            var b = new GameObject(name);
            b.transform.SetParent(go.transform, false);
            b.AddComponent<Image>();
            return b.AddComponent<Button>();
        }
        ad.gameImage = Btn("GameImage");
        ad.downloadButton = Btn("Download");
        ad.closeButton = Btn("Close");
        var icon = new Sprite { name = "OtherGame" };
        // After one frame the sprite shows as the image's overrideSprite. The image and the
        // download button both open the link given here.
        ad.SetCustomAd("market://details?id=other.game", icon);
        StandIn.Step(0.02f);
        Assert.Same(icon, ad.gameImage.GetComponent<Image>().overrideSprite);
        ad.gameImage.onClick.Invoke();
        ad.downloadButton.onClick.Invoke();
        Assert.Equal(new[] { "market://details?id=other.game", "market://details?id=other.game" }, StandIn.OpenedURLs);
        ad.closeButton.onClick.Invoke();
        StandIn.Step(0.02f);
        // Close destroys the ad's object after the frame; a destroyed Unity object compares as
        // false, which Assert.False relies on.
        Assert.False(go);
    }

    [Fact]
    public void MediationTestSuite_IsShownAndItsDismissalHandled()
    {
        StandIn.Reset();
        var h = Scene();
        h.ads.ShowMediationTestSuite();
        Assert.Equal(new[] { "stand-in-admobAppId" }, MediationTestSuite.ShownAppIds);
        // The suite is shown with the configured app id, and its dismissal handler logs the event
        // args type.
        Assert.Contains("HandleMediationTestSuiteDismissed event received System.EventArgs", StandIn.Logs);
    }

    [Fact]
    public void LoadScene_ShowsProgressActivatesAtNinetyPercentAndShowsTheLoadingAdOnce()
    {
        StandIn.Reset();
        var buildScenes = StandIn.BuildScenes;
        // LoadScene needs Gameplay in the build list. The previous list is put back at the end.
        StandIn.BuildScenes = new System.Collections.Generic.List<string> { "MainMenu", "Gameplay" };
        var h = Scene();
        string loaded = null;
        // sceneLoaded fires when the load activates; the loop polls one frame at a time until
        // then, capped at 50 frames.
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
        h.ads.LoadScene("Gameplay");
        var screen = h.ui.GetComponentInChildren<Loading>();
        // The loading screen is placed directly under the UI canvas.
        Assert.Same(h.ui.transform, screen.transform.parent);
        var fills = new System.Collections.Generic.List<float>();
        string lastText = null;
        int loaders = 0;
        // Breaking right after the step keeps the activating frame out of the samples. The last
        // sample is therefore the fill just before activation, 0.9, shown as "90 %".
        while (loaded == null && fills.Count < 50)
        {
            StandIn.Step(0.02f);
            if (loaded != null) break;
            fills.Add(screen.LoadingFiller.fillAmount);
            lastText = screen.LoadingPercentage.text;
            if (Loader(h)) loaders++;
        }
        Assert.Equal("Gameplay", loaded);
        Assert.Equal(0.9f, fills.Last());
        // Every pair of neighbouring samples must rise strictly.
        Assert.True(fills.Zip(fills.Skip(1), (a, b) => a < b).All(x => x));
        Assert.Equal("90 %", lastText);
        Assert.True(loaders > 0);
        // After the load, the loading interstitial is shown once within 3.5 s, and the AdsManager
        // instance survives the scene change.
        StandIn.Run(3.5f);
        Assert.Equal(new[] { "stand-in-onLoadingInterstitialId" }, InterstitialAd.Shown);
        Assert.True(AdsManager.Instance);
        NoExceptions();
        StandIn.BuildScenes = buildScenes;
    }

    // Faults: the closed interstitial is reloaded for the next pause; the video a panel waits for
    // is the only one it takes; every placement reads the remove-ads flag; consent branches.

    [Fact]
    public void PauseAdClosed_IsReloadedAndShownOnTheNextPause()
    {
        StandIn.Reset();
        Scene();
        var panel = TestPanel();
        // Two pauses 3.2 s apart each show the pause interstitial. The log proves the second one
        // came from the close handler's reload, not the not-loaded request path.
        panel.GamePausePanel();
        StandIn.Run(3.2f);
        panel.GamePausePanel();
        StandIn.Run(3.2f);
        Assert.Equal(2, InterstitialAd.Shown.Count(id => id == "stand-in-onPauseInterstitialId"));
        Assert.Contains("___Interstitial___OnAdClosed", StandIn.Logs);
        Assert.DoesNotContain("___Interstitial___NotLoaded_Requesting", StandIn.Logs);
        NoExceptions();
    }

    [Fact]
    public void HealthVideo_WhileKeypadOpen_LeavesTheLockShut()
    {
        StandIn.Reset();
        var h = Scene();
        h.ui.codePanel.SetActive(true);
        StandIn.Step(0.02f);
        // From 70 health, the reward brings the player to 100, not 120. After 1.5 s, past the
        // keypad's one-second delay, the gate and the keypad are unchanged: the video went to
        // health only.
        h.gameManager.ReceiveDamage(30);
        h.ui.ShowRewardedVideo();
        StandIn.Run(1.5f);
        Assert.True(h.gate.activeSelf);
        Assert.True(h.ui.codePanel.activeSelf);
        Assert.Equal(100f, h.gameManager.playerHealth);
    }

    [Theory]
    [InlineData("true", false)]
    [InlineData("True", true)]
    [InlineData("false", true)]
    public void EveryPlacement_ShowsNothingOnlyWhenRemoveAdsIsTrue(string removeAds, bool shows)
    {
        StandIn.Reset();
        var h = Scene();
        // The flag is set after Scene, so only its value when each placement runs counts. Only the
        // exact lowercase string true stops ads; True and false both let them through.
        PlayerPrefs.SetString("RemoveAds", removeAds);
        AdsPlacement placements = h.ads;
        var all = new Action[] { placements.OnLoading, placements.OnHomeButton, placements.OnNextButton, placements.OnReplayButton,
            placements.OnGamePause, placements.OnGameFail, placements.OnGameComplete, placements.OnMoreGames,
            placements.OnExitScreen, placements.OnSettingsScreen };
        foreach (var placement in all)
        {
            // Each placement is checked for a loader at once and then given 3.1 s, past the 3 s
            // loader, so its loader is gone before the next placement runs.
            placement();
            Assert.Equal(shows, Loader(h) != null);
            StandIn.Run(3.1f);
        }
        // Ten placements, each with its own unit id, give ten distinct shown ids.
        Assert.Equal(shows ? 10 : 0, InterstitialAd.Shown.Distinct().Count());
    }

    [Theory]
    [InlineData("{\"countryCode\":\"US\"}", "false")]
    [InlineData(null, "false")]
    [InlineData("{\"countryCode\":\"DE\"}", "true")]
    public void Consent_NotAskedOutsideTheListWithoutAnAnswerOrWhenReceived(string answer, string received)
    {
        StandIn.Reset();
        // ConsentReceived is written before the scene runs its consent check. US is outside the
        // list, an empty answer gives no country, and DE is already received. In all three cases
        // no popup opens and UserConsent stays unset.
        PlayerPrefs.SetString("ConsentReceived", received);
        var h = Scene(answer ?? "");
        Assert.Null(Popup(h));
        Assert.Equal("", PlayerPrefs.GetString("UserConsent"));
        NoExceptions();
    }
}
