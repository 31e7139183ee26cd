/*
 * Drives the in-level HUD: Unity UI events call thin wrappers that forward each press to
 * GameManager.Instance, and game code calls back in to swap control groups, update text and show
 * the end-of-level panels. ChangeBtnState is the central switch that maps a string key to the
 * objects to show or hide, and several methods route through it. Pausing, the health-ad panel and
 * scene changes all set the global Time.timeScale, and PauseGame and ResumeGame share the
 * miniMapShown field. When AdsManager.Instance is present, it is told about game events, and its
 * rewarded-video event delivers health and doubled-cash rewards to the two handlers here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across UIManager instances and scene reloads. ShowTutorials
    /// sets it, and ActivateShootingControlBtn reads it to pick the tutorial variant of the
    /// shooting controls.
    /// </summary>
    public static bool showingTutorial = false;

    [Header("Buttons")]
    [Space(5)]
    public Button stealthAttackBtn;
    public Button callOutsideBtn, punchBtn, throwRockBtn, coverBtn, crouchBtn, takeDownBtn, stealKeys, armorBtn, pauseBtn, weaponChangeBtn, lessHealthBtn;
    public GameObject joyStick, mouseLook, armorHealthBar;

    [Header("Text Fields")]
    [Space(5)]
    public Text timeElapsedText;
    [Header("Text Fields")]
    [Space(5)]
    public Text armorHealthText;
    [Header("Text Fields")]
    [Space(5)]
    public Text armorValueText;
    public Text remainingEnemyText, randomText, Cash_Msg, levelDetailsText, healthText, successMsg, lockTimeText,
        passCodeRemainingTimeText, laptopHackTimeText, codesFoundMsg, spotLightTimeText, spotLightParent;
    public Text[] passCodesText;
    public Text levelTipsText;
    public Text levelFailText;
    public Text levelCompleteCashText;
    [Header("Images")]
    public Image playerDetectedImage;
    [Header("Images")]
    public Image joyStickImage;
    [Header("Images")]
    public Image playerDamageImage;

    [Header("Game Panels")]
    [Space(5)]
    public GameObject coverControls;
    public GameObject playerControls, shootingControls, mainPanel, startingDetailsPanel, pausePanel, levelCompletedPanel, levelFailedPanel, codePanel,
        laserHack, laptopHack, passCodesPanel, lockPickupPanel, tutorialGroup, explanatoryTutorials, miniMapPanel,
        databasePanel, healthAdPanel, loadingPanel, shootingControlTutorial;
    public Color flashSpeedColor = new Color(1f, 0f, 0f, 0.1f);

    public float damageImageFlashSpeed = 5f;

    public List<Sprite> weaponIcons;
    public Image iconImage;
    int weaponIndex;
    /// <summary>
    /// Minimap visibility captured by PauseGame so that ResumeGame can restore it. It stays false
    /// until the first pause.
    /// </summary>
    bool miniMapShown;

    public Button doubleReward;

    /// <summary>
    /// Registers this GameObject as the ads canvas and subscribes the health reward handler.
    /// OnDisable removes that handler so the ads event stops calling into this object once it is
    /// disabled.
    /// </summary>
    private void Start()
    {
        if (AdsManager.Instance != null)
        {

            AdsManager.Instance.SetCanvas(this.gameObject);
            AdsManager.Instance.OnRewardedVideoCallBack += HealthRewardedVideoCallBack;
            AdsManager.Instance.ShowOtherBanners();
            AdsManager.Instance.ShowMenuBanner();
        }

    }

    private void OnDisable()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= HealthRewardedVideoCallBack;
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine. Cash and XP are credited as soon as it starts, before
    /// the delay; for example, a levelCompleteCash of 200 with 1000 saved makes Cash 1200 at once.
    /// The panel appears only after the delay, and WaitForSeconds uses scaled time, so the wait
    /// stalls while the game is paused.
    /// </summary>
    public IEnumerator ShowLevelCompleteUI(float delay = 6)
    {


        levelCompleteCashText.text = GameManager.Instance.level.levelCompleteCash.ToString();

        Constants.AddXP(GameManager.Instance.level.levelXP);

        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) + GameManager.Instance.level.levelCompleteCash);


        if (AdsManager.Instance != null)
        {
            // With no rewarded video available, the double-reward button is disabled, so the
            // player cannot start DoubleReward from this panel.
            if (!AdsManager.Instance.HasRewardedVideo())
            {
                doubleReward.interactable = false;
            }

            AdsManager.Instance.OnGameComplete();
            AdsManager.Instance.SetEvent("level_completed_" + GameManager.Instance.levelNo);
            AdsManager.Instance.ShowOtherBanners();
            // (levelNo + 1) % 2 == 1 holds for even levelNo, so levels 0, 2 and 4 show the rate-us
            // popup and levels 1 and 3 do not.
            if ((GameManager.Instance.levelNo + 1) % 2 == 1 && AdsManager.Instance != null)
            {
                AdsManager.Instance.ShowRateUsPopUp();
                print("rate us popup is calling");
            }
        }

        // The HUD and minimap are hidden straight away, so no gameplay controls remain on screen
        // during the delay.
        miniMapPanel.SetActive(false);
        mainPanel.SetActive(false);
        yield return new WaitForSeconds(delay);
        levelCompletedPanel.SetActive(true);

    }
    /// <summary>
    /// Same ordering as ShowLevelCompleteUI, but with no reward: the fail message is written
    /// immediately, and the panel appears after a default delay of 3 scaled seconds.
    /// </summary>
    public IEnumerator ShowLevelFailUI(string failMessage, float delay = 3)
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnGameFail();
            AdsManager.Instance.SetEvent("level_failed_" + GameManager.Instance.levelNo);
            AdsManager.Instance.ShowOtherBanners();
            if ((GameManager.Instance.levelNo + 1) % 2 == 1 && AdsManager.Instance != null)
            {
                AdsManager.Instance.ShowRateUsPopUp();
                print("rate us popup is calling");
            }
        }
        levelFailText.text = failMessage;
        mainPanel.SetActive(false);
        miniMapPanel.SetActive(false);

        yield return new WaitForSeconds(delay);
        levelFailedPanel.SetActive(true);
    }

    /// <summary>
    /// Equips the first weapon, then shows the shooting controls. While showingTutorial is true,
    /// the tutorial layout is shown instead, which also hides the melee buttons.
    /// </summary>
    public void ActivateShootingControlBtn()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.ActivateFirstWeapon();
        }
     
        if (showingTutorial)
        {
            ChangeBtnState("ShootingControlTutorial", true);
        }
        else
        {
            print("Hello");
            ChangeBtnState("ShootingControls", true);
        }
    }
    public void ShowTutorials()
    {
        tutorialGroup.SetActive(true);
        showingTutorial = true;
    }
    /// <summary>
    /// This wrapper and the ones below forward the UI event's bool unchanged. When
    /// GameManager.Instance tests false, the press does nothing.
    /// </summary>
    public void StealKeysClick(bool isHold)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.playerCharacter.StealKeys(isHold);
        }
    }
    public void FireBtnClick(bool isHold)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.Fire(isHold);
        }

    }
    public void RunBtnClick(bool isHold)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.Run(isHold);
        }

    }
    public void ThrowRockBtnClick()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.ThrowRockFunction();
        }

    }
    public void ZoomBtnClick()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.Zoom();
        }

    }
    public void CallBtn()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.CallEnemy();
        }
    }
    public void SneakLeftBtn(bool isEnable)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.SneakLeft(isEnable);
        }
    }
    public void SneakRightBtn(bool isEnable)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.SneakRight(isEnable);
        }
    }
    public void StealthAssassinationBtn()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.StealthAssassination();
        }
    }
    public void OnNextWeaponButtonClick(bool isTrue)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.SelectNextWeapon(isTrue);
        }
    }
    public void OnPrevWeaponButtonClick(bool isTrue)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.SelectPrevWeapon(isTrue);
        }
    }
    public void OnCrouchBtn(bool isEnable)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.OnCrouchButtonClick(isEnable);
        }
    }
    public void OnGrenadeButtonClick(bool hold)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.ThrowGrenade(hold);
        }

    }
    /// <summary>
    /// On the first cover press while FirstEnemy is true, the cover tutorial is shown. The
    /// PlayerPrefs flag set to 1 persists between sessions, so the tutorial appears once per
    /// install. TakeCover(true) is requested on every press.
    /// </summary>
    public void TakeCoverBtn()
    {
        if (PlayerPrefs.GetInt("ShowCoverControls") == 0 && GameManager.Instance.FirstEnemy)
        {
            explanatoryTutorials.GetComponent<StartingTutorial>().ShowCoverControls();
            PlayerPrefs.SetInt("ShowCoverControls", 1);
        }
        if (GameManager.Instance)
        {
            GameManager.Instance.TakeCover(true);
        }
    }
    public void TakeDownBtnClick()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.TakeDownFromBehind();
        }
    }
    public void ReloadWeaponClick()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.ReloadWeapon();
        }
    }
    /// <summary>
    /// The sprite changes only when index is below weaponIcons.Count and that slot holds a sprite.
    /// Otherwise the current icon stays, although weaponIndex is still updated.
    /// </summary>
    public void ChangeWeaponIcon(int index)
    {
        weaponIndex = index;
        if (index < weaponIcons.Count)
        {
            if (weaponIcons[index])
            {
                iconImage.sprite = weaponIcons[index];
            }
        }
    }
    /// <summary>
    /// Writes the pair as a fraction, for example (3, 10) becomes "3/10".
    /// </summary>
    public void SetRemainingEnemyText(int val, int total)
    {
        remainingEnemyText.text = val.ToString() + "/" + total.ToString();
    }
    /// <summary>
    /// Both values at or below zero produce "00:00" with no spaces. Otherwise the "00" format
    /// rounds each float and pads it to two digits, so min 2 and secs 4.6 becomes "02 : 05".
    /// </summary>
    public void DisplayElapsedTime(float min, float secs)
    {
        if (min <= 0 && secs <= 0)
        {
            timeElapsedText.text = "00:00";
        }
        else
        {
            timeElapsedText.text = min.ToString("00") + " : " + secs.ToString("00");
        }
    }
    /// <summary>
    /// Keys are case-sensitive string literals, and there is no default case, so an unknown or
    /// misspelled key changes nothing without any error. Composite keys such as LockSituation or
    /// CutSceneSituation toggle several objects in one call.
    /// </summary>
    public void ChangeBtnState(string btnBehaviour, bool isEnable)
    {
        switch (btnBehaviour)
        {

            case "StealthAttack":
                stealthAttackBtn.gameObject.SetActive(isEnable);
                break;
            case "WeaponChange":
                weaponChangeBtn.gameObject.SetActive(isEnable);
                break;
            case "TakeDown":
                takeDownBtn.gameObject.SetActive(isEnable);
                break;

            case "Punch":
                punchBtn.gameObject.SetActive(isEnable);
                break;

            case "CoverBtn":
                coverBtn.gameObject.SetActive(isEnable);
                break;
            case "CoverControls":
                coverControls.SetActive(isEnable);
                break;
            case "PlayerControls":
                playerControls.SetActive(isEnable);
                break;
            case "CallOutside":
                callOutsideBtn.gameObject.SetActive(isEnable);
                break;
            case "StealKeys":
                stealKeys.gameObject.SetActive(isEnable);
                break;

            case "ThrowRock":
                throwRockBtn.gameObject.SetActive(isEnable);
                break;
            case "JoyStick":
                joyStick.SetActive(isEnable);
                break;
            case "MainPanel":
                mainPanel.SetActive(isEnable);
                break;
            case "MouseLook":

                mouseLook.SetActive(isEnable);
                break;


            // The joystick knob image is moved back to anchored position zero on both enable and
            // disable, so the joystick never reappears offset from an earlier drag.
            case "LockSituation":
                mouseLook.SetActive(isEnable);
                mainPanel.SetActive(isEnable);
                miniMapPanel.SetActive(isEnable);
                joyStick.SetActive(isEnable);
                joyStickImage.rectTransform.anchoredPosition = Vector3.zero;
                playerDamageImage.gameObject.SetActive(isEnable);
                break;



            // Shooting controls and the melee buttons are mutually exclusive. Enabling shooting
            // hides punch, weapon change, rock and take-down, and disabling it shows them again.
            // GameManager's areWeaponsActive mirrors the flag.
            case "ShootingControls":

                shootingControls.SetActive(isEnable);
                punchBtn.gameObject.SetActive(!isEnable);
                weaponChangeBtn.gameObject.SetActive(!isEnable);
                throwRockBtn.gameObject.SetActive(!isEnable);
                takeDownBtn.gameObject.SetActive(!isEnable);
                if (GameManager.Instance)
                {
                    GameManager.Instance.areWeaponsActive = isEnable;
                }
                break;

            case "ShootingControlTutorial":
                shootingControlTutorial.SetActive(isEnable);
                punchBtn.gameObject.SetActive(!isEnable);
                weaponChangeBtn.gameObject.SetActive(!isEnable);
                throwRockBtn.gameObject.SetActive(!isEnable);
                takeDownBtn.gameObject.SetActive(!isEnable);
                if (GameManager.Instance)
                {
                    GameManager.Instance.areWeaponsActive = isEnable;
                }
                break;

            // Leaves mainPanel and the individual melee buttons as they are, so their earlier
            // state returns when the cut-scene ends.
            case "CutSceneSituation":

                miniMapPanel.SetActive(isEnable);
                playerControls.SetActive(isEnable);
                shootingControls.SetActive(isEnable);
                joyStick.SetActive(isEnable);

                break;


            // Rock and punch follow isEnable, while take-down and weapon change take the opposite
            // state.
            case "BasicControls":

                playerControls.SetActive(isEnable);
                throwRockBtn.gameObject.SetActive(isEnable);
                punchBtn.gameObject.SetActive(isEnable);


                takeDownBtn.gameObject.SetActive(!isEnable);
                weaponChangeBtn.gameObject.SetActive(!isEnable);
                break;

            case "HealthBtn":
                lessHealthBtn.gameObject.SetActive(isEnable);
                break;
            case "Armor":

                armorHealthBar.gameObject.SetActive(isEnable);
                break;
            case "ArmorBtn":

                armorBtn.gameObject.SetActive(isEnable);
                break;

        }
    }
    public void ActivateArmor()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.AddArmor();
        }
    }
    public void PunchBtn(bool isEnable)
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.PunchFunctionality(isEnable);
        }

    }
    /// <summary>
    /// Setting timeScale to 0 freezes scaled time, so any coroutine waiting on WaitForSeconds, such
    /// as DisplayMessage, stalls until ResumeGame.
    /// </summary>
    public void PauseGame()
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("level_paused_" + GameManager.Instance.levelNo);
            AdsManager.Instance.ShowOtherBanners();
        }

        Time.timeScale = 0;
        // The minimap is hidden while paused; ResumeGame shows it again if it was showing.
        miniMapShown = miniMapPanel.activeSelf;
        miniMapPanel.SetActive(false);
        pausePanel.SetActive(true);
        pauseBtn.gameObject.SetActive(false);
    }
    /// <summary>
    /// Restores the minimap from the snapshot taken in PauseGame. Called without a prior pause, the
    /// default false hides the minimap.
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1;
        miniMapPanel.SetActive(miniMapShown);
        pausePanel.SetActive(false);
        pauseBtn.gameObject.SetActive(true);

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.HideOtherBanners();
        }
    }
    /// <summary>
    /// Time.timeScale is global rather than part of the scene, so resetting it after LoadScene
    /// still unfreezes the main menu when leaving from the pause panel.
    /// </summary>
    public void Home()
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }
        miniMapPanel.SetActive(false);

        if (AdsManager.Instance)
        {
            AdsManager.Instance.HideOtherBanners();
            AdsManager.Instance.OnHomeButton();
        }

        loadingPanel.SetActive(true);
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1;
    }
    /// <summary>
    /// Same flow as Home, but reports OnNextButton to the ads manager. Both methods load the
    /// MainMenu scene.
    /// </summary>
    public void Next()
    {
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }
        miniMapPanel.SetActive(false);

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.HideOtherBanners();
            AdsManager.Instance.OnNextButton();
        }

        loadingPanel.SetActive(true);
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1;
    }
    /// <summary>
    /// Reloads the active scene by build index. Static state such as showingTutorial is not reset
    /// by the reload.
    /// </summary>
    public void Replay()
    {
        miniMapPanel.SetActive(false);

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.HideOtherBanners();
            AdsManager.Instance.OnReplayButton();
        }
        loadingPanel.SetActive(true);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1;
    }

    public void SetLevelDetails(string msg)
    {
        levelDetailsText.text = msg;
    }
    public void EnableSpotLightText(bool isEnable)
    {
        spotLightParent.gameObject.SetActive(isEnable);
    }

    public void StartGameButton()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.HideOtherBanners();
        }
        if (SoundController.instance)
        {
            SoundController.instance.PlayButtonClick();
        }
        GameManager.Instance.StartGame();
    }
    /// <summary>
    /// If a second message starts before the first finishes, the first coroutine's timer still
    /// hides randomText, which cuts the second message short.
    /// </summary>
    public IEnumerator DisplayMessage(string msg, float waitTime = 3)
    {
        randomText.gameObject.SetActive(true);
        randomText.text = string.Empty;
        randomText.text = msg;
        yield return new WaitForSeconds(waitTime);
        randomText.gameObject.SetActive(false);
        print("Alex");
    }

    static Dictionary<string, int> iq;


    /// <summary>
    /// Requests a Health video worth 50. The handler subscribed in Start applies the callback's
    /// rewardValue once the video completes.
    /// </summary>
    public void ShowRewardedVideo()
    {


        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowRewardedVideo(RewardType.Health, 50);
        }
    }

    /// <summary>
    /// Uses a medikit when one is available. Otherwise it pauses the game, opens the ad offer and
    /// hides the health button. DeActivateHealthPanel unpauses but does not show the button again.
    /// </summary>
    public void ActivateHealthPanel()
    {
        if (GameManager.Instance != null && GameManager.Instance.MediKits > 0)
        {
            GameManager.Instance.AddMediKitHealth();
        }
        else
        {
            healthAdPanel.SetActive(true);
            ChangeBtnState("HealthBtn", false);
            Time.timeScale = 0;
        }
    }
    public void DeActivateHealthPanel()
    {
        healthAdPanel.SetActive(false);
        Time.timeScale = 1;
    }
    /// <summary>
    /// Only a completed Health reward is applied. Cash results from DoubleReward also arrive on
    /// this shared event and are ignored here.
    /// </summary>
    void HealthRewardedVideoCallBack(RewardVideoResults result, RewardType type, int rewardValue)
    {
        if (result == RewardVideoResults.Completed && type == RewardType.Health)
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.IncreasePlayerHealth(rewardValue);
            }
        }
    }
    public void DoubleReward()
    {
        // Subscribes only for this one video; the handler removes itself after any result, and a
        // press before that result replaces the earlier subscription, so grants do not stack.
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
        AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
        AdsManager.Instance.ShowRewardedVideo(RewardType.Cash, 500);
    }

    /// <summary>
    /// Doubles the level's cash. For example, 200 shows 400 on the panel and adds 400 to the saved
    /// Cash. A skipped or failed video grants nothing but still unsubscribes.
    /// </summary>
    private void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        if (_result.Equals(RewardVideoResults.Completed) && _rewardType.Equals(RewardType.Cash))
        {
            int newCash = GameManager.Instance.level.levelCompleteCash;
            newCash *= 2;
            levelCompleteCashText.text = newCash.ToString();

            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) + newCash);
        }
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }
}
