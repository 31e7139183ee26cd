/*
 * Runs a timing minigame that unlocks an object. Five columns each show five consecutive numbers
 * that rotate on their own timer, and the player must stop each column when its target number sits
 * in the middle slot. Each column's Tn_Range picks the numbers and starts its Tn_Count loop, and
 * Btnn_Click stops or restarts that loop and scores a match. After five matches, after paying 500
 * Cash, or after a completed rewarded video, Got_Access notifies GameManager and deactivates this
 * object. The Chk_Bn flags are shared between the clicks and the loops and decide whether a loop
 * keeps rotating.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ComputerHack : MonoBehaviour
{
    /// <summary>
    /// Each column array needs at least five Text entries, since the fill and rotate loops index 0
    /// to 4; index 2 is the slot checked when a column is stopped.
    /// </summary>
    public Text[] T1;
    public Text[] T2;
    public Text[] T3;
    public Text[] T4;
    public Text[] T5;

    /// <summary>
    /// Labels showing each column's target number.
    /// </summary>
    public Text T1_C;
    public Text T2_C;
    public Text T3_C;
    public Text T4_C;
    public Text T5_C;

    public Text Msg;

    public Text Btn1_T;
    public Text Btn2_T;
    public Text Btn3_T;
    public Text Btn4_T;
    public Text Btn5_T;

    /// <summary>
    /// Start of each column's run; the matching _E is start plus 5 and is the exclusive upper bound
    /// for the target.
    /// </summary>
    int T1_S;
    int T1_E;
    int T2_S;
    int T2_E;
    int T3_S;
    int T3_E;
    int T4_S;
    int T4_E;
    int T5_S;
    int T5_E;
    /// <summary>
    /// Target per column. Random.Range with ints excludes the maximum, so it lies between start and
    /// start plus 4 and always appears among the five shown numbers.
    /// </summary>
    int T1_;
    int T2_;
    int T3_;
    int T4_;
    int T5_;
    /// <summary>
    /// Number of columns matched; reaching exactly 5 grants access.
    /// </summary>
    int Access = 0;

    /// <summary>
    /// True while a column is stopped; the rotate loop checks it after each wait and ends instead
    /// of shifting.
    /// </summary>
    bool Chk_B1 = false;
    bool Chk_B2 = false;
    bool Chk_B3 = false;
    bool Chk_B4 = false;
    bool Chk_B5 = false;

    public Button[] Btn;
    public GameObject continueBtn;
    public GameObject Tip;
    /// <summary>
    /// Index 0 is the click sound, 1 the miss sound and 2 the match sound.
    /// </summary>
    public AudioClip[] Sounds;

    // Use this for initialization
    void Start()
    {
        T1_Range();
        T2_Range();
        T3_Range();
        T4_Range();
        T5_Range();
        
        // A stored 0, which is also the default when the key is absent, means the tip has not been
        // shown yet; storing 1 keeps it from showing again.
        if (PlayerPrefs.GetInt("FirstTime_Hack") == 0)
        {
            Tip.SetActive(true);
            PlayerPrefs.SetInt("FirstTime_Hack", 1);
        }

        // The watch-a-video option only appears when an ads manager exists and reports a rewarded
        // video ready.
        if (!AdsManager.Instance || !AdsManager.Instance.HasRewardedVideo())
            continueBtn.SetActive(false);
        else
        {
            continueBtn.SetActive(true);
        }
    }

    void OnEnable()
    {
        if (AdsManager.Instance)
        {
            // Subscribed on enable and removed on disable, so a deactivated minigame does not
            // react to videos; Got_Access deactivates the object, which removes the handler.
            AdsManager.Instance.OnRewardedVideoCallBack += VideoCallBack;
        }
    }

    void OnDisable()
    {
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= VideoCallBack;
        }
    }

    void VideoCallBack(RewardVideoResults result, RewardType type, int value)
    {
        // Only a completed video for the HackSystem reward grants access; other results and reward
        // types are ignored, as is value.
        if (result == RewardVideoResults.Completed)
        {
            if (type == RewardType.HackSystem)
            {
                Got_Access();
            }
        }
    }

    public void WatchVideo()
    {
        if (!AdsManager.Instance)
            return;
        if (AdsManager.Instance.HasRewardedVideo())
            AdsManager.Instance.ShowRewardedVideo(RewardType.HackSystem, 0);
    }

    /// <summary>
    /// Charges 500 from the stored Cash; with 499 or less nothing is charged and the message is
    /// shown instead.
    /// </summary>
    public void EnoughCash()
    {
        if (PlayerPrefs.GetInt("Cash") >= 500)
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 500);
            Got_Access();
        }
        else
        {
            Msg.text = "NOT ENOUGH COINS!";
        }
    }

    /// <summary>
    /// Example: a start of 10 gives 10, 11, 12, 13, 14 in slots 0 to 4 and a target from 10 to 14.
    /// </summary>
    void T1_Range()
    {
        T1_S = Random.Range(0, 1000);
        T1_E = T1_S + 5;
        T1_ = Random.Range(T1_S, T1_E);
        T1_C.text = T1_.ToString();
        for (int i = 0; i <= 4; i++)
        {
            T1[i].text = (T1_S + i).ToString();
        }
        // Started by name so the click handler can stop it with StopCoroutine using the same
        // string.
        StartCoroutine("T1_Count");
    }
    /// <summary>
    /// Same steps as T1_Range for column 2; T3_Range to T5_Range repeat them for columns 3 to 5.
    /// </summary>
    void T2_Range()
    {
        T2_S = Random.Range(0, 1000);
        T2_E = T2_S + 5;
        T2_ = Random.Range(T2_S, T2_E);
        T2_C.text = T2_.ToString();
        for (int i = 0; i <= 4; i++)
        {
            T2[i].text = (T2_S + i).ToString();
        }
        StartCoroutine("T2_Count");
    }
    void T3_Range()
    {
        T3_S = Random.Range(0, 1000);
        T3_E = T3_S + 5;
        T3_ = Random.Range(T3_S, T3_E);
        T3_C.text = T3_.ToString();
        for (int i = 0; i <= 4; i++)
        {
            T3[i].text = (T3_S + i).ToString();
        }
        StartCoroutine("T3_Count");
    }
    void T4_Range()
    {
        T4_S = Random.Range(0, 1000);
        T4_E = T4_S + 5;
        T4_ = Random.Range(T4_S, T4_E);
        T4_C.text = T4_.ToString();
        for (int i = 0; i <= 4; i++)
        {
            T4[i].text = (T4_S + i).ToString();
        }
        StartCoroutine("T4_Count");
    }
    void T5_Range()
    {
        T5_S = Random.Range(0, 1000);
        T5_E = T5_S + 5;
        T5_ = Random.Range(T5_S, T5_E);
        T5_C.text = T5_.ToString();
        for (int i = 0; i <= 4; i++)
        {
            T5[i].text = (T5_S + i).ToString();
        }
        StartCoroutine("T5_Count");
    }

    /// <summary>
    /// Rotates the column one step left every 0.5 seconds and then restarts itself, so it ticks
    /// until Chk_B1 is set or StopCoroutine ends it. Example: 10, 11, 12, 13, 14 becomes 11, 12,
    /// 13, 14, 10, so the middle slot goes from 12 to 13, and each number reaches the middle once
    /// every five ticks.
    /// </summary>
    IEnumerator T1_Count()
    {
        yield return new WaitForSeconds(0.5f);
        if (!Chk_B1)
        {
            // The first entry is saved before the shift overwrites it, then moved to the last
            // slot.
            string f = T1[0].text;
            for (int i = 0; i <= 4; i++)
            {
                if (i != 4)
                    T1[i].text = T1[i + 1].text;
                else
                    T1[i].text = f;
            }
            StartCoroutine("T1_Count");
        }
    }
    IEnumerator T2_Count()
    {
        // Each later column waits less (0.45, 0.4, 0.35, 0.3 seconds), so it rotates faster and is
        // harder to stop on its target.
        yield return new WaitForSeconds(0.45f);
        if (!Chk_B2)
        {
            string f = T2[0].text;
            for (int i = 0; i <= 4; i++)
            {
                if (i != 4)
                    T2[i].text = T2[i + 1].text;
                else
                    T2[i].text = f;
            }
            StartCoroutine("T2_Count");
        }
    }
    IEnumerator T3_Count()
    {
        yield return new WaitForSeconds(0.4f);
        if (!Chk_B3)
        {
            string f = T3[0].text;
            for (int i = 0; i <= 4; i++)
            {
                if (i != 4)
                    T3[i].text = T3[i + 1].text;
                else
                    T3[i].text = f;
            }
            StartCoroutine("T3_Count");
        }
    }
    IEnumerator T4_Count()
    {
        yield return new WaitForSeconds(0.35f);
        if (!Chk_B4)
        {
            string f = T4[0].text;
            for (int i = 0; i <= 4; i++)
            {
                if (i != 4)
                    T4[i].text = T4[i + 1].text;
                else
                    T4[i].text = f;
            }
            StartCoroutine("T4_Count");
        }
    }
    IEnumerator T5_Count()
    {
        yield return new WaitForSeconds(0.3f);
        if (!Chk_B5)
        {
            string f = T5[0].text;
            for (int i = 0; i <= 4; i++)
            {
                if (i != 4)
                    T5[i].text = T5[i + 1].text;
                else
                    T5[i].text = f;
            }
            StartCoroutine("T5_Count");
        }
    }

    /// <summary>
    /// Toggles column 1: if it is running, stops it and checks the middle slot; if it was left
    /// stopped after a miss, restarts the rotation.
    /// </summary>
    public void Btn1_Click()
    {
        if (!Chk_B1)
        {
            Chk_B1 = true;
            StopCoroutine("T1_Count");
            // Compares as text because the slots hold strings; the target's ToString matches the
            // form written into the slots by T1_Range.
            if (T1_.ToString() == T1[2].text)
            {
                Btn[0].image.color = new Color(0, 1, 0);
                // A matched column's button is disabled, so it cannot be clicked again and Access
                // counts each column only once.
                Btn[0].interactable = false;
                T1[2].color = new Color(0, 1, 0);
                Btn1_T.color = new Color(0, 1, 0);
                Btn1_T.text = "HACKED";
                Access += 1;
                Right_Sound();
                if (Access == 5)
                {
                    Got_Access();
                }
            }
            else
            {
                // After a miss the label invites a restart; the flag stays set, so the next click
                // takes the else branch.
                Btn1_T.text = "START";
                Wrong_Sound();
            }
        }
        else
        {
            // The flag must be cleared before the loop starts, since the loop ends at its first
            // tick if the flag is still set.
            Btn1_T.text = "STOP";
            Chk_B1 = false;
            StartCoroutine("T1_Count");
        }
        // Played on every click, whether it stopped, matched, missed or restarted.
        Btn_ClickSound();
    }

    /// <summary>
    /// Same as Btn1_Click for column 2, using Btn[1].
    /// </summary>
    public void Btn2_Click()
    {
        if (!Chk_B2)
        {
            Chk_B2 = true;
            StopCoroutine("T2_Count");
            if (T2_.ToString() == T2[2].text)
            {
                Btn[1].image.color = new Color(0, 1, 0);
                Btn[1].interactable = false;
                T2[2].color = new Color(0, 1, 0);
                Btn2_T.color = new Color(0, 1, 0);
                Btn2_T.text = "HACKED";
                Access += 1;
                Right_Sound();
                if (Access == 5)
                {
                    Got_Access();
                }
            }
            else
            {
                Btn2_T.text = "START";
                Wrong_Sound();
            }
        }
        else
        {
            Btn2_T.text = "STOP";
            Chk_B2 = false;
            StartCoroutine("T2_Count");
        }
        Btn_ClickSound();
    }

    /// <summary>
    /// Same as Btn1_Click for column 3, using Btn[2].
    /// </summary>
    public void Btn3_Click()
    {
        if (!Chk_B3)
        {
            Chk_B3 = true;
            StopCoroutine("T3_Count");
            if (T3_.ToString() == T3[2].text)
            {
                Btn[2].image.color = new Color(0, 1, 0);
                Btn[2].interactable = false;
                T3[2].color = new Color(0, 1, 0);
                Btn3_T.color = new Color(0, 1, 0);
                Btn3_T.text = "HACKED";
                Access += 1;
                Right_Sound();
                if (Access == 5)
                {
                    Got_Access();
                }
            }
            else
            {
                Btn3_T.text = "START";
                Wrong_Sound();
            }
        }
        else
        {
            Btn3_T.text = "STOP";
            Chk_B3 = false;
            StartCoroutine("T3_Count");
        }
        Btn_ClickSound();
    }

    /// <summary>
    /// Same as Btn1_Click for column 4, using Btn[3].
    /// </summary>
    public void Btn4_Click()
    {
        if (!Chk_B4)
        {
            Chk_B4 = true;
            StopCoroutine("T4_Count");
            if (T4_.ToString() == T4[2].text)
            {
                Btn[3].image.color = new Color(0, 1, 0);
                Btn[3].interactable = false;
                T4[2].color = new Color(0, 1, 0);
                Btn4_T.color = new Color(0, 1, 0);
                Btn4_T.text = "HACKED";
                Access += 1;
                Right_Sound();
                if (Access == 5)
                {
                    Got_Access();
                }
            }
            else
            {
                Btn4_T.text = "START";
                Wrong_Sound();
            }
        }
        else
        {
            Btn4_T.text = "STOP";
            Chk_B4 = false;
            StartCoroutine("T4_Count");
        }
        Btn_ClickSound();
    }

    /// <summary>
    /// Same as Btn1_Click for column 5, using Btn[4].
    /// </summary>
    public void Btn5_Click()
    {
        if (!Chk_B5)
        {
            Chk_B5 = true;
            StopCoroutine("T5_Count");
            if (T5_.ToString() == T5[2].text)
            {
                Btn[4].image.color = new Color(0, 1, 0);
                Btn[4].interactable = false;
                T5[2].color = new Color(0, 1, 0);
                Btn5_T.color = new Color(0, 1, 0);
                Btn5_T.text = "HACKED";
                Access += 1;
                Right_Sound();
                if (Access == 5)
                {
                    Got_Access();
                }
            }
            else
            {
                Btn5_T.text = "START";
                Wrong_Sound();
            }
        }
        else
        {
            Btn5_T.text = "STOP";
            Chk_B5 = false;
            StartCoroutine("T5_Count");
        }
        Btn_ClickSound();
    }

    /// <summary>
    /// Unlocks the current locked object through GameManager, sets the LockSituation button state
    /// and zeroes the player's movement input, then hides this minigame. Without a GameManager only
    /// the hiding happens.
    /// </summary>
    public void Got_Access()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.OpenRelevantLockedObject(false);
            GameManager.Instance.uiManager.ChangeBtnState("LockSituation", true);
            GameManager.Instance.playerInputControl.moveY = GameManager.Instance.playerInputControl.moveX = 0.0f;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each of the three sound methods plays its clip once through this object's AudioSource and
    /// stays silent when sound is off.
    /// </summary>
    void Btn_ClickSound()
    {
        if (Constants.isSoundOn() == true)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(Sounds[0]);
        }
    }
    void Wrong_Sound()
    {
        if (Constants.isSoundOn() == true)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(Sounds[1]);
        }
    }
    void Right_Sound()
    {
        if (Constants.isSoundOn() == true)
        {
            gameObject.GetComponent<AudioSource>().PlayOneShot(Sounds[2]);
        }
    }
}
