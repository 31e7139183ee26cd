/*
 * A four-digit code-entry panel that opens a locked object when the player enters the passcode
 * held by GameManager. Enabling the panel resets it through Open_Panel and subscribes to the
 * rewarded-video callback, and disabling it unsubscribes. Digits build up on Screen_Txt. Enter
 * locks input, and after half a second Access_Chk compares the entry with the passcode, then
 * either grants access, allows a retry, or fails the level after three misses. The player can also
 * skip the code by paying 500 Cash or by finishing a rewarded video.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CodePanel : MonoBehaviour
{
	public Text Screen_Txt, Chance_Txt, Enter_Txt, Msg;

	/// <summary>
	/// Set true only when all tries are used up, just before the level fails.
	/// </summary>
	public bool False_Code = false;

	/// <summary>
	/// Works as an input lock as well: while true, Btn_Press, Back_Pressed and Enter_Pressed do
	/// nothing.
	/// </summary>
	bool Access;
	int N;

	AudioSource Audio;
	public AudioClip[] Panel_Sounds;

	[HideInInspector]
	public GameObject Player;


	#region ## Rensavio_Addition ##

	bool shallShowTip = false;

	// We need this to check if the Continue Button needs to be activated or not.
	public GameObject continueBtn;
	/// <summary>
	/// Start runs once for the component, so the continue button keeps the ad availability found
	/// then, even if the panel is later shown again.
	/// </summary>
	void Start()
	{
		// Enable or Disable Continue button.... based on the availibility of rewarded video.
		if (AdsManager.Instance && AdsManager.Instance.HasRewardedVideo())
		{
			continueBtn.SetActive(true);
		}
		else
		{
			continueBtn.SetActive(false);
		}
	}

	public void WatchVideo()
	{
		if (AdsManager.Instance && AdsManager.Instance.HasRewardedVideo())
		{
			AdsManager.Instance.ShowRewardedVideo(RewardType.OpenPanel, 0);
		}
	}

	/// <summary>
	/// The event is shared, so only a completed OpenPanel reward opens this lock; any other type or
	/// result is ignored.
	/// </summary>
	void VideoCallBack(RewardVideoResults result, RewardType type, int value)
	{
		if (result == RewardVideoResults.Completed && type == RewardType.OpenPanel)
		{
			StartCoroutine(Access_Granted());
		}
	}

	/// <summary>
	/// With Cash 700 the balance drops to 200 and access follows after one second; with 499 only
	/// the message is shown and nothing is deducted.
	/// </summary>
	public void EnoughCash()
	{
		if (PlayerPrefs.GetInt("Cash") >= 500)
		{
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 500);
			StartCoroutine(Access_Granted());
		}
		else
		{
			Msg.text = "NOT ENOUGH COINS!";
		}
	}

	#endregion


	/// <summary>
	/// Open_Panel runs on every enable, so reopening the panel gives three tries again.
	/// </summary>
	private void OnEnable()
	{
		Open_Panel();
		if(GameManager.Instance)
		Player = GameManager.Instance.Player.gameObject;

		if(GameManager.Instance)
		GameManager.Instance.uiManager.passCodesPanel.SetActive(true);



		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnRewardedVideoCallBack += VideoCallBack;
		}
	}

	private void OnDisable()
	{
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnRewardedVideoCallBack -= VideoCallBack;
		}
	}

	public void Open_Panel () {
		N = 3;
		Chance_Txt.text = "TRY : " + N;
		Screen_Txt.text = string.Empty;
		Screen_Txt.color = new Color (1, 0, 0);
		Enter_Txt.color = new Color (1, 0, 0);
		Screen_Txt.fontSize = 63;
		// Play_Sounds uses Audio, so Open_Panel must run before any sound plays.
		Audio = gameObject.GetComponent<AudioSource> ();
		Access = false;
	}

	public void Btn_Press (string S) {

		// For example, "123" plus "4" gives "1234", which turns Enter green and plays sound 1; a
		// fifth press is ignored.
		if (Screen_Txt.text.ToString ().Length < 4 && !Access) {
			Screen_Txt.text += S;
			Play_Sounds (0);
			if (Screen_Txt.text.ToString ().Length == 4) {
				Enter_Txt.color = new Color (0, 1, 0);
				Play_Sounds (1);
			}
		}
	}

	public void Back_Pressed () {
		string Text = Screen_Txt.text.ToString ();
		if (Text.Length > 0 && !Access) {
			Text = Text.Substring (0, Text.Length - 1);
			Screen_Txt.text = Text;
			Enter_Txt.color = new Color (1, 0, 0);
			Play_Sounds (0);
		}
	}

	public void Enter_Pressed () {
		if (!Access) {
			// Input is blocked while the code is checked; Access_Chk sets Access from the result.
			Access = true;
			StartCoroutine (Access_Chk ());
			Play_Sounds (2);
		}
	}

	/// <summary>
	/// The check compares strings, so the entry must match passCode's text form exactly.
	/// </summary>
	IEnumerator Access_Chk () {
		yield return new WaitForSeconds (0.5f);
		if (Screen_Txt.text == GameManager.Instance.passCode.ToString()) {
			Access = true;
		} else {
			Access = false;
		}
		if (Access) {
			Screen_Txt.text = "Access Granted";
			Screen_Txt.color = new Color (0, 1, 0);
			Play_Sounds (3);
			StartCoroutine (Access_Granted ());
		} else {
			// Tries go 3, then 2 ("Access Denied"), then 1, then 0, which triggers the intruder
			// alert.
			N--;
			Chance_Txt.text = "TRY : " + N;
			if (N > 0) {
				Screen_Txt.text = "Access Denied";
				StartCoroutine (Retry ());
				Play_Sounds (4);
			} else {
				Screen_Txt.text = "INTRUDER ALERT";
				StartCoroutine (Intruder_Alert ());
				Play_Sounds (5);
			}
			// Keeps input locked. Retry unlocks it after one second, while the intruder path
			// leaves it locked until the panel is reopened.
			Access = true;
		}
		Screen_Txt.fontSize = 55;
	}

	IEnumerator Retry () {
		yield return new WaitForSeconds (1f);
		Access = false;
		Enter_Txt.color = new Color (1, 0, 0);
		Screen_Txt.fontSize = 63;
		Screen_Txt.text = string.Empty;
		StopCoroutine (Retry ());
	}

	/// <summary>
	/// Reached by a correct code, by paying Cash or by a finished video. It also zeroes the stored
	/// movement input before hiding the panel.
	/// </summary>
	IEnumerator Access_Granted () {
		yield return new WaitForSeconds (1f);

        if (GameManager.Instance)
        {
            GameManager.Instance.uiManager.ChangeBtnState("LockSituation", true);
            GameManager.Instance.OpenRelevantLockedObject(false);

            // Show the current tip once, the first time a lock is opened.
            if (PlayerPrefs.GetInt("FirstLevel") == 0)
            {
                GameManager.Instance.ShowCurrentTip();
                PlayerPrefs.SetInt("FirstLevel", 1);
            }


            GameManager.Instance.playerInputControl.moveY =
                GameManager.Instance.playerInputControl.moveX = 0;
        }

        gameObject.SetActive (false);
	}

	IEnumerator Intruder_Alert () {
		yield return new WaitForSeconds (1f);
		False_Code = true;
        if (GameManager.Instance)
        {
            GameManager.Instance.LevelFail("You failed to crack the code");
        }
        gameObject.SetActive (false);
    }

	/// <summary>
	/// Panel_Sounds needs six entries: key press, code complete, enter, granted, denied and
	/// intruder.
	/// </summary>
	private void Play_Sounds (int n) {
		if (Constants.isSoundOn ()) {
			Audio.PlayOneShot (Panel_Sounds [n]);
		}
	}

	public void Back_Btn () {
		gameObject.SetActive (false);
	}
}
