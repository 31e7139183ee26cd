/*
 * Builds the Gameplay scene, adds guards, shooters, dogs or a security camera, and advances
 * simulated time to check their sight, movement, attacks, damage and death against the player, the
 * detection bar and the game manager's health. Started seeds Random so that the draws an enemy's
 * Start makes match chosen values before the object is activated, which makes its type or decider
 * repeatable. Guard and Shooter wrap GameplayScene.MakeGuard with that seeding. Child adds named
 * objects, optionally with a box collider, named like the player's hand or a bar so a hit counts
 * as that weapon. Run times are picked just before and after the delays the enemies keep, so
 * paired asserts bracket each delay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using State = EnemyCommonBehaviour.State;

/// <summary>Guards, pro and laser shooters, the dog and security cameras.</summary>
[Collection("Engine")]
public class EnemyTests
{
    /// <summary>
    /// One step lets the scene's objects run Start before a test adds enemies.
    /// </summary>
    static GameplayHandles Scene()
    {
        var h = GameplayScene.Build();
        StandIn.Step(0.02f);
        return h;
    }

    // Starts an inactive enemy with Random seeded so that Start's first rolls give these values.
    static T Started<T>(T e, params int[] rolls) where T : Component
    {
        int seed = 0;
        // Tries seeds 1, 2, 3… until the draws, in order, equal rolls. One roll is drawn from 0–3
        // (a guard type); two rolls are each drawn from 0–1 (a shooter's decider, then a 0).
        // Random.Range's upper int bound is exclusive.
        do Random.InitState(++seed); while (rolls.Any(r => Random.Range(0, rolls.Length == 1 ? 4 : 2) != r));
        // Re-seeding makes Start replay the same draws. This holds only if those are Start's first
        // Random calls and the enemy stays inactive until here.
        Random.InitState(seed);
        e.gameObject.SetActive(true);
        StandIn.Step(0.02f);
        return e;
    }

    static Enemy_Behaviour Guard(State type, Vector3 pos, float yaw, params GameObject[] dest)
    {
        var e = GameplayScene.MakeGuard("Guard", pos, dest);
        // Yaw is in degrees about y: 0 faces +z and 180 faces −z, so a guard at z = 6 with yaw 180
        // looks back toward z = 0.
        e.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return Started(e, (int)type);
    }

    static GameObject Child(string name, Component parent, Vector3 at, float box = 0f)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // The position is set after parenting, so at is in world space. A box above zero adds a
        // cube collider with that edge length.
        go.transform.position = at;
        if (box > 0f) go.AddComponent<BoxCollider>().size = Vector3.one * box;
        return go;
    }

    static Animator Anim(Component c) => c.GetComponent<Animator>();
    /// <summary>
    /// The guard's collider centre in world space, where hitters and bullets are placed to overlap
    /// its body.
    /// </summary>
    static Vector3 Body(Component c) => c.transform.TransformPoint(c.GetComponent<BoxCollider>().center);
    static float Dist(Component a, Component b) => Vector3.Distance(a.transform.position, b.transform.position);

    [Fact]
    public void Guard_PatrolsItsPoints_ThenWalksToACall()
    {
        StandIn.Reset();
        var h = Scene();
        GameObject a = new GameObject("A"), b = new GameObject("B"), wall = new GameObject("Wall");
        a.transform.position = new Vector3(20, 0, 5);
        b.transform.position = new Vector3(20, 0, -5);
        wall.transform.position = new Vector3(24, 0, 2);
        var g = Guard(State.Unarmed, new Vector3(20, 0, 0), 0, a, b);
        // A second guard, called while it waits at its point, keeps to the noise when the wait ends.
        GameObject a2 = new GameObject("A2"), b2 = new GameObject("B2"), wall2 = new GameObject("Wall2");
        a2.transform.position = new Vector3(30, 0, 5);
        b2.transform.position = new Vector3(30, 0, -5);
        wall2.transform.position = new Vector3(33, 0, 5);
        var g2 = Guard(State.Unarmed, new Vector3(30, 0, 0), 0, a2, b2);

        // At 5.2 s the first guard stands at A. It is still there 6.2 s later, waiting; 0.5 s
        // after that its Des_No reads 1 and it has left A.
        StandIn.Run(5.2f);
        Assert.True(Dist(g, a.transform) < 0.15f);
        // This call reaches g2 during its wait at A2 and is checked only at the end of the test.
        g2.Enemy_Called(wall2);
        StandIn.Run(6.2f);
        Assert.True(Dist(g, a.transform) < 0.15f);
        StandIn.Run(0.5f);
        Assert.Equal(1, g.Des_No);
        Assert.True(Dist(g, a.transform) > 0.2f);

        // The call fires Heard and holds the guard still for 1.4 s while its second sound plays.
        // It then walks to within about 1 unit of the wall. FC is off on arrival, and FC and
        // Enemy_E are back on 1.6 s later.
        g.Enemy_Called(wall);
        Assert.Contains("Heard", Anim(g).firedTriggers);
        var before = g.transform.position;
        StandIn.Run(1.4f);
        Assert.Equal(before, g.transform.position);
        Assert.Contains(g.EnemySounds[1], g.GetComponent<AudioSource>().playedClips);
        StandIn.Run(4.7f);
        Assert.True(Dist(g, wall.transform) <= 1.05f);
        Assert.False(g.FC.activeSelf);
        StandIn.Run(1.6f);
        Assert.True(g.FC.activeSelf && g.Enemy_E.activeSelf);
        Assert.True(Dist(g2, wall2.transform) <= 1.05f);
    }

    [Fact]
    public void Guard_SeesThePlayer_RunsAtHim_AndPunchesEveryAttackTime()
    {
        StandIn.Reset();
        var h = Scene();
        // A guard that looks away takes back what its sight put in, and so does a dead one.
        var dead = Guard(State.Unarmed, new Vector3(-6, 0, 0), 90);
        // Facing +x from x = −6, it watches the player for 1.5 s and is then turned away. After
        // 0.5 s more the bar sits near half.
        StandIn.Run(1.5f);
        dead.transform.rotation = Quaternion.Euler(0, -90, 0);
        StandIn.Run(0.5f);
        Assert.InRange(h.ui.playerDetectedImage.fillAmount, 0.45f, 0.55f);
        // After this hit the guard, named dead here, no longer holds the bar: within 1.05 s it is
        // back near zero.
        dead.Enemy_Heatlh(100f, "Hand");
        StandIn.Run(1.05f);
        Assert.True(h.ui.playerDetectedImage.fillAmount < 0.01f);
        var g = Guard(State.Unarmed, new Vector3(0, 0, 6), 180);

        // Alert comes between 1.9 and 2.1 s after the guard first sees the player.
        StandIn.Run(1.9f);
        Assert.False(g.Alert_Chk);
        StandIn.Run(0.2f);
        Assert.True(g.Alert_Chk);
        StandIn.Run(2f);
        // 2 s later it stands 1.6–1.75 units off and has punched. The next 2.6 s cost the player
        // exactly 20 health.
        Assert.InRange(Dist(g, h.player.transform), 1.6f, 1.75f);
        Assert.Contains("Punch", Anim(g).firedTriggers);
        float health = h.gameManager.playerHealth;
        StandIn.Run(2.6f);
        Assert.Equal(health - 20f, h.gameManager.playerHealth);

        // The guard stays upright facing the player, so two punches in reach each land.
        h.player.transform.position = g.transform.position - new Vector3(0, 0, 0.9f);
        // Each press lasts 0.1 s, followed by 0.3 s released. Two landed punches take the guard
        // from 100 to 60.
        for (int i = 0; i < 2; i++)
        {
            h.ui.PunchBtn(true);
            StandIn.Run(0.1f);
            h.ui.PunchBtn(false);
            StandIn.Run(0.3f);
        }
        Assert.Equal(60f, g.EnemyHealth);
    }

    [Fact]
    public void Guard_TakesPunchBarAndBullets_DiesCountedAndRemoved()
    {
        StandIn.Reset();
        var h = Scene();
        var g = Guard(State.Unarmed, new Vector3(0, 0, 1.7f), 180);
        // Starting the level makes a death update the remaining-enemy text.
        h.ui.StartGameButton();
        // A collider named after the player's right-hand bone on the guard's body counts as a
        // punch: 100 to 80.
        Child("mixamorig:RightHand", h.player.transform, Body(g), 0.2f);
        StandIn.Run(0.3f);
        Assert.Equal(80f, g.EnemyHealth);
        Assert.Contains("HandHit", Anim(g).firedTriggers);

        // A Bar collider costs 25 (80 to 55). It is removed after 0.3 s, so it hits only in that
        // window.
        Object.Destroy(Child("Bar", h.player.transform, Body(g), 0.2f), 0.3f);
        StandIn.Run(0.3f);
        Assert.Equal(55f, g.EnemyHealth);

        for (int i = 0; i < 3; i++)
        {
            // Three bullets spawned 0.4 in front of the body, 0.3 s apart, kill it. Nav and both
            // colliders are then off, the count reads 2/3, and 5 s later the object is gone.
            Object.Instantiate(h.bulletPrefab, Body(g) - new Vector3(0, 0, 0.4f), Quaternion.identity);
            StandIn.Run(0.3f);
        }
        Assert.True(g.Death_Chk);
        Assert.False(g.EnemyNav.enabled || g.GetComponent<BoxCollider>().enabled || g.FC.GetComponent<BoxCollider>().enabled);
        Assert.Equal("2/3", h.ui.remainingEnemyText.text);
        StandIn.Run(5f);
        Assert.True(g == null);
    }

    [Fact]
    public void Guard_GrabbedAtWall_AndTakenDownFromBehind_DieAfterTheirAnimations()
    {
        StandIn.Reset();
        var h = Scene();
        var wallGuard = Guard(State.Knife_Or_Rod, new Vector3(10, 0, 0), 0);
        var backGuard = Guard(State.Unarmed, new Vector3(-10, 0, 0), 0);
        h.ui.StartGameButton();

        // Grabbed from the Left, the guard fires A_Left and drops its collider. Grab_Fall clears
        // the player's button flag, and death lands between 1.4 and 1.6 s.
        wallGuard.EnmeyGrabbed_Wall("Left");
        Assert.Contains("A_Left", Anim(wallGuard).firedTriggers);
        Assert.False(wallGuard.GetComponent<BoxCollider>().enabled);
        var pbc = h.player.GetComponent<Player_BehaviourController>();
        pbc.Btn_PressedChk = true;
        wallGuard.Grab_Fall();
        Assert.False(pbc.Btn_PressedChk);
        StandIn.Run(1.4f);
        Assert.False(wallGuard.Death_Chk);
        StandIn.Run(0.2f);
        Assert.True(wallGuard.Death_Chk);

        // The takedown from behind fires its trigger, and Destroy_Assinated counts the kill, so
        // the text reads 2/4 after both.
        backGuard.EnemyGrabbedFromBehind();
        Assert.Contains("TakeDownFromBehind", Anim(backGuard).firedTriggers);
        backGuard.Destroy_Assinated();
        Assert.Equal("2/4", h.ui.remainingEnemyText.text);
    }

    static Enemy_Behaviour Shooter(Vector3 pos, float yaw, int decider, bool laser = false)
    {
        var e = GameplayScene.MakeGuard("Shooter", pos);
        e.transform.rotation = Quaternion.Euler(0, yaw, 0);
        e.isProShooter = !laser;
        e.isLaserShooter = laser;
        // ~0 has every bit set, so the shooter's rays hit every layer.
        e.layerMask = ~0;
        e.gameObject.AddComponent<LineRenderer>();
        e.FC.SetActive(false);
        e.Enemy_E.SetActive(false);
        e.m4GunEquipped = Child("M4", e, pos);
        e.m4GunHold = Child("M4Hold", e, pos);
        e.muzzleFlash = Child("Flash", e, pos);
        // The shooter casts from 1.5 units above its position, with FC and Enemy_E off and three
        // bullets a clip.
        e.rayCastPoint = Child("Muzzle", e, pos + Vector3.up * 1.5f).transform;
        e.m4ReloadSound = new AudioClip();
        e.maxBulletCount = 3;
        // The decider is the first of two 0–1 draws; the second is drawn as 0.
        return Started(e, decider, 0);
    }

    [Fact]
    public void ProShooter_SeesThePlayerAhead_ShootsAtFireRate_AndReloads()
    {
        StandIn.Reset();
        var h = Scene();
        var s = Shooter(new Vector3(-18, 0, 0), 90, 1);
        // A 20-unit detector sees the player 18 units off, beyond the 15 units inside which it
        // fires.
        s.rayCastDetectorRange = 20f;

        // Seen from beyond its 15 units, it walks without firing until inside them.
        StandIn.Run(1.5f);
        Assert.Contains("EquipRifle", Anim(s).firedTriggers);
        Assert.False(Anim(s).GetBool("Firing"));
        Assert.True(Dist(s, h.player.transform) > 15f);
        // 1.1 s later it is inside 15 and firing. Health is 98 and Reload has fired.
        StandIn.Run(1.1f);
        Assert.True(Dist(s, h.player.transform) < 15f);
        Assert.True(Anim(s).GetBool("Firing"));
        Assert.Equal(98f, h.gameManager.playerHealth);
        Assert.Contains("Reload", Anim(s).firedTriggers);
        // No damage for 2.8 s while it reloads; within 0.6 s more the next hit lands, 98 to 96.
        StandIn.Run(2.8f);
        Assert.Equal(98f, h.gameManager.playerHealth);
        StandIn.Run(0.6f);
        Assert.Equal(96f, h.gameManager.playerHealth);
    }

    [Fact]
    public void ProShooters_TakeTheFreeCoverPoint_CrouchInCycles_OrShootWithoutOne()
    {
        StandIn.Reset();
        var h = Scene();
        var pm = new GameObject("PointManager").AddComponent<PointManager>();
        // One cover point for two shooters. The first takes it and crouches, and the second is
        // left with ShootWithoutCover. 4 s later the first is standing and firing.
        pm.alertPoints = new[] { Child("Cover", pm, new Vector3(-8, 0, -3)).transform };
        var first = Shooter(new Vector3(-8, 0, 0), 90, 0);
        var second = Shooter(new Vector3(-8, 0, 3), 90, 0);

        StandIn.Run(3f);
        Assert.True(Dist(first, pm.alertPoints[0]) < 0.5f);
        Assert.True(Anim(first).GetBool("Crouch"));
        Assert.Equal(Enemy_Behaviour.ProShooterState.ShootWithoutCover, second.stateDecider);
        StandIn.Run(4f);
        Assert.False(Anim(first).GetBool("Crouch"));
        Assert.True(Anim(first).GetBool("Firing"));
    }

    [Fact]
    public void LaserShooter_DrawsItsLineToThePlayer_AimsTwoSeconds_AndShoots()
    {
        StandIn.Reset();
        var h = Scene();
        var e = Shooter(new Vector3(8, 0, 0), -90, 0, true);
        var line = e.GetComponent<LineRenderer>();

        StandIn.Run(1.5f);
        // The line starts at the muzzle point, and its end's x is about 0.3. Aiming begins between
        // 1.5 and 2.5 s, and the shot comes within the next 2 s.
        Assert.Equal(e.rayCastPoint.position, line.GetPosition(0));
        Assert.InRange(line.GetPosition(1).x, 0.29f, 0.31f);
        Assert.False(Anim(e).GetBool("LaserAim"));
        StandIn.Run(1f);
        Assert.True(Anim(e).GetBool("LaserAim"));
        Assert.DoesNotContain("LaserShoot", Anim(e).firedTriggers);
        StandIn.Run(2f);
        Assert.Contains("LaserShoot", Anim(e).firedTriggers);
    }

    [Fact]
    public void Dog_RunsAtANearPlayer_Bites_TakesHits_AndDies()
    {
        StandIn.Reset();
        var h = Scene();
        DogBehaviour Dog(Vector3 at, params GameObject[] des)
        {
            var dogObj = new GameObject("Dog");
            // Built inactive so every field, including the disabled jaw 0.7 ahead, is set before
            // Start. With points the dog starts Walking; without them, Idle.
            dogObj.SetActive(false);
            dogObj.transform.position = at;
            dogObj.AddComponent<Animation>();
            dogObj.AddComponent<NavMeshAgent>();
            dogObj.AddComponent<AudioSource>();
            dogObj.AddComponent<BoxCollider>();
            var d = dogObj.AddComponent<DogBehaviour>();
            d.Jaw = dogObj.AddComponent<BoxCollider>();
            d.Jaw.center = new Vector3(0, 0.5f, 0.7f);
            d.Jaw.size = Vector3.one * 0.4f;
            d.Jaw.enabled = false;
            d.BloodEffect = dogObj;
            dogObj.AddComponent<ParticleSystem>();
            d.DogSounds = Enumerable.Range(0, 4).Select(i => new AudioClip()).ToArray();
            (d.SB, d.Des) = (des.Length > 0 ? DogBehaviour.StartBehviour.Walking : DogBehaviour.StartBehviour.Idle, des);
            dogObj.SetActive(true);
            return d;
        }
        var dog = Dog(new Vector3(0, 0, 9));
        var go = dog.gameObject;
        var anim = go.GetComponent<Animation>();
        var body = go.GetComponent<BoxCollider>();
        // A walking dog far off goes round its points: it stops short of each and waits there.
        GameObject p1 = new GameObject("P1"), p2 = new GameObject("P2");
        p1.transform.position = new Vector3(30, 0, 2);
        p2.transform.position = new Vector3(30, 0, -2);
        var walker = Dog(new Vector3(30, 0, 0), p1, p2);

        StandIn.Run(1f);
        Assert.False(dog.Alert_Chk);
        // At 9 units the dog stays calm. With the player moved to z = 3.5, 5.5 away, it is alerted
        // within 0.1 s and runs.
        h.player.transform.position = new Vector3(0, 0, 3.5f);
        StandIn.Run(0.1f);
        Assert.True(dog.Alert_Chk && anim.IsPlaying("Run"));
        // 2 s later it has bitten for 10, and 3 s after that for another 10.
        StandIn.Run(2f);
        Assert.True(anim.IsPlaying("Graze"));
        Assert.Equal(90f, h.gameManager.playerHealth);
        StandIn.Run(3f);
        Assert.Equal(80f, h.gameManager.playerHealth);

        // Hand 25, bar 30 and bullet 40 leave 5 health; a second punch kills.
        var at = go.transform.position;
        foreach (var hitter in new[] { "mixamorig:RightHand", "Bar" })
        {
            Child(hitter, h.player.transform, at, 0.2f);
            StandIn.Run(0.1f);
        }
        // The bullet plays Hit with the body collider still on. The next punch plays FallDown and
        // turns the collider off, and 2.5 s later the dog is gone.
        Object.Instantiate(h.bulletPrefab, at + new Vector3(0, 0, -0.4f), Quaternion.identity);
        StandIn.Run(0.1f);
        Assert.True(anim.IsPlaying("Hit") && body.enabled);
        Child("mixamorig:RightHand", h.player.transform, at, 0.2f);
        StandIn.Run(0.1f);
        Assert.True(anim.IsPlaying("FallDown"));
        Assert.False(body.enabled);
        StandIn.Run(2.5f);
        Assert.True(dog == null);
        StandIn.Run(2f);
        // Checked last, 10 s after it was made, the walker is more than 1.5 units from P2.
        Assert.True(Dist(walker, p2.transform) > 1.5f);
    }

    [Theory]
    [InlineData(State.Pistol, "PistolFire", 4.5f)]
    [InlineData(State.Rifle, "RifleFire", 7.5f)]
    public void Gunman_KeepsShootingFromItsWeaponsRange(State type, string fire, float range)
    {
        StandIn.Reset();
        var h = Scene();
        var g = Guard(type, new Vector3(0, 0, 6), 180);
        // After 4 s the gunman has closed in. The player is then put 0.5 inside its range: 4.5 for
        // a pistol, 7.5 for a rifle.
        StandIn.Run(4f);

        var pos = g.transform.position;
        h.player.transform.position = pos - new Vector3(0, 0, range - 0.5f);
        int shots = Anim(g).firedTriggers.Count(t => t == fire);
        float health = h.gameManager.playerHealth;
        // Over 3.6 s it stays put and fires exactly twice; 20 health lost over two shots is 10
        // each.
        StandIn.Run(3.6f);
        Assert.Equal(pos, g.transform.position);
        Assert.Equal(shots + 2, Anim(g).firedTriggers.Count(t => t == fire));
        Assert.Equal(health - 20f, h.gameManager.playerHealth);
    }

    [Fact]
    public void Guard_SeeingThePlayerWhileTurningToANoise_ChasesHim()
    {
        StandIn.Reset();
        var h = Scene();
        var g = Guard(State.Unarmed, new Vector3(0, 0, 2.3f), 0);
        // Called toward a rock 10 ahead, the guard is then turned to face the player just behind
        // it. Within 3 s it is alerted, within 2 units, and the player has been hurt.
        g.Enemy_Called(Child("Rock(Clone)", h.gameManager, new Vector3(0, 0, 10)));
        g.transform.rotation = Quaternion.Euler(0, 180, 0);
        StandIn.Run(3f);
        Assert.True(g.Alert_Chk);
        Assert.True(Dist(g, h.player.transform) < 2f);
        Assert.True(h.gameManager.playerHealth < 100f);
    }

    [Fact]
    public void Guard_OfAPolicemanPlayer_LosesItsSight_AndShowsItsLocator()
    {
        StandIn.Reset();
        var h = Scene();
        // With a policeman player, the guard shows its locator within 1.2 s. 3 s later it is not
        // alerted and the bar is empty.
        h.gameManager.level.playerType = FurtherLevelHandler.PlayerType.policeMan;
        var g = Guard(State.Unarmed, new Vector3(0, 0, 6), 180);
        StandIn.Run(1.2f);
        Assert.True(g.policaManLocator.activeSelf);
        StandIn.Run(3f);
        Assert.False(g.Alert_Chk);
        Assert.True(h.ui.playerDetectedImage.fillAmount < 0.01f);
    }

    [Fact]
    public void Camera_Sweeps_IsHacked_SeesThePlayer_AndCallsOneGuard()
    {
        StandIn.Reset();
        var h = Scene();
        var go = new GameObject("Mover");
        // Built inactive so icons, sound, guard prefab, spawn point and both sight triggers are
        // set before Start.
        go.SetActive(false);
        go.transform.position = new Vector3(10, 3, 10);
        var audio = go.AddComponent<AudioSource>();
        var marker = go.AddComponent<MapMarker>();
        var cam = go.AddComponent<CCTV_CAM>();
        cam.C_Icon = new[] { new Sprite(), new Sprite() };
        cam.Cam_AlertSound = new AudioClip();
        cam.Guard = StandIn.Prefab(GameplayScene.MakeGuard("Guard", Vector3.zero).gameObject);
        cam.Guard.AddComponent<MapMarker>();
        cam.Guard.SetActive(true);
        cam.S_Point = Child("S_Point", h.gameManager, new Vector3(10, 0, -10));
        var eyes = Child("EnemyEyes (1)", go.transform, go.transform.position);
        GameObject Eye(string name, float z, bool close)
        {
            // Each eye is a 3-unit trigger 2 below the camera, 5 or 2 ahead in its local space.
            // Close marks the near one.
            var e = Child(name, eyes.transform, go.transform.TransformPoint(new Vector3(0, -2, z)), 3f);
            e.GetComponent<BoxCollider>().isTrigger = true;
            e.AddComponent<Enemy_Sight>().Close = close;
            return e;
        }
        GameObject far = Eye("FarCollision", 5, false), close = Eye("CloseCollision", 2, true);
        go.SetActive(true);
        // This reads the quaternion's y component, not degrees, so the thresholds only compare
        // sweep direction.
        float Yaw() => go.transform.localRotation.y;

        // The sweep turns one way (below −0.3 at 1 s), the map icon changes by 1.26 s, and the
        // camera has turned back by 3.26 s.
        StandIn.Run(1f);
        float y1 = Yaw();
        Assert.True(y1 < -0.3f);
        var icon = marker.markerSprite;
        StandIn.Run(0.26f);
        Assert.NotEqual(icon, marker.markerSprite);
        StandIn.Run(2f);
        Assert.True(Yaw() > y1 + 0.3f);

        // Hacking turns both eyes off and stops the sweep. The eyes return between 119.8 and 120.2
        // s after the hack, and the sweep resumes.
        cam.Hack_Cam();
        Assert.False(far.activeSelf || close.activeSelf);
        float y2 = Yaw();
        StandIn.Run(0.5f);
        Assert.Equal(y2, Yaw());
        StandIn.Run(119.3f, 0.1f);
        Assert.False(far.activeSelf);
        StandIn.Run(0.4f);
        Assert.True(far.activeSelf && close.activeSelf);
        StandIn.Run(0.2f);
        Assert.NotEqual(y2, Yaw());

        // What the far sight put in goes back once the camera has seen the player and shut its eyes.
        h.player.transform.position = far.transform.position;
        // In the far trigger the bar passes 0.03 within 0.1 s. In the close trigger it falls under
        // 0.001 within 0.04 s.
        StandIn.Run(0.1f);
        Assert.True(h.ui.playerDetectedImage.fillAmount > 0.03f);
        h.player.transform.position = close.transform.position;
        StandIn.Run(0.04f);
        Assert.True(h.ui.playerDetectedImage.fillAmount < 0.001f);
        // That same close sighting spawns one PatrolOfficer at S_Point, alerted and of type
        // Knife_Or_Rod, plays the alert sound and stops the sweep.
        var officer = GameObject.Find("PatrolOfficer");
        Assert.Equal(cam.S_Point.transform.position, officer.transform.position);
        Assert.Contains(cam.Cam_AlertSound, audio.playedClips);
        float y3 = Yaw();
        StandIn.Run(0.5f);
        Assert.Equal(y3, Yaw());
        Assert.True(officer.GetComponent<Enemy_Behaviour>().Alert_Chk);
        Assert.Equal(EnemyCommonBehaviour.State.Knife_Or_Rod, officer.GetComponent<Enemy_Behaviour>().EnemyType);
        Assert.Single(Object.FindObjectsOfType<Enemy_Behaviour>(), e => e.name == "PatrolOfficer");
    }
}
