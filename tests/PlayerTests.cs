/*
 * Checks the player's controls and the scripted sequences around them by building objects in code
 * and stepping simulated time. Helpers build plain objects (O, Animated), read a transform,
 * position or Animator from either a GameObject or a Component (T, At, Anim), and count bullets
 * frame by frame (Fly). Movement, combat, stealth and camera tests use the loaded Gameplay scene
 * and assert on distances, animator triggers and UI state. The intro test instead assembles each
 * cutscene component on its own, calls its event methods directly and checks which objects are
 * switched on or off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Moving, combat, stealth, intro and cutscenes, camera.</summary>
[Collection("Engine")]
public class PlayerTests
{
    /// <summary>
    /// Objects start inactive by default, so a caller can set fields before OnEnable or Start runs.
    /// SetParent with false keeps the local transform, and activation happens after parenting, so
    /// the parent's state counts.
    /// </summary>
    static GameObject O(string name, bool active = false, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Animated(GameObject go) { go.AddComponent<Animator>(); return go; }
    /// <summary>
    /// Accepts either a GameObject or any Component, so helpers and assertions can mix the two.
    /// </summary>
    static Transform T(Object o) => o is GameObject g ? g.transform : ((Component)o).transform;
    static Animator Anim(Object o) => T(o).GetComponent<Animator>();
    static Vector3 At(Object o) => T(o).position;
    static float Dist(Object a, Vector3 b) => Vector3.Distance(At(a), b);

    /// <summary>
    /// Steps in 0.02 s frames and collects every Bullet_Move alive on each frame. That way bullets
    /// that are already destroyed still count. For example, 0.4 s is Round(0.4 / 0.02) = 20 frames.
    /// </summary>
    static void Fly(HashSet<Bullet_Move> seen, float seconds)
    {
        for (int i = 0; i < (int)System.Math.Round(seconds / 0.02f); i++)
        {
            StandIn.Step(0.02f);
            seen.UnionWith(Object.FindObjectsOfType<Bullet_Move>());
        }
    }

    [Fact]
    public void Joystick_MovesAlongForward_RunsFaster_StaysWhenBlocked()
    {
        StandIn.Reset();
        var h = GameplayScene.Load();
        // A 90° yaw makes the player's forward point along +x, so progress can be read off x
        // alone.
        h.player.transform.rotation = Quaternion.Euler(0, 90, 0);
        h.playerControl.moveY = 1;
        StandIn.Run(1f);
        // One second of walking covers 2 units.
        Assert.True(Dist(h.player, Vector3.right * 2) < 0.05f);
        h.ui.RunBtnClick(true);
        StandIn.Run(1f);
        // One second of running takes x from 2 to about 7, so 5 units.
        Assert.InRange(At(h.player).x, 6.9f, 7.1f);
        // With Move_Check off, the stick is ignored and the position stays where it was.
        h.playerControl.Move_Check = false;
        StandIn.Run(1f);
        Assert.InRange(At(h.player).x, 6.9f, 7.1f);
    }

    [Fact]
    public void Combat_FireUntilReleased_Magazine_WeaponIcons_Zoom_Punch_Grenade()
    {
        StandIn.Reset();
        var h = GameplayScene.Load();
        var (ui, gm, guard) = (h.ui, h.gameManager, h.guards[1]);
        guard.transform.position = new Vector3(0, 0, 4);
        ui.ActivateShootingControlBtn();
        Assert.True(ui.shootingControls.activeSelf && ui.iconImage.sprite.name == "Pistol");
        Assert.True(new Component[] { ui.punchBtn, ui.weaponChangeBtn, ui.throwRockBtn, ui.takeDownBtn }.All(b => !b.gameObject.activeSelf));

        ui.FireBtnClick(true);
        StandIn.Step(0.02f);
        var first = Object.FindObjectsOfType<Bullet_Move>().Single();
        // The first bullet appears one frame after the fire button goes down, at the first muzzle.
        Assert.True(first.name == "Bullet(Clone)" && Dist(first, gm.muzzles[0].position) < 0.01f);
        var seen = new HashSet<Bullet_Move> { first };
        Fly(seen, 0.4f);
        // Three bullets in the first 0.42 s, and the guard 4 units ahead is already hurt.
        Assert.True(seen.Count == 3 && guard.EnemyHealth < 100f);
        ui.FireBtnClick(false);
        Fly(seen, 0.5f);
        Assert.Equal(3, seen.Count);
        ui.FireBtnClick(true);
        Fly(seen, 5f);
        // Held for 5 s, firing stops at 30 bullets in total, and only a reload lets more come out.
        Assert.Equal(30, seen.Count);
        ui.ReloadWeaponClick();
        Fly(seen, 0.3f);
        Assert.True(seen.Count > 30 && Anim(h.player).firedTriggers.Contains("Reload"));
        ui.FireBtnClick(false);

        ui.OnNextWeaponButtonClick(true);
        Assert.True(ui.iconImage.sprite.name == "Rifle" && gm.weapons[1].activeSelf);
        // A rifle bullet lives 0.3 s, where a pistol bullet lives 0.25 s (fired away from the gate).
        StandIn.Run(0.5f);
        h.player.transform.rotation = Quaternion.Euler(0, 90, 0);
        ui.FireBtnClick(true);
        StandIn.Step(0.02f);
        ui.FireBtnClick(false);
        var rifleBullet = Object.FindObjectsOfType<Bullet_Move>().Single();
        StandIn.Run(0.28f);
        Assert.True(rifleBullet != null);
        StandIn.Run(0.04f);
        Assert.True(rifleBullet == null);
        h.player.transform.rotation = Quaternion.identity;
        // Two steps back from the rifle land on the SMG.
        ui.OnPrevWeaponButtonClick(true);
        ui.OnPrevWeaponButtonClick(true);
        Assert.Equal("SMG", ui.iconImage.sprite.name);

        // Zoom switches the field of view between 30 and 60.
        ui.ZoomBtnClick();
        Assert.Equal(30f, gm.playerCamera.fieldOfView);
        ui.ZoomBtnClick();
        Assert.Equal(60f, gm.playerCamera.fieldOfView);

        // Stealth level: no alert when near.
        guard = h.guards[0];
        guard.stealthScenario = true;
        guard.transform.position = new Vector3(0, 0, 0.9f);
        // The guard is 0.9 units away, so the punch connects: 100 − 20 = 80 within 0.1 s. The hand
        // colliders are all off again once the button is released.
        ui.PunchBtn(true);
        StandIn.Run(0.1f);
        Assert.Equal(80f, guard.EnemyHealth);
        ui.PunchBtn(false);
        Assert.True(gm.playerHands.All(hand => !hand.enabled));

        // A grenade thrown with the guard 0.9 units away leaves it alive, while the next one with
        // the guard at 7 units kills it.
        ui.OnGrenadeButtonClick(true);
        Assert.False(guard.Death_Chk);
        guard.transform.position = new Vector3(0, 0, 7);
        ui.OnGrenadeButtonClick(true);
        Assert.True(guard.Death_Chk);
    }

    [Fact]
    public void Stealth_CoverSneak_CallRock_StealKeys_Takedowns()
    {
        StandIn.Reset();
        var h = GameplayScene.Load();
        var (ui, follow) = (h.ui, h.gameManager.cameraFollow);
        var (look, cover) = (follow.GetComponent<MouseLooking_TC>(), h.player.GetComponent<Player_BehaviourController>());
        ui.StartGameButton();
        ui.TakeCoverBtn();
        // Taking cover switches the joystick and mouse look off, shows the cover controls and
        // moves the camera to its second position.
        Assert.True(cover.In_Cover && ui.coverControls.activeSelf && !ui.joyStick.activeSelf && !look.enabled && follow.Follower == follow.CamPos[1]);
        ui.SneakLeftBtn(true);
        // Sneaking left for 1 s covers 2 units, and releasing the button plays Idle.
        StandIn.Run(1f);
        ui.SneakLeftBtn(false);
        StandIn.Run(0.5f);
        Assert.True(Dist(h.player, Vector3.left * 2) < 0.05f && !cover.Btn_PressedChk && Anim(cover).firedTriggers.Contains("Idle"));
        h.gameManager.TakeCover(false);
        StandIn.Step(0.02f);
        Assert.True(follow.Follower == follow.CamPos[0] && !ui.coverControls.activeSelf && ui.joyStick.activeSelf);
        // After leaving cover, mouse look is still off at 0.82 s and back on by 1.12 s.
        StandIn.Run(0.8f);
        Assert.False(look.enabled);
        StandIn.Run(0.3f);
        Assert.True(look.enabled);

        // Earshot is 10.
        h.player.transform.position = Vector3.zero;
        Enemy_Behaviour guard = h.guards[1], other = h.guards[0];
        // The guard at 6 units hears the call, while the other guard is √(3² + 12²) ≈ 12.4 units
        // away, past earshot.
        guard.transform.position = new Vector3(0, 0, -6);
        guard.transform.rotation = Quaternion.Euler(0, 180, 0);
        other.transform.position = new Vector3(3, 0, 12);
        ui.CallBtn();
        Assert.True(Anim(guard).firedTriggers.Contains("Heard") && !Anim(other).firedTriggers.Contains("Heard"));
        StandIn.Run(3f);
        Assert.True(At(guard).magnitude < 5f);
        other.transform.position = new Vector3(3, 0, 12);
        // The rock lands 6 units ahead at (0, 0, 6). That is √(3² + 6²) ≈ 6.7 from the other
        // guard, so this time it hears. Moving the player away lets the guard go to the rock,
        // ending within 1.05 units of it.
        ui.ThrowRockBtnClick();
        var rock = GameObject.Find("Rock(Clone)");
        Assert.True(Dist(rock, new Vector3(0, 0, 6)) < 0.01f && Anim(other).firedTriggers.Contains("Heard"));
        h.player.transform.position = new Vector3(-20, 0, 0);
        StandIn.Run(8f);
        Assert.True(Dist(other, At(rock)) <= 1.05f);

        guard.hasPrisonKeys = true;
        guard.transform.position = new Vector3(-20, 0, 3);
        // At 3 units neither the key steal nor the takedown does anything; at 1.8 units both work.
        ui.StealKeysClick(true);
        ui.TakeDownBtnClick();
        Assert.True(guard.hasPrisonKeys && !guard.enemyGrabbedFromBehind);
        guard.transform.position = new Vector3(-20, 0, 1.8f);
        guard.prisonKeys.SetActive(true);
        ui.StealKeysClick(true);
        Assert.False(guard.hasPrisonKeys || guard.prisonKeys.activeSelf);
        ui.TakeDownBtnClick();
        // A takedown parents the guard to the player and fires TakeDownFromBehind; the guard is
        // not alerted 1 s later.
        Assert.True(guard.transform.parent == h.player.transform && Anim(guard).firedTriggers.Contains("TakeDownFromBehind"));
        StandIn.Run(1f);
        Assert.False(guard.Alert_Chk);
        guard.Grab_Fall();
        StandIn.Run(1.6f);
        Assert.True(guard.Death_Chk && !cover.Btn_PressedChk);
        // The other guard is placed 1.8 units from the player for the stealth kill. Both guards
        // are down after it, so the counter reads "0/2".
        other.transform.position = new Vector3(-18.2f, 0, 0);
        ui.StealthAssassinationBtn();
        StandIn.Run(1.6f);
        Assert.True(Anim(other).firedTriggers.Contains("StealthAttack") && other.Death_Chk && !other.Alert_Chk);
        Assert.Equal("0/2", ui.remainingEnemyText.text);
    }

    [Fact]
    public void Intro_PlaysOnce_LevelIntroPicked_CutsceneEvents()
    {
        StandIn.Reset();
        // Music and mission-selection objects exist first, and one frame runs, so the intro code
        // finds them when it starts.
        var music = O("Sound", true).AddComponent<AudioSource>();
        music.gameObject.AddComponent<SoundController>();
        O("MissionSelectionUI", true).AddComponent<MissionSelectionUI>();
        StandIn.Step(0.02f);
        First_Anim Intro()
        {
            var f = O("FirstAnimation").AddComponent<First_Anim>();
            (f.FirstAnim, f.Level_AController) = (O("Intro"), O("LevelAnim"));
            f.gameObject.SetActive(true);
            return f;
        }
        // The first intro shows its animation and keeps the music stopped. After Start_GamePlay, a
        // second intro goes straight to the level animation and hides itself.
        var first = Intro();
        Assert.True(first.FirstAnim.activeSelf && !first.Level_AController.activeSelf && !music.isPlaying);
        first.Start_GamePlay();
        var again = Intro();
        Assert.True(first.Level_AController.activeSelf && !first.gameObject.activeSelf && again.Level_AController.activeSelf && !again.gameObject.activeSelf);

        // Builds a fresh Level_AnimController for the stored level and chosen mission and returns
        // the name of the one object it switches on. The list below shows a level's special first
        // animation only on its first pick. Level 3 gives Gameplay from its second pick, as do
        // level 4 and mission 2.
        string Pick(int level, int mission)
        {
            PlayerPrefs.SetInt("Level", level);
            MissionSelectionUI.instance.Mission_No = mission;
            var c = O("LevelAnim").AddComponent<Level_AnimController>();
            var o = new[] { "L1", "L2", "Gameplay", "L3 first", "L2 first" }.Select(n => O(n)).ToArray();
            c.LevelAnimations = new[] { o[0], o[1], null };
            c.Gameplay = o[2]; c.Third_Lvl_StartAnim = o[3]; c.Second_Level_Anim = o[4];
            c.gameObject.SetActive(true);
            StandIn.Step(0.02f);
            return o.Single(x => x.activeSelf).name;
        }
        Assert.Equal(new[] { "L1", "L2 first", "L2", "L3 first", "Gameplay", "Gameplay", "Gameplay" },
            new[] { Pick(1, 1), Pick(2, 1), Pick(2, 1), Pick(3, 1), Pick(3, 1), Pick(4, 1), Pick(1, 2) });

        var fader = Animated(O("Fader", true));
        fader.AddComponent<gameplay_Fade>();
        var c1 = O("Cam1", true).AddComponent<First_Anim_Cam>();
        c1.gameObject.AddComponent<AudioSource>();
        c1.Fader = fader; c1.Parent = c1.gameObject; c1.Next = O("Cam2"); c1.Player = O("Player"); c1.Gun = O("Gun");
        var back = Animated(c1.Enemy = O("Enemy", true)).AddComponent<MoveBack>();
        back.Speed = 1f; back.enabled = false;
        var c4 = O("Cam4", true).AddComponent<Forth_AnimController>();
        c4.Fader = fader; c4.Parent = c4.gameObject; c4.Next = O("Cam5");
        var c5 = O("Cam5", true).AddComponent<fifth_camAnim>();
        c5.Fader = fader; c5.Parent = c5.gameObject; c5.Tip = O("Tip");
        var cam1 = O("CamA", true).AddComponent<CAm1AnimScript>();
        cam1.Enemy = new[] { O("E1"), O("E2") }; cam1.prisoner = new[] { O("P1") };
        var ep = O("EP", true).AddComponent<EP_Activator>();
        ep.E = O("E"); ep.P = O("P");
        var ac = O("Animations").AddComponent<Animation_Controller1>();
        ac.Anim1 = O("Anim1");
        ac.gameObject.SetActive(true);
        var slide = O("Cam4", true).AddComponent<Cam4_Controller>();
        slide.Player = Animated(O("Player", true));
        var grand = O("Stage", true);
        var fade = Animated(O("Fade", false, O("Canvas", true, grand.transform).transform));
        var fc = fade.AddComponent<fadeControl>();
        fade.AddComponent<Fade_InController>();
        var image = fade.AddComponent<Image>();
        fade.SetActive(true);
        // The methods the cutscene animations would call as events are called directly here, and
        // so are the coroutines started by name.
        c1.StartPLayer(0); c1.Enemy_Back(0); cam1.ActiveEnemy1(1); cam1.ActivePrisoner(); slide.SlideDown();
        ep.StartCoroutine("Active_All"); fc.StartCoroutine("Fade_Out");
        StandIn.Run(1f);
        slide.StopSlideDown();
        StandIn.Run(1.1f);
        Assert.True(c1.Player.activeSelf && c1.Gun.activeSelf && Anim(c1.Enemy).firedTriggers.Contains("Back") && ep.E.activeSelf && ep.P.activeSelf);
        Assert.True(!cam1.Enemy[0].activeSelf && cam1.Enemy[1].activeSelf && cam1.prisoner[0].activeSelf && ac.Anim1.activeSelf && PlayerPrefs.GetString("Animation") == "Played");
        // MoveBack at speed 1 for about 2.1 s takes the enemy to z ≈ −2.1.
        Assert.InRange(At(c1.Enemy).z, -2.15f, -2.05f);
        Assert.InRange(At(slide.Player).y, -1.55f, -1.45f);
        Assert.True(image.color.a == 1f && Anim(fc).firedTriggers.SequenceEqual(new[] { "FadeIn", "FadeOut" }));
        // Each Fade call fires one trigger on the shared fader, so three calls leave three
        // triggers. Each Next_ or Open_Tip switches on the next object and hides its own.
        c1.Fade(0); c1.Next_(); c4.Fade(0); c4.Next_(); c5.Fade(0); c5.Open_Tip(); fc.Kill_Parent(); slide.Jump();
        Assert.True(c1.Next.activeSelf && !c1.gameObject.activeSelf && c4.Next.activeSelf && !c4.gameObject.activeSelf && c5.Tip.activeSelf && !c5.gameObject.activeSelf);
        Assert.True(Anim(fader).firedTriggers.Count == 3 && !grand.activeSelf && Anim(slide.Player).firedTriggers.Contains("Jump"));

        var enemy = Animated(O("Enemy", true, O("Bench", true).transform));
        var test = O("Attacker", true).AddComponent<Animation_Test>();
        (test.Enemy = enemy).transform.position = new Vector3(2, 0, 3);
        enemy.transform.rotation = Quaternion.Euler(10, 170, 0);
        test.ReachEnemy();
        enemy.AddComponent<First_Enemy_Anim>().Call_GetAngryAnim();
        Assert.True(test.transform.parent == enemy.transform.parent && Dist(test, At(enemy)) < 0.01f && Anim(enemy).firedTriggers.Contains("Angry"));
        // The attack's end keeps the heading (here nearly backwards) and stands the attacker upright.
        test.StopStealth_Attack();
        Assert.True(test.transform.parent == null && Mathf.Abs(test.transform.eulerAngles.y - 170f) < 0.1f && Mathf.Abs(test.transform.eulerAngles.x) < 0.1f);

        var shooter = Animated(O("Shooter")).AddComponent<Enemy_Behaviour>();
        (shooter.m4GunEquipped, shooter.m4GunHold) = (O("M4 back", true), O("M4 hands"));
        // The state-exit handler moves the rifle from the back to the hands.
        ScriptableObject.CreateInstance<ChangeRiflePosition>().OnStateExit(Anim(shooter), default, 0);
        Assert.True(!shooter.m4GunEquipped.activeSelf && shooter.m4GunHold.activeSelf);

        // Level 3's intro: slowed, the player walks in, then the fade hands over to Gameplay.
        var parent = O("Level3Intro", true);
        var a = Animated(O("Animator", false, parent.transform)).AddComponent<Level3Animator>();
        (a.Player, a.Enemy, a.Fader) = (Animated(O("Player", true)), enemy, fader);
        a.Gameplay = O("Gameplay");
        a.gameObject.SetActive(true);
        StandIn.Run(1f);
        // The player's z is read after 1 s with the time scale at 0.75 and the animator at half
        // speed.
        Assert.True(Time.timeScale == 0.75f && Anim(a.Player).speed == 0.5f && At(a.Player).z > 0.37f && At(a.Player).z < 0.38f);
        a.Call_Fader(); a.Call_Gameplay();
        // The fourth trigger on the shared fader comes from Call_Fader. Call_Gameplay brings time
        // scale 1 back, shows Gameplay and hides the intro's parent.
        Assert.True(Anim(fader).firedTriggers.Count == 4 && Time.timeScale == 1f && a.Gameplay.activeSelf && !parent.activeSelf);
    }

    [Fact]
    public void Camera_FollowsAndAims_PullsBackAfterContact()
    {
        StandIn.Reset();
        var h = GameplayScene.Load();
        var follow = h.gameManager.cameraFollow;
        h.player.transform.position = Vector3.right * 5;
        // Three seconds is enough for the camera to settle on CamPos[0].
        StandIn.Run(3f);
        Assert.True(Dist(follow, At(follow.CamPos[0])) < 0.01f);
        h.ui.ActivateShootingControlBtn();
        // With a weapon drawn, the camera goes to AimFollower instead.
        StandIn.Run(3f);
        Assert.True(follow.GetComponent<MouseLooking_TC>().Weapon_Weilded && Dist(follow, At(follow.AimFollower)) < 0.01f);

        // Cover taken and left while aiming: once the shooting controls go, the camera is back
        // behind the player with mouse look on.
        h.ui.TakeCoverBtn();
        h.gameManager.TakeCover(false);
        StandIn.Run(0.5f);
        h.ui.ChangeBtnState("ShootingControls", false);
        StandIn.Run(3f);
        Assert.True(follow.Follower == follow.CamPos[0] && follow.GetComponent<MouseLooking_TC>().enabled);
        Assert.True(Dist(follow, At(follow.CamPos[0])) < 0.01f);

        // Against a wall the box nears Close_Pos; after the contact both pull back to Far.
        var dis = O("Cam", true).AddComponent<Cam_Dis>();
        var chk = dis.gameObject.AddComponent<Cam_Collison_Checker>();
        dis.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        (dis.Close_Pos = O("Close", true).transform).position = new Vector3(0, 20, 1);
        dis.far_Pos = (chk.Far_Pos = O("Far", true)).transform;
        dis.transform.position = dis.far_Pos.position = new Vector3(0, 20, -3);
        chk.Cam = O("Camera", true);
        var wall = O("Wall", true).transform;
        wall.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 10;
        wall.position = new Vector3(0, 20, 0);
        StandIn.Run(4f);
        Assert.True(Dist(dis, dis.Close_Pos.position) < 0.15f && !chk.Move_Chk);
        // Moving the wall away ends the contact: on the next frame both components set their
        // move-back flag. About 4 s later both are back at Far with the flags cleared.
        wall.position = Vector3.up * 50;
        StandIn.Step(0.02f);
        Assert.True(dis.moveBackCheck && chk.Move_Chk);
        StandIn.Run(4f);
        Assert.True(Dist(dis, dis.far_Pos.position) < 0.05f && Dist(chk.Cam, dis.far_Pos.position) < 0.15f && !dis.moveBackCheck && !chk.Move_Chk);
    }
}
