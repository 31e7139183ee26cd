using UnityEngine;

public class AdsTestManager : MonoBehaviour {

	public void ShowBanner()
	{
	}

	public void ShowAdmobInterstitial()
	{
		AdsManager.Instance.ShowAdmobInterstetials(ref AdsManager.Instance.onLoadingInterstitial);
	}
	public void ShowAdmobRewardBasedVideo()
	{
		AdsManager.Instance.ShowRewardedVideo(RewardType.Cash, 100);
	}
	public void EveryLoadingScreen()
	{
		AdsManager.Instance.OnLoading();
	}
	public void GamePausePanel()
	{
		AdsManager.Instance.OnGamePause();
	}

	public void GameFailPanel()
	{
		AdsManager.Instance.OnGameFail();
	}
	public void GameCompletePanel()
	{
		AdsManager.Instance.OnGameComplete();
	}
	public void MoreGameExitPanel()
	{
		AdsManager.Instance.OnMoreGames();
	}
	public void ExitGamePanel()
	{
		AdsManager.Instance.OnExitScreen();
	}
	public void ReplayButton()
	{
		AdsManager.Instance.OnReplayButton();
	}
	public void HomeButton()
	{
		AdsManager.Instance.OnHomeButton();
	}
	public void SettingsGamePanel()
	{
		AdsManager.Instance.OnSettingsScreen();
	}
	public void PurchaseProduct(string InAppID)
	{
		AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
		AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
		AdsManager.Instance.PurchaseProduct(InAppID);
	}

	void OnDestroy()
	{
		if (AdsManager.Instance)
			AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
	}

	void Instance_OnItemPurchased(bool _result, string _productID)
	{
		Debug.Log("Purchaed " + _productID);
	}

	public void GetLocalizedPrice(string InAppID)
	{
		Debug.Log(AdsManager.Instance.GetLocalizedPrice(InAppID));
	}

	public void ShowRateUsPopUp()
	{
		AdsManager.Instance.ShowRateUsPopUp();
	}

	public void ShowRemoveAdsPopUp()
	{
		AdsManager.Instance.ShowRemoveAdsPopUp();
	}

	public void ShowRateUsDialog()
	{
		AdsManager.Instance.ShowRateUsPopUp();
	}

	public void ShowRemoveAdsDialog()
	{
		AdsManager.Instance.ShowRemoveAdsPopUp();
	}

	public void PlayAdcolonyAd()
	{
#if ADCOLONY_ADS
		if (AdsManager.Instance != null)
		{
			AdsManager.Instance.AdcolonyAds.StartVideoAd(false);
		}
#endif
	}
}
