using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup AdsManager shows under its canvas. Either answer is passed, as a bool, to the method
/// named like the popup (RateUsPopUp, RemoveAdsPopUp, IPPermission, AgePopUp), then the popup closes.
/// </summary>
public class DialogBox : MonoBehaviour {

	public Text headingText;
	public Text instructionText;
	public Text positiveButtonText;
	public Text negativeButtonText;
	public Image popUpImage;

	public Button positiveButton;
	public Button negativeButton;

	// The game's page on the store, opened by a Yes to the rate-us popup.
	public string storeLink;

	string popUpName;

	void Start()
	{
		positiveButton.onClick.AddListener(() => { OnAnswer(true); });
		negativeButton.onClick.AddListener(() => { OnAnswer(false); });
	}

	/// <summary>
	/// The last argument is always null in AdsManager's calls and is not used.
	/// </summary>
	public void SetPopUpDetails(string popUpName, string heading, string positiveText, string negativeText, string instruction, Sprite image, Object notUsed)
	{
		this.popUpName = popUpName;
		headingText.text = heading;
		positiveButtonText.text = positiveText;
		negativeButtonText.text = negativeText;
		instructionText.text = instruction;
		popUpImage.overrideSprite = image;
	}

	/// <summary>
	/// A single-button popup: there is no negative answer.
	/// </summary>
	public void SetPopUpDetails(string popUpName, string heading, string positiveText, string instruction, Sprite image)
	{
		SetPopUpDetails(popUpName, heading, positiveText, string.Empty, instruction, image, null);
		negativeButton.gameObject.SetActive(false);
	}

	public void SetPopUpDetails(string popUpName, string heading, string positiveText, Sprite image)
	{
		SetPopUpDetails(popUpName, heading, positiveText, string.Empty, image);
	}

	void OnAnswer(bool yes)
	{
		SendMessage(popUpName, yes, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}

	void RateUsPopUp(bool yes)
	{
		if (yes)
		{
			Application.OpenURL(storeLink);
			PlayerPrefs.SetString("RateUsClicked", "true");
		}
	}

	void RemoveAdsPopUp(bool yes)
	{
		if (yes)
		{
			AdsManager.Instance.PurchaseProduct(AdsManager.Instance.removeAdsSku);
		}
	}

	void IPPermission(bool yes)
	{
		AdsManager.Instance.IPPermissionResult(yes);
	}

	// The question is "Are you under 16?": under 16 means no consent.
	void AgePopUp(bool yes)
	{
		AdsManager.Instance.SetConsent(!yes);
	}
}
