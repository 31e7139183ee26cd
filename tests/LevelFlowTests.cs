/*
 * Drives the Gameplay scene's level flow end to end and checks what shows on screen and what is
 * saved. Each test calls StandIn.Reset, loads the scene through GameplayScene.Load, then moves
 * simulated time forward with StandIn.Step or StandIn.Run and asserts on the UIManager panels,
 * texts, Time.timeScale, PlayerPrefs and InterstitialAd.Shown. The helpers at the top put the
 * scene into a started state, move the player into trigger volumes, type on the keypad and spawn a
 * camera hurdle. Many assertions sit just before and just after a delay, so they pin down the
 * timing of each step.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The level flow on the Gameplay scene, run by the stand-in's frame loop.
[Collection("Engine")]
public class LevelFlowTests
{
    /// <summary>
    /// Loads the scene, presses Start and runs one 0.02 s frame so that the start handling has run
    /// before the test acts. It does not call StandIn.Reset, so each caller resets first.
    /// </summary>
    static GameplayHandles Started()
    {
        var h = GameplayScene.Load();
        h.ui.StartGameButton();
        StandIn.Step(0.02f);
        return h;
    }

    /// <summary>
    /// Moves the player without the joystick, then runs one frame so that the trigger under the new
    /// position reacts before the next assertion.
    /// </summary>
    static void Teleport(GameplayHandles h, Vector3 to)
    {
        h.player.transform.position = to;
        StandIn.Step(0.02f);
    }

    // Walks into the keypad lock and waits the 1.5 s until the code panel shows.
    static CodePanel OpenKeypad(GameplayHandles h)
    {
        Teleport(h, h.keypad.transform.position);
        StandIn.Run(1.6f);
        return h.codePanel;
    }

    /// <summary>
    /// Sends each character as a separate button press, so a five-character string is five presses,
    /// which the keypad tests use to probe its four-digit limit.
    /// </summary>
    static void Type(CodePanel code, string digits)
    {
        foreach (char d in digits) code.Btn_Press(d.ToString());
    }

    /// <summary>
    /// Creates a 2 × 3 × 2 box collider carrying cam_hurdle right on the player and runs one frame,
    /// so the contact is picked up at once with no walking needed.
    /// </summary>
    static void Hurdle(GameplayHandles h)
    {
        var hurdle = new GameObject("CamHurdle");
        hurdle.AddComponent<BoxCollider>().size = new Vector3(2, 3, 2);
        hurdle.AddComponent<cam_hurdle>();
        hurdle.transform.position = h.player.transform.position;
        StandIn.Step(0.02f);
    }

    [Fact]
    public void StartGameButton_ShowsHud_RunsClock_CountsEnemies_AndLockSituationHidesControls()
    {
        StandIn.Reset();
        var h = GameplayScene.Load();
        var ui = h.ui;
        Assert.True(ui.startingDetailsPanel.activeSelf);
        Assert.False(ui.mainPanel.activeSelf);

        ui.StartGameButton();
        Assert.False(ui.startingDetailsPanel.activeSelf);
        Assert.True(ui.mainPanel.activeSelf);
        // Two guards are placed in the loaded scene, so the counter starts at "2/2".
        Assert.Equal("2/2", ui.remainingEnemyText.text);
        // 65.5 s is 1 minute and 5 whole seconds, so the clock reads "01 : 05" with the half
        // second dropped.
        StandIn.Run(65.5f);
        Assert.Equal("01 : 05", ui.timeElapsedText.text);

        // The joystick knob is moved off centre first so the assertion after re-enabling can show
        // the knob is reset to zero.
        ui.joyStickImage.rectTransform.anchoredPosition = new Vector2(40, 10);
        ui.ChangeBtnState("LockSituation", false);
        var controls = new[] { ui.mainPanel, ui.joyStick, ui.mouseLook, ui.miniMapPanel, ui.playerDamageImage.gameObject };
        Assert.All(controls, c => Assert.False(c.activeSelf));
        ui.ChangeBtnState("LockSituation", true);
        Assert.All(controls, c => Assert.True(c.activeSelf));
        Assert.True(ui.joyStickImage.rectTransform.anchoredPosition == Vector2.zero);
    }

    [Fact]
    public void PauseResumeHomeNextReplay_SetTimeAndPanels_LoadScenes_AndShowTheirAds()
    {
        StandIn.Reset();
        var h = GameplayScene.Load();
        h.ui.StartGameButton();
        StandIn.Run(3.5f);
        // Pausing sets the time scale to 0, yet the 3.1 s run below still lets the pause
        // interstitial be shown, so that step runs on time that is not scaled.
        h.ui.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(h.ui.pausePanel.activeSelf);
        Assert.False(h.ui.pauseBtn.gameObject.activeSelf);
        StandIn.Run(3.1f);
        Assert.Equal("stand-in-onPauseInterstitialId", InterstitialAd.Shown.Last());
        h.ui.ResumeGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(h.ui.pausePanel.activeSelf);
        Assert.True(h.ui.pauseBtn.gameObject.activeSelf);
        Assert.True(h.ui.miniMapPanel.activeSelf);

        // Home and Next are checked with the same steps: both restore time scale 1, show the
        // loading panel, reach MainMenu about 3 s later and show their own ad. Because of that the
        // scene is loaded again before the next pass.
        foreach (var (leave, ad) in new (Action<UIManager>, string)[] { (ui => ui.Home(), "stand-in-onHomeInterstitialId"), (ui => ui.Next(), "stand-in-onNextInterstitialId") })
        {
            // Only ads shown after this point count, so the ad from an earlier pass cannot satisfy
            // the check.
            int shown = InterstitialAd.Shown.Count;
            h.ui.PauseGame();
            leave(h.ui);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(h.ui.loadingPanel.activeSelf);
            StandIn.Run(3.1f);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Contains(ad, InterstitialAd.Shown.Skip(shown));
            h = GameplayScene.Load();
        }

        var before = h.gameManager;
        int count = InterstitialAd.Shown.Count;
        h.ui.Replay();
        StandIn.Run(3.1f);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        // Uses == rather than Assert.Null, because Unity's overloaded equality reports a destroyed
        // object as null, which proves the old GameManager went away with its scene.
        Assert.True(before == null);
        Assert.Same(GameplayScene.Current.gameManager, GameManager.Instance);
        Assert.Contains("stand-in-onReplayInterstitialId", InterstitialAd.Shown.Skip(count));
    }

    [Fact]
    public void LastEnemyDown_SavesCashAndXp_ThenShowsCompletePanel()
    {
        StandIn.Reset();
        var h = Started();
        // A guard that comes after the start, as a camera sends one, counts among those left.
        var sent = GameplayScene.MakeGuard("PatrolOfficer", new Vector3(0, 0, 40));
        sent.gameObject.SetActive(true);
        // Grab_Fall takes a guard down; the counter only changes after the 1.6 s that follow.
        h.guards[0].Grab_Fall();
        h.guards[1].Grab_Fall();
        StandIn.Run(1.6f);
        Assert.Equal("1/3", h.ui.remainingEnemyText.text);
        // With one of three guards still up, even 7.7 s after the takedowns there is no level
        // complete and no cash saved.
        StandIn.Run(6.1f);
        Assert.False(h.ui.levelCompletedPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));

        sent.Grab_Fall();
        StandIn.Run(1.6f);
        Assert.Equal("0/3", h.ui.remainingEnemyText.text);
        // The reward for the last takedown is 500 cash and 100 XP. It is saved right away, before
        // the complete panel shows.
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(100, PlayerPrefs.GetInt("XP"));
        Assert.Equal("500", h.ui.levelCompleteCashText.text);
        Assert.False(h.ui.mainPanel.activeSelf);
        // The complete panel is still hidden 5.6 s after the last takedown and visible by 7.7 s,
        // so it comes roughly 6 s after the counter reaches zero.
        StandIn.Run(4f);
        Assert.False(h.ui.levelCompletedPanel.activeSelf);
        StandIn.Run(2.1f);
        Assert.True(h.ui.levelCompletedPanel.activeSelf);
    }

    [Fact]
    public void CamHurdleContact_FailsLevel_WithMessageThenPanel()
    {
        StandIn.Reset();
        var h = Started();
        Hurdle(h);
        // The fail message and the hidden HUD come on the same frame as the contact, while the
        // panel follows between 2.9 s and 3.1 s later.
        Assert.Equal("CAM", h.ui.levelFailText.text);
        Assert.False(h.ui.mainPanel.activeSelf);
        StandIn.Run(2.9f);
        Assert.False(h.ui.levelFailedPanel.activeSelf);
        StandIn.Run(0.2f);
        Assert.True(h.ui.levelFailedPanel.activeSelf);
    }

    [Fact]
    public void Damage_EatsArmorFirst_MedikitHeals_ElseHealthAdPanel_AndDeathFails()
    {
        StandIn.Reset();
        var h = Started();
        var gm = h.gameManager;
        var ui = h.ui;
        ui.ActivateArmor();
        Assert.True(ui.armorHealthBar.activeSelf);
        Assert.False(ui.armorBtn.gameObject.activeSelf);

        // The hits enemies deal (Enemy_Behaviour.Fire and attacks call ReceiveDamage).
        gm.ReceiveDamage(30f);
        // Armor takes the whole first hit: 100 armor − 30 = 70, and health stays at 100.
        Assert.Equal("100", ui.healthText.text);
        Assert.Equal("70", ui.armorValueText.text);
        Assert.True(ui.playerDamageImage.color.a > 0.05f);
        // The damage flash is over within about 1 s.
        StandIn.Run(1f);
        Assert.True(ui.playerDamageImage.color.a < 0.01f);
        // Armor has 70 left, so 130 − 70 = 60 goes through to health: 100 − 60 = 40. The armor bar
        // then hides and the low-health button shows.
        gm.ReceiveDamage(130f);
        Assert.Equal("40", ui.healthText.text);
        Assert.False(ui.armorHealthBar.activeSelf);
        Assert.True(ui.lessHealthBtn.gameObject.activeSelf);

        // While a medikit is held, the health button heals to full and uses up the kit instead of
        // opening the ad panel. With none left, the second press opens the panel and pauses the
        // game.
        gm.MediKits = 1;
        ui.ActivateHealthPanel();
        Assert.Equal("100", ui.healthText.text);
        Assert.Equal(0, gm.MediKits);
        Assert.False(ui.healthAdPanel.activeSelf);
        ui.ActivateHealthPanel();
        Assert.True(ui.healthAdPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        ui.DeActivateHealthPanel();
        Assert.Equal(1f, Time.timeScale);

        // 250 is more than the 100 health left, and the shown health stops at 0 rather than going
        // negative.
        gm.ReceiveDamage(250f);
        Assert.Equal("0", ui.healthText.text);
        Assert.True(h.playerCharacter.PlayerDead);
        StandIn.Run(3.1f);
        Assert.True(ui.levelFailedPanel.activeSelf);
    }

    [Fact]
    public void XPLevelHandler_LevelsUpPastRequiredXp_AndShowsFill()
    {
        StandIn.Reset();
        // 150 XP at level 0 is enough to level up. The test's checks show the stored XP goes back
        // to 0 and the fill is empty.
        PlayerPrefs.SetInt("XP", 150);
        var go = new GameObject("XPLevel");
        // The object stays inactive until both UI references are assigned, so the handler's
        // startup code never sees them unset.
        go.SetActive(false);
        var xp = go.AddComponent<XPLevelHandler>();
        xp.levelText = new GameObject("LevelText").AddComponent<Text>();
        xp.xpText = new GameObject("Fill").AddComponent<Image>();
        go.SetActive(true);
        StandIn.Step(0.02f);
        Assert.Equal("LVL 1", xp.levelText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("XP"));
        Assert.Equal(0f, xp.xpText.fillAmount);

        // Level 1 needs more than level 0 did: 50 XP is a part of it, and no level up.
        PlayerPrefs.SetInt("XP", 50);
        xp.SetLevel();
        Assert.Equal("LVL 1", xp.levelText.text);
        Assert.InRange(xp.xpText.fillAmount, 0.01f, 0.49f);
    }

    [Fact]
    public void Keypad_RightCode_GrantsAccess_OpensGate_GivesControlsBack_AndShowsTip()
    {
        StandIn.Reset();
        var h = Started();
        var ui = h.ui;
        // The tip text is switched on first to show that entering the keypad trigger hides it.
        ui.levelTipsText.gameObject.SetActive(true);
        Teleport(h, h.keypad.transform.position);
        Assert.False(ui.levelTipsText.gameObject.activeSelf);
        Assert.False(ui.mainPanel.activeSelf);
        // The code panel is hidden at 1.4 s and shown at 1.6 s, which brackets the 1.5 s wait.
        StandIn.Run(1.4f);
        Assert.False(ui.codePanel.activeSelf);
        StandIn.Run(0.2f);
        var code = h.codePanel;
        Assert.True(ui.codePanel.activeSelf);
        Assert.True(ui.passCodesPanel.activeSelf);
        Assert.Equal("TRY : 3", code.Chance_Txt.text);

        // Typing the GameManager's own passCode is the right code whatever value it has.
        Type(code, h.gameManager.passCode.ToString());
        // A joystick value set before Enter must be zeroed when control comes back, or the player
        // would walk off on their own after the panel closes.
        h.playerControl.moveY = 1f;
        code.Enter_Pressed();
        // The result text comes about 0.5 s after Enter, and the gate, panel and keypad close
        // about 1 s after that.
        StandIn.Run(0.6f);
        Assert.Equal("Access Granted", code.Screen_Txt.text);
        StandIn.Run(1f);
        Assert.False(h.gate.activeSelf);
        Assert.False(ui.codePanel.activeSelf);
        Assert.False(h.keypad.gameObject.activeSelf);
        Assert.True(ui.mainPanel.activeSelf);
        Assert.Equal(0f, h.playerControl.moveY);
        Assert.True(ui.levelTipsText.gameObject.activeSelf);
        Assert.Equal(h.gameManager.level.levelGuide.levelGuide[0].message, ui.levelTipsText.text);
    }

    [Fact]
    public void Keypad_BackAndFifthDigit_WrongCodesCountDown_ThirdFailsLevel()
    {
        StandIn.Reset();
        var h = Started();
        var code = OpenKeypad(h);
        // A fifth digit is ignored, so the screen keeps four zeros, and Back removes the last one.
        Type(code, "00000");
        Assert.Equal("0000", code.Screen_Txt.text);
        code.Back_Pressed();
        Assert.Equal("000", code.Screen_Txt.text);
        Type(code, "0");
        // Each wrong code costs one try, from 3 down to 2 and then 1. The screen clears 1 s after
        // "Access Denied", so the next code starts empty.
        for (int tries = 2; tries >= 1; tries--)
        {
            // A second Enter while the code is checked costs no second try.
            code.Enter_Pressed();
            code.Enter_Pressed();
            StandIn.Run(0.6f);
            Assert.Equal("Access Denied", code.Screen_Txt.text);
            Assert.Equal("TRY : " + tries, code.Chance_Txt.text);
            StandIn.Run(1f);
            Assert.Equal("", code.Screen_Txt.text);
            Type(code, "0000");
        }
        // The third wrong code shows "INTRUDER ALERT" and fails the level, and the gate stays
        // shut.
        code.Enter_Pressed();
        StandIn.Run(0.6f);
        Assert.Equal("INTRUDER ALERT", code.Screen_Txt.text);
        StandIn.Run(1f);
        Assert.Equal("You failed to crack the code", h.ui.levelFailText.text);
        Assert.False(h.ui.codePanel.activeSelf);
        Assert.True(h.gate.activeSelf);
    }

    [Fact]
    public void Keypad_Coins_OpenAt500_FewerShowNotEnough()
    {
        StandIn.Reset();
        var h = Started();
        var code = OpenKeypad(h);
        // 499 is one short of the 500 price, so nothing is paid.
        PlayerPrefs.SetInt("Cash", 499);
        code.EnoughCash();
        Assert.Equal("NOT ENOUGH COINS!", code.Msg.text);
        // 620 − 500 = 120 stays after paying, and the gate opens about 1 s later.
        PlayerPrefs.SetInt("Cash", 620);
        code.EnoughCash();
        Assert.Equal(120, PlayerPrefs.GetInt("Cash"));
        StandIn.Run(1.1f);
        Assert.False(h.gate.activeSelf);
        Assert.True(h.ui.mainPanel.activeSelf);
    }

    [Fact]
    public void Laptop_ReelsStoppedOnTargets_GrantAccess_AMissShowsStart()
    {
        StandIn.Reset();
        var h = Started();
        var door = new GameObject("LaptopDoor");
        // The door carries LockRef so the laptop lock, once hacked, has a door to hide.
        door.AddComponent<LockRef>();
        GameplayScene.MakeLock("Laptop", new Vector3(5, 0, 0)).gameObject.SetActive(true);
        Teleport(h, new Vector3(5, 0, 0));
        StandIn.Run(1.6f);
        Assert.True(h.ui.laptopHack.activeSelf);

        var hack = h.laptop;
        var reels = new[] { hack.T1, hack.T2, hack.T3, hack.T4, hack.T5 };
        var targets = new[] { hack.T1_C, hack.T2_C, hack.T3_C, hack.T4_C, hack.T5_C };
        var labels = new[] { hack.Btn1_T, hack.Btn2_T, hack.Btn3_T, hack.Btn4_T, hack.Btn5_T };
        var clicks = new Action[] { hack.Btn1_Click, hack.Btn2_Click, hack.Btn3_Click, hack.Btn4_Click, hack.Btn5_Click };
        // Steps one frame at a time until slot 2 of reel i matches or stops matching the target.
        // The 300-step cap is 6 s, which keeps the loop finite if the reel never gets there.
        void WaitFor(int i, bool onTarget)
        {
            for (int n = 0; n < 300 && (reels[i][2].text == targets[i].text) != onTarget; n++) StandIn.Step(0.02f);
        }
        // A reel stopped and started again within a tick moves one place a tick, one tick at a time.
        for (int i = 0; i < 5; i++)
        {
            WaitFor(i, false);
            // Stopping a reel off its target only switches the button to START, and a second press
            // starts the reel again.
            clicks[i]();
            Assert.Equal("START", labels[i].text);
            clicks[i]();
            Assert.Equal("STOP", labels[i].text);
            float last = 0f;
            int ticks = 0;
            for (int n = 0; n < 90; n++)
            {
                // Slot 2 is the one compared with the target and slot 3 holds the value that comes
                // in next, so every change must move slot 3's old value into slot 2.
                string shown = reels[i][2].text, next = reels[i][3].text;
                StandIn.Step(0.02f);
                if (reels[i][2].text == shown) continue;
                Assert.Equal(next, reels[i][2].text);
                // The first change has no earlier time to compare, so only later changes must be
                // more than 0.28 s apart. Over these 90 steps (1.8 s) at least three changes must
                // come.
                Assert.True(ticks++ == 0 || Time.time - last > 0.28f);
                last = Time.time;
            }
            Assert.True(ticks >= 3);
        }

        // Stopping each reel while it sits on its target marks it HACKED. Once all five are done
        // the laptop panel closes and the LockRef door hides.
        for (int i = 0; i < 5; i++)
        {
            WaitFor(i, true);
            clicks[i]();
            Assert.Equal("HACKED", labels[i].text);
        }
        Assert.False(h.ui.laptopHack.activeSelf);
        Assert.False(door.activeSelf);
        Assert.True(h.ui.mainPanel.activeSelf);
    }

    [Fact]
    public void DoorOpen_PlayerOpensDoorWithKeys_StateExitOpensLock_ThenLockPickUpShowsPanel()
    {
        StandIn.Reset();
        var h = Started();
        var pc = h.playerCharacter;
        // Door_NavMeshObstacle turns carving on for the gate's obstacle, so agents path around the
        // closed gate.
        h.gate.GetComponent<DoorController>().Door_NavMeshObstacle();
        Assert.True(h.gate.GetComponentInChildren<NavMeshObstacle>().carving);
        GameplayScene.MakeLock("DoorOpen", new Vector3(-5, 0, 0)).gameObject.SetActive(true);
        GameplayScene.MakeLock("LockPickUp", new Vector3(5, 0, 0)).gameObject.SetActive(true);

        Teleport(h, new Vector3(-5, 0, 0));
        StandIn.Run(1.6f);
        Assert.True(pc.IsPlayerOpeningDoor);
        Assert.True(pc.prisonKeys.activeSelf);
        Assert.False(h.ui.mainPanel.activeSelf);
        // Calls the animation state's exit handler directly with default state info and layer 0,
        // standing in for the end of the opening animation. That is what hides the gate and gives
        // the HUD back.
        ScriptableObject.CreateInstance<CallDoorOpenEvent>().OnStateExit(h.player.GetComponent<Animator>(), default, 0);
        Assert.False(h.gate.activeSelf);
        Assert.False(pc.IsPlayerOpeningDoor);
        Assert.False(pc.prisonKeys.activeSelf);
        Assert.True(h.ui.mainPanel.activeSelf);

        Teleport(h, new Vector3(5, 0, 0));
        StandIn.Run(1.6f);
        Assert.True(h.ui.lockPickupPanel.activeSelf);
    }

    [Fact]
    public void AccessCard_TouchedByWalkingPlayer_ShowsPassCode_AndLeavesMinimap()
    {
        StandIn.Reset();
        var h = Started();
        var item = h.card.GetComponent<bl_MiniMapItem>();
        // Pushing forward for 1.5 s walks the player into the access card, with no teleport.
        h.playerControl.moveY = 1f;
        StandIn.Run(1.5f);
        string code = h.gameManager.passCode.ToString();
        Assert.Equal(4, code.Length);
        Assert.False(h.card.gameObject.activeSelf);
        // Each of the four digits goes into its own text, in order, so joining them gives the pass
        // code back.
        Assert.Equal(code, string.Concat(h.ui.passCodesText.Select(t => t.text)));
        Assert.True(h.ui.codesFoundMsg.gameObject.activeSelf);
        Assert.Contains(code, h.ui.codesFoundMsg.text);
        Assert.True(item.icon == null);
    }

    [Fact]
    public void MainTutorial_FirstEnemyStopsPlayer_KillLetsItMove_CoverTutorialOnce()
    {
        StandIn.Reset();
        var h = Started();
        MainTutorial Tutorial()
        {
            var go = new GameObject("MainTutorial");
            go.SetActive(false);
            var t = go.AddComponent<MainTutorial>();
            t.Panels = Enumerable.Range(0, 3).Select(i => { var p = new GameObject("Panel " + i); p.SetActive(false); return p; }).ToArray();
            t.Gameplay = new GameObject("Gameplay");
            t.Gameplay.SetActive(false);
            t.Player = h.player;
            go.SetActive(true);
            StandIn.Step(0.02f);
            return t;
        }
        var tut = Tutorial();
        Assert.True(tut.Panels[0].activeSelf);
        Assert.False(tut.Gameplay.activeSelf);
        tut.Start_Game();

        // Renaming a guard to "Enemy 1(Clone)" and placing it 6 units from the player is what sets
        // off the enemy step of the tutorial.
        h.guards[1].name = "Enemy 1(Clone)";
        h.guards[1].transform.position = new Vector3(6, 0, 0);
        StandIn.Step(0.02f);
        Assert.True(tut.Panels[1].activeSelf);
        Assert.False(tut.Gameplay.activeSelf);
        h.playerControl.moveY = 1f;
        // While that panel is up, the player stays at z = 0 even with the stick held forward, and
        // it moves again only after Enemy_Tutorial_Kill.
        StandIn.Run(0.5f);
        Assert.Equal(0f, h.player.transform.position.z);
        tut.Enemy_Tutorial_Kill();
        StandIn.Run(0.5f);
        Assert.True(tut.Gameplay.activeSelf);
        Assert.True(h.player.transform.position.z > 0.5f);

        // With the tutorial marked as shown, a fresh tutorial goes straight to gameplay.
        PlayerPrefs.SetInt("Tutorial_Shown", 1);
        Assert.True(Tutorial().Gameplay.activeSelf);

        // Meeting the first enemy is what lets the next cover press show the cover tutorial.
        var coverTip = h.ui.explanatoryTutorials.GetComponent<StartingTutorial>().coverControlsTutorial;
        h.ui.TakeCoverBtn();
        Assert.True(h.ui.explanatoryTutorials.activeSelf && coverTip.activeSelf);
        coverTip.SetActive(false);
        h.ui.TakeCoverBtn();
        Assert.False(coverTip.activeSelf);
    }

    [Fact]
    public void LevelEndsOnce_FailAfterCompleteIsIgnored_AndClockStops()
    {
        StandIn.Reset();
        var h = Started();
        // All guards go down first, so the hurdle and the lethal hit below land after the level is
        // already complete.
        foreach (var g in h.guards) g.Grab_Fall();
        StandIn.Run(1.6f);
        string time = h.ui.timeElapsedText.text;
        Hurdle(h);
        h.gameManager.ReceiveDamage(500f);
        StandIn.Run(6.1f);
        // Neither fail path writes its message or shows its panel, and the clock text stays frozen
        // at the time of completion.
        Assert.Equal("", h.ui.levelFailText.text);
        Assert.False(h.ui.levelFailedPanel.activeSelf);
        Assert.True(h.ui.levelCompletedPanel.activeSelf);
        Assert.Equal(time, h.ui.timeElapsedText.text);
    }

    [Fact]
    public void DetectionBar_FillsWhileWatched_DrainsNearby_AlertsOnlyWhenFull()
    {
        StandIn.Reset();
        var h = Started();
        var bar = h.ui.playerDetectedImage;
        var walker = GameplayScene.MakeGuard("Walker", new Vector3(0, 0, 20));
        walker.isPointToPointMovement = true;
        walker.destinationPoint = new GameObject("WalkerGoal").transform;
        walker.destinationPoint.position = new Vector3(0, 0, 60);
        walker.gameObject.SetActive(true);

        // The walker starts 20 units ahead and heads for z = 60. About 2 s of being seen fills the
        // bar to between 0.15 and 0.25.
        StandIn.Run(2f);
        float filled = bar.fillAmount;
        Assert.InRange(filled, 0.15f, 0.25f);
        // Standing 5 units behind the walker drains the bar instead of filling it.
        Teleport(h, walker.transform.position - new Vector3(0, 0, 5));
        StandIn.Run(0.5f);
        Assert.True(bar.fillAmount < filled);

        // The walker still patrols at 7 s and is on alert by 9 s, when the bar is full at 1.
        // Alerting is what ends its point-to-point walk.
        Teleport(h, Vector3.zero);
        StandIn.Run(7f);
        Assert.True(walker.isPointToPointMovement);
        StandIn.Run(2f);
        Assert.Equal(1f, bar.fillAmount);
        Assert.False(walker.isPointToPointMovement);
        Assert.True(walker.Alert_Chk);
    }

    [Fact]
    public void Lock_BeforeStartGame_DoesNothing_NextEntryAfterStartOpens()
    {
        StandIn.Reset();
        // Start is not pressed, so entering the keypad only keeps its Star marker; it does not
        // open the panel.
        var h = GameplayScene.Load();
        Teleport(h, h.keypad.transform.position);
        StandIn.Run(1.6f);
        Assert.False(h.ui.codePanel.activeSelf);
        Assert.True(h.keypad.Star.activeSelf);

        h.ui.StartGameButton();
        // Stepping out of the trigger first is needed because only a new entry after the start
        // opens the keypad.
        Teleport(h, Vector3.zero);
        OpenKeypad(h);
        Assert.True(h.ui.codePanel.activeSelf);
    }

    [Fact]
    public void PatrolPoints_HandedOutOnce_NeverTheAskersOwn_FreedPointsReturn()
    {
        StandIn.Reset();
        var gm = GameplayScene.Load().gameManager;
        var asker = new GameObject("Asker").transform;
        asker.position = gm.patrolPoints[0].position;
        // The asker stands on patrol point 0, and it asks three times without freeing anything.
        var got = Enumerable.Range(0, 3).Select(_ => gm.AssignPoint(asker)).ToList();
        // Transform is enumerable (its children), so compare references.
        Assert.DoesNotContain(got, p => ReferenceEquals(p, gm.patrolPoints[0]));
        Assert.False(ReferenceEquals(got[0], got[1]));
        // The third request gets null, so this scene hands out only two points besides the asker's
        // own.
        Assert.Null(got[2]);
        gm.FreeAssignPoint(got[0]);
        // A freed point goes back into the pool and is the next one handed out.
        Assert.Same(got[0], gm.AssignPoint(asker));
    }
}
