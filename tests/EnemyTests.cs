using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using State = EnemyCommonBehaviour.State;

/// <summary>Jobs 15-18: guards, pro and laser shooters, the dog and security cameras.</summary>
[Collection("Engine")]
public class EnemyTests
{
    static GameplayHandles Scene(int level = 0)
    {
        var h = GameplayScene.Build(level);
        StandIn.Step(0.02f);
        return h;
    }

    // A guard started with the given weapon roll (Start rolls it), facing yaw degrees.
    static Enemy_Behaviour Guard(State type, Vector3 pos, float yaw, params GameObject[] dest)
    {
        var e = GameplayScene.MakeGuard("Guard", pos, dest);
        e.transform.rotation = Quaternion.Euler(0, yaw, 0);
        int seed = 0;
        do Random.InitState(++seed); while (Random.Range(0, 4) != (int)type);
        Random.InitState(seed);
        e.gameObject.SetActive(true);
        StandIn.Step(0.02f);
        return e;
    }

    static Animator Anim(Component c) => c.GetComponent<Animator>();
    static float Dist(Component a, Object b) => Vector3.Distance(a.transform.position, (b as GameObject ? ((GameObject)b).transform : ((Component)b).transform).position);

    static GameObject Hitter(GameplayHandles h, string name, Vector3 at)
    {
        var go = new GameObject(name);
        go.transform.SetParent(h.player.transform, false);
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        return go;
    }

    [Fact]
    public void Guard_PatrolsItsPoints_ThenWalksToACall()
    {
        StandIn.Reset();
        var h = Scene();
        GameObject a = new GameObject("A"), b = new GameObject("B");
        a.transform.position = new Vector3(20, 0, 5);
        b.transform.position = new Vector3(20, 0, -5);
        var g = Guard(State.Unarmed, new Vector3(20, 0, 0), 0, a, b);

        StandIn.Run(5.2f);
        Assert.True(Dist(g, a) < 0.15f);
        StandIn.Run(6.2f);
        Assert.True(Dist(g, a) < 0.15f);
        StandIn.Run(0.5f);
        Assert.Equal(1, g.Des_No);
        Assert.True(Dist(g, a) > 0.2f);

        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(24, 0, 2);
        g.Enemy_Called(wall);
        Assert.Contains("Heard", Anim(g).firedTriggers);
        var before = g.transform.position;
        StandIn.Run(1.4f);
        Assert.Equal(before, g.transform.position);
        Assert.Contains(g.EnemySounds[1], g.GetComponent<AudioSource>().playedClips);
        StandIn.Run(0.2f);
        Assert.False(g.FC.activeSelf);
        StandIn.Run(4.5f);
        Assert.True(Dist(g, wall) <= 1.05f);
        Assert.False(g.FC.activeSelf);
        StandIn.Run(1.6f);
        Assert.True(g.FC.activeSelf && g.Enemy_E.activeSelf);
    }

    [Fact]
    public void Guard_SeesThePlayer_RunsAtHim_AndPunchesEveryAttackTime()
    {
        StandIn.Reset();
        var h = Scene();
        var g = Guard(State.Unarmed, new Vector3(0, 0, 6), 180);

        StandIn.Run(1f);
        Assert.False(g.Alert_Chk);
        Assert.InRange(h.ui.playerDetectedImage.fillAmount, 0.4f, 0.6f);
        StandIn.Run(1.2f);
        Assert.True(g.Alert_Chk);
        StandIn.Run(2f);
        Assert.InRange(Dist(g, h.player), 1.6f, 2f);
        Assert.Contains("Punch", Anim(g).firedTriggers);
        float health = h.gameManager.playerHealth;
        Assert.True(health < 100f);
        StandIn.Run(2.6f);
        Assert.Equal(health - 20f, h.gameManager.playerHealth);
    }

    [Fact]
    public void Guard_TakesPunchBarAndBullets_DiesCountedAndRemoved()
    {
        StandIn.Reset();
        var h = Scene();
        var g = Guard(State.Unarmed, new Vector3(0, 0, 1.7f), 180);
        h.ui.StartGameButton();
        var at = g.transform.position + new Vector3(0, 1, 0);

        var hand = h.player.transform.Find("mixamorig:RightHand").gameObject;
        hand.transform.position = at;
        hand.GetComponent<BoxCollider>().enabled = true;
        StandIn.Step(0.02f);
        StandIn.Run(0.3f);
        Assert.Equal(80f, g.EnemyHealth);
        Assert.True(g.Alert_Chk);
        Assert.Contains("HandHit", Anim(g).firedTriggers);

        System.Console.WriteLine("DBG " + g.Col_Check + " " + g.Enemy_CurrentState + " " + g.EnemyHealth);
        var bar = Hitter(h, "Bar", at);
        StandIn.Run(0.3f);
        System.Console.WriteLine("DBG " + g.Col_Check + " " + g.Enemy_CurrentState + " " + g.EnemyHealth+ " " + bar.GetComponent<BoxCollider>().enabled);
        Assert.Equal(55f, g.EnemyHealth);
        Object.Destroy(bar);

        for (int i = 0; i < 3; i++)
        {
            Object.Instantiate(h.bulletPrefab, g.transform.position + new Vector3(0, 1, -0.4f), Quaternion.identity);
            StandIn.Run(0.3f);
        }
        Assert.True(g.Death_Chk);
        Assert.Contains("Death", Anim(g).firedTriggers);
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

        backGuard.EnemyGrabbedFromBehind();
        Assert.Contains("TakeDownFromBehind", Anim(backGuard).firedTriggers);
        backGuard.Destroy_Assinated();
        Assert.Equal("2/4", h.ui.remainingEnemyText.text);
    }

    static Enemy_Behaviour Shooter(Vector3 pos, int decider, int type)
    {
        var e = GameplayScene.MakeGuard("Shooter", pos);
        e.transform.rotation = Quaternion.Euler(0, 90, 0);
        e.isProShooter = true;
        e.FC.SetActive(false);
        e.Enemy_E.SetActive(false);
        GameObject Part(string n) { var p = new GameObject(n); p.transform.SetParent(e.transform, false); return p; }
        e.m4GunEquipped = Part("M4");
        e.m4GunHold = Part("M4Hold");
        e.muzzleFlash = Part("Flash");
        e.rayCastPoint = Part("Muzzle").transform;
        e.rayCastPoint.localPosition = new Vector3(0, 1.5f, 0);
        e.m4ReloadSound = new AudioClip();
        e.maxBulletCount = 3;
        int seed = 0;
        do Random.InitState(++seed); while (Random.Range(0, 2) != decider || Random.Range(0, 2) != type);
        Random.InitState(seed);
        e.gameObject.SetActive(true);
        StandIn.Step(0.02f);
        return e;
    }

    [Fact]
    public void ProShooter_SeesThePlayerAhead_ShootsAtFireRate_AndReloads()
    {
        StandIn.Reset();
        var h = Scene();
        var s = Shooter(new Vector3(-8, 0, 0), 1, 0);

        StandIn.Run(1.65f);
        Assert.Contains("EquipRifle", Anim(s).firedTriggers);
        Assert.True(Anim(s).GetBool("Firing"));
        Assert.Equal(98f, h.gameManager.playerHealth);
        Assert.Contains("Reload", Anim(s).firedTriggers);
        StandIn.Run(2.8f);
        Assert.Equal(98f, h.gameManager.playerHealth);
        StandIn.Run(0.6f);
        Assert.Equal(96f, h.gameManager.playerHealth);
        Assert.Equal(new Vector3(-8, 0, 0), s.transform.position);
    }

    [Fact]
    public void ProShooters_TakeTheFreeCoverPoint_CrouchInCycles_OrShootWithoutOne()
    {
        StandIn.Reset();
        var h = Scene();
        var pm = new GameObject("PointManager").AddComponent<PointManager>();
        pm.alertPoints = new[] { new GameObject("Cover").transform };
        pm.alertPoints[0].position = new Vector3(-8, 0, -3);
        var first = Shooter(new Vector3(-8, 0, 0), 0, 0);
        var second = Shooter(new Vector3(-8, 0, 3), 0, 0);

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
        var e = GameplayScene.MakeGuard("Laser", new Vector3(8, 0, 0));
        e.isLaserShooter = true;
        e.layerMask = ~0;
        e.FC.SetActive(false);
        e.Enemy_E.SetActive(false);
        var line = e.gameObject.AddComponent<LineRenderer>();
        e.rayCastPoint = new GameObject("Muzzle").transform;
        e.rayCastPoint.SetParent(e.transform, false);
        e.rayCastPoint.localPosition = new Vector3(0, 1.5f, 0);
        e.rayCastPoint.rotation = Quaternion.Euler(0, -90, 0);
        e.gameObject.SetActive(true);

        StandIn.Run(1.5f);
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
        var go = new GameObject("Dog");
        go.SetActive(false);
        go.transform.position = new Vector3(0, 0, 9);
        var anim = go.AddComponent<Animation>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AudioSource>();
        go.AddComponent<BoxCollider>();
        var dog = go.AddComponent<DogBehaviour>();
        dog.Jaw = new GameObject("Jaw").AddComponent<BoxCollider>();
        dog.Jaw.transform.SetParent(go.transform, false);
        dog.Jaw.enabled = false;
        dog.BloodEffect = new GameObject("Blood");
        dog.BloodEffect.AddComponent<ParticleSystem>();
        dog.DogSounds = new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
        go.SetActive(true);

        StandIn.Run(1f);
        Assert.False(dog.Alert_Chk);
        h.player.transform.position = new Vector3(0, 0, 3.5f);
        StandIn.Run(0.1f);
        Assert.True(dog.Alert_Chk);
        Assert.True(anim.IsPlaying("Run"));
        StandIn.Run(2f);
        Assert.True(anim.IsPlaying("Graze"));
        Assert.True(dog.Jaw.enabled);

        var at = go.transform.position;
        var hand = Hitter(h, "mixamorig:RightHand", at);
        StandIn.Run(0.1f);
        var bar = Hitter(h, "Bar", at);
        StandIn.Run(0.1f);
        Object.Instantiate(h.bulletPrefab, at + new Vector3(0, 0, -0.4f), Quaternion.identity);
        StandIn.Run(0.1f);
        Assert.True(anim.IsPlaying("Hit"));
        Assert.True(go.GetComponent<BoxCollider>().enabled);
        Hitter(h, "mixamorig:RightHand", at);
        StandIn.Run(0.1f);
        Assert.True(anim.IsPlaying("FallDown"));
        Assert.False(go.GetComponent<BoxCollider>().enabled);
        StandIn.Run(2.5f);
        Assert.True(dog == null);
    }
}
