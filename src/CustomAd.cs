/*
 * Shows a promotional panel: SetCustomAd stores a link and an image. Clicking the image or the
 * download button opens the link, and the close button destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomAd : MonoBehaviour {

	string gameLink;

	public Button gameImage;
	public Button downloadButton;
	public Button closeButton;

	void Start()
	{
		downloadButton.onClick.AddListener(() => { OnClick(); });
		closeButton.onClick.AddListener(() => { OnClose(); });
		gameImage.onClick.AddListener(() => { OnClick(); });
	}

	public void SetCustomAd(string _gameLink, Sprite _gameImage)
	{
		gameLink = _gameLink;
		// overrideSprite replaces the shown image without changing the button's assigned sprite.
		gameImage.GetComponent<Image>().overrideSprite = _gameImage;
	}

	public void OnClick()
	{		
		Application.OpenURL(gameLink);
	}

	public void OnClose()
	{		
		Destroy(gameObject);
	}
}
