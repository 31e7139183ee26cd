/*
 * Builds the Gameplay scene in code. Load subscribes OnSceneLoaded to SceneManager.sceneLoaded and
 * loads the scene, so every load of "Gameplay" runs Build with the level number kept in
 * levelToBuild and stores the handles in Current. Build creates each root object inactive, adds
 * and wires its components through the helpers (BuildCanvas for the HUD, MakeLock, MakeGuard,
 * Sight), and activates all roots together at the end. Obj, Txt, Img, Btn and Panel each make one
 * named child under a parent; all are active by default except Panel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The Gameplay scene's main objects, for the example and the tests.</summary>
public class GameplayHandles
{
    /// <summary>
    /// Build fills every field; ads is reassigned to AdsManager.Instance after activation.
    /// </summary>
    public GameManager gameManager;
    public UIManager ui;
    public AdsManager ads;
    public SoundController sound;
    public GameObject player;
    public Player_Controller playerControl;
    public PlayerCharacter playerCharacter;
    /// <summary>
    /// Index 0 patrols two points and index 1 stands idle, as Build creates them.
    /// </summary>
    public Enemy_Behaviour[] guards;
    public Lock_Changer keypad;
    public GameObject gate;
    public Lock_Cards card;
    /// <summary>
    /// codePanel and laptop are set inside BuildCanvas, as components on the CodePanel and
    /// LaptopHack panels.
    /// </summary>
    public CodePanel codePanel;
    public ComputerHack laptop;
    /// <summary>
    /// These hold what Prefab returned, not the objects first created for them.
    /// </summary>
    public GameObject bulletPrefab, rockPrefab;
}

/// <summary>
/// Builds the Gameplay scene from the project's classes as the scene file would: every object is
/// set up while inactive and then activated, so Awake and OnEnable see their settings.
/// </summary>
public static class GameplayScene
{
    /// <summary>The objects of the last Gameplay scene built.</summary>
    public static GameplayHandles Current;

    /// <summary>
    /// Loads "Gameplay" as Unity would, with MainMenu and Gameplay in the build list: every load of
    /// it (a replay too) builds the scene in sceneLoaded. Runs the first frame.
    /// </summary>
    public static GameplayHandles Load(int levelNo = 0)
    {
        // The build list is replaced only when it lacks "Gameplay"; a list that already has it is
        // kept as is.
        if (!StandIn.BuildScenes.Contains("Gameplay")) StandIn.BuildScenes = new List<string> { "MainMenu", "Gameplay" };
        // Kept in a static field because the sceneLoaded handler receives no level argument.
        levelToBuild = levelNo;
        // Removing before adding keeps a single subscription, so repeated Load calls do not build
        // the scene more than once per load.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene("Gameplay");
        // Current is read only after this 0.02 s step, once the load has had a frame to finish.
        StandIn.Step(0.02f);
        return Current;
    }

    /// <summary>
    /// Not reset after use, so a later reload of Gameplay from game code rebuilds the level last
    /// passed to Load.
    /// </summary>
    static int levelToBuild;

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Loading any other scene, such as MainMenu, leaves Current holding the last Gameplay
        // handles.
        if (scene.name == "Gameplay") Current = Build(levelToBuild);
    }

    /// <summary>
    /// The player stands at the origin facing +Z; the access card is 3 units ahead, the keypad
    /// lock 6 ahead and its gate 8 ahead; the two guards patrol far off (z 30 and beyond).
    /// </summary>
    public static GameplayHandles Build(int levelNo = 0)
    {
        var h = new GameplayHandles();
        var roots = new List<GameObject>();
        // Each root starts inactive and is recorded in roots, so the loop at the end activates
        // them together; children made by Obj keep their own active flag.
        GameObject Root(string name) { var go = new GameObject(name); go.SetActive(false); roots.Add(go); return go; }

        // Ads, with every ad unit set, and the consent check pointed at this machine (no file: no country).
        h.ads = Root("AdsManager").AddComponent<AdsManager>();
        // Sets every public string field of AdsManager whose name ends in "Id" to a fixed prefix
        // plus that field's own name, so each ad unit gets a distinct, non-empty value.
        foreach (var f in typeof(AdsManager).GetFields().Where(f => f.FieldType == typeof(string) && f.Name.EndsWith("Id")))
            f.SetValue(h.ads, "stand-in-" + f.Name);
        // The only product listed is removeAdsSku, the one DialogBox's RemoveAdsPopUp buys.
        h.ads.skus = new[] { h.ads.removeAdsSku };
        // AbsoluteUri turns the temp-folder path into a file URI, so the country request points at
        // the local disk.
        h.ads.getCountryCodeAPI = new Uri(Path.Combine(Path.GetTempPath(), "no-country-answer.json")).AbsoluteUri;
        h.ads.AdLoader = Prefab(Img("AdLoader", null).gameObject);
        var loading = Img("Loading", null).gameObject.AddComponent<Loading>();
        // The percentage text and filler are children of the Loading object, so they are part of
        // what Prefab receives.
        loading.LoadingPercentage = Txt("Percentage", loading.transform);
        loading.LoadingFiller = Img("Filler", loading.transform);
        h.ads.Loading = Prefab(loading.gameObject);
        var dialog = Img("DialogBox", null).gameObject.AddComponent<DialogBox>();
        dialog.headingText = Txt("Heading", dialog.transform);
        dialog.instructionText = Txt("Instruction", dialog.transform);
        dialog.popUpImage = Img("Image", dialog.transform);
        // Each button's label is a Text child of that button; DialogBox's shorter overloads hide
        // negativeButton.
        dialog.positiveButton = Btn("Yes", dialog.transform);
        dialog.positiveButtonText = Txt("Text", dialog.positiveButton.transform);
        dialog.negativeButton = Btn("No", dialog.transform);
        dialog.negativeButtonText = Txt("Text", dialog.negativeButton.transform);
        dialog.storeLink = "market://details?id=stand.in.game";
        // AdsManager keeps the DialogBox component of the object Prefab returns, not of the one
        // built here.
        h.ads.DialogBox = Prefab(dialog.gameObject).GetComponent<DialogBox>();

        var soundObj = Root("SoundController");
        // The looping AudioSource is on the same object as SoundController and is present before
        // activation runs its Awake.
        soundObj.AddComponent<AudioSource>().loop = true;
        h.sound = soundObj.AddComponent<SoundController>();
        h.sound.buttonClick = new AudioClip { name = "Click" };
        h.sound.punchSound = new AudioClip { name = "Punch" };
        Root("MissionSelectionUI").AddComponent<MissionSelectionUI>();

        // The level controller and the level's settings.
        h.gameManager = Root("GameManager").AddComponent<GameManager>();
        var gm = h.gameManager;
        // Taken from Build's parameter, 0 when Load is called without one.
        gm.levelNo = levelNo;
        gm.level = Obj("Level", gm.transform).AddComponent<FurtherLevelHandler>();
        gm.level.levelGuide = gm.level.gameObject.AddComponent<LevelGuide>();
        gm.level.levelGuide.levelGuide = new List<LevelGuide.Guides>
        {
            new LevelGuide.Guides { message = "The gate is open: get out before the guards see you." },
        };
        // Three separate roots; the loop places them at x = -10, 0 and 10 (i = 0, 1, 2), all at z
        // 40.
        gm.patrolPoints = Enumerable.Range(1, 3).Select(i => Root("PatrolPoint " + i).transform).ToList();
        for (int i = 0; i < 3; i++) gm.patrolPoints[i].position = new Vector3(-10 + 10 * i, 0, 40);

        // BuildCanvas also fills h.codePanel and h.laptop.
        h.ui = BuildCanvas(Root("Canvas"), h);
        gm.uiManager = h.ui;

        // The player.
        h.player = Root("Player");
        h.player.tag = "Player";
        h.player.AddComponent<Animator>();
        var body = h.player.AddComponent<CapsuleCollider>();
        // Center 0.9 with height 1.8 makes the capsule span y 0 to 1.8, so the feet stand at the
        // player's origin.
        body.center = new Vector3(0, 0.9f, 0);
        body.radius = 0.3f;
        body.height = 1.8f;
        // The chained assignments put the same component in the handles and in GameManager.
        h.playerControl = gm.playerInputControl = h.player.AddComponent<Player_Controller>();
        h.playerCharacter = gm.playerCharacter = h.player.AddComponent<PlayerCharacter>();
        // The keys start inactive.
        h.playerCharacter.prisonKeys = Obj("PrisonKeys", h.player.transform, false);
        gm.Player = h.player.AddComponent<FPSPlayer>();
        // At the feet, as high as the guards' pivots, so a guard that turns to it stays upright.
        gm.Player.fpsPlayerLookAtPoint = Obj("LookAtPoint", h.player.transform).transform;
        h.player.AddComponent<Player_BehaviourController>();
        // These names are looked up with transform.Find when gm.playerHands is filled, so both
        // places must use the same strings.
        foreach (var hand in new[] { "mixamorig:RightHand", "mixamorig:LeftHand" })
            Obj(hand, h.player.transform).AddComponent<BoxCollider>().enabled = false;

        // The keypad lock, the gate it opens, and the access card that gives its code.
        h.gate = Root("Gate");
        // The gate is 4 wide, 3 high and 0.5 deep, centred at z 8.
        h.gate.transform.position = new Vector3(0, 0, 8);
        h.gate.AddComponent<BoxCollider>().size = new Vector3(4, 3, 0.5f);
        h.gate.AddComponent<LockRef>();
        Obj("Obstacle", h.gate.transform).AddComponent<NavMeshObstacle>();
        h.gate.AddComponent<DoorController>();
        // GameManager's lockToLookAt is the gate itself, not the keypad that opens it.
        gm.lockToLookAt = h.gate;
        // MakeLock returns the lock inactive, so it is added to roots by hand; the name "Passcode"
        // selects the code panel.
        h.keypad = MakeLock("Passcode", new Vector3(0, 0, 6));
        roots.Add(h.keypad.gameObject);
        h.card = Root("AccessCard").AddComponent<Lock_Cards>();
        h.card.transform.position = new Vector3(0, 0, 3);
        h.card.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 2, 0.5f);
        h.card.gameObject.AddComponent<bl_MiniMapItem>();

        // Two guards: one patrols between two points, one stands.
        h.guards = new[]
        {
            MakeGuard("Enemy 1", new Vector3(15, 0, 30), Root("Enemy 1 Point A"), Root("Enemy 1 Point B")),
            MakeGuard("Enemy 2", new Vector3(-15, 0, 30)),
        };
        // The points are moved before activation, so EnemyCommonBehaviour.Awake sends the
        // patroller toward (15, 0, 35).
        h.guards[0].Enemy_Destinations[0].transform.position = new Vector3(15, 0, 35);
        h.guards[0].Enemy_Destinations[1].transform.position = new Vector3(20, 0, 35);
        // MakeGuard returns guards inactive; adding them here has them activated with the rest.
        roots.AddRange(h.guards.Select(g => g.gameObject));

        // Prefabs the HUD's actions instantiate.
        h.bulletPrefab = new GameObject("Bullet");
        h.bulletPrefab.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        h.bulletPrefab.AddComponent<Bullet_Move>();
        h.bulletPrefab = Prefab(h.bulletPrefab);
        h.rockPrefab = new GameObject("Rock");
        h.rockPrefab.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        // The rock gets only a collider, with no movement component.
        h.rockPrefab = Prefab(h.rockPrefab);
        gm.bulletPrefab = h.bulletPrefab;
        gm.rockPrefab = h.rockPrefab;

        // The player's fists and guns (a muzzle each, in the order of the weapon icons), and the
        // camera that eases to its place behind the player, to the cover place or to the aim place.
        gm.playerHands = new[] { "mixamorig:RightHand", "mixamorig:LeftHand" }.Select(n => h.player.transform.Find(n).GetComponent<BoxCollider>()).ToArray();
        foreach (var hand in gm.playerHands)
        {
            // Both fists sit 1.3 up and 0.5 ahead of the player's origin.
            hand.transform.localPosition = new Vector3(0, 1.3f, 0.5f);
            hand.size = new Vector3(0.3f, 0.3f, 0.3f);
        }
        // The guns start inactive.
        gm.weapons = new[] { "Pistol", "Rifle", "SMG" }.Select(n => Obj(n, h.player.transform, false)).ToArray();
        // One Muzzle child per weapon, so muzzles[i] belongs to weapons[i].
        gm.muzzles = gm.weapons.Select(w => Obj("Muzzle", w.transform).transform).ToArray();
        foreach (var muzzle in gm.muzzles) muzzle.localPosition = new Vector3(0.2f, 1.4f, 0.6f);
        var cam = Root("Main Camera");
        cam.tag = "MainCamera";
        gm.playerCamera = cam.AddComponent<Camera>();
        cam.AddComponent<MouseLooking_TC>();
        var follow = gm.cameraFollow = cam.AddComponent<Camera_Follow>();
        follow.Player = h.player;
        follow.CamPos = new[] { Obj("CameraPos", h.player.transform), Obj("CoverCameraPos", h.player.transform) };
        // With the player at the origin, the follow place is 2.5 up and 3.5 behind; the cover
        // place is 1.2 to the right, 1.5 up and 2 behind.
        follow.CamPos[0].transform.localPosition = new Vector3(0, 2.5f, -3.5f);
        follow.CamPos[1].transform.localPosition = new Vector3(1.2f, 1.5f, -2f);
        follow.AimFollower = Obj("AimCameraPos", h.player.transform);
        // The aim place is 0.6 right, 1.8 up and 1.5 behind the player.
        follow.AimFollower.transform.localPosition = new Vector3(0.6f, 1.8f, -1.5f);
        follow.Follower = follow.CamPos[0];
        // Placing the camera at its first place avoids easing in from the origin; here that is (0,
        // 2.5, -3.5).
        cam.transform.position = follow.Follower.transform.position;

        // Activation follows creation order: ads, sound, mission UI, GameManager, patrol points,
        // canvas, player, gate, keypad, card, guard points, guards, then camera.
        foreach (var root in roots) root.SetActive(true);
        // AdsManager.Instance is read only after activation has run the AdsManager's Awake.
        h.ads = AdsManager.Instance;
        return h;
    }

    /// <summary>
    /// Adds UIManager to the canvas and creates each HUD element as a named child assigned to its
    /// field. Panels start hidden except PlayerControls and StartingDetailsPanel; texts, images and
    /// buttons start shown unless passed false.
    /// </summary>
    static UIManager BuildCanvas(GameObject canvas, GameplayHandles h)
    {
        var ui = canvas.AddComponent<UIManager>();
        var c = canvas.transform;

        // The HUD: the controls, the clock, enemies left, health, detection bar and messages.
        ui.mainPanel = Panel("MainPanel", c);
        var m = ui.mainPanel.transform;
        // Passing true shows the controls from the start, since Panel hides by default.
        ui.playerControls = Panel("PlayerControls", m, true);
        var pc = ui.playerControls.transform;
        ui.punchBtn = Btn("PunchBtn", pc);
        ui.throwRockBtn = Btn("ThrowRockBtn", pc);
        ui.coverBtn = Btn("CoverBtn", pc);
        ui.crouchBtn = Btn("CrouchBtn", pc);
        ui.callOutsideBtn = Btn("CallOutsideBtn", pc);
        ui.weaponChangeBtn = Btn("WeaponChangeBtn", pc);
        ui.stealthAttackBtn = Btn("StealthAttackBtn", pc);
        ui.takeDownBtn = Btn("TakeDownBtn", pc);
        ui.stealKeys = Btn("StealKeysBtn", pc);
        // Shooting and cover controls start hidden.
        ui.shootingControls = Panel("ShootingControls", m);
        ui.shootingControlTutorial = Panel("ShootingControlTutorial", m);
        ui.coverControls = Panel("CoverControls", m);
        ui.pauseBtn = Btn("PauseBtn", m);
        ui.armorBtn = Btn("ArmorBtn", m);
        // Starts hidden.
        ui.lessHealthBtn = Btn("LessHealthBtn", m, false);
        ui.armorHealthBar = Panel("ArmorHealthBar", m);
        ui.armorHealthText = Txt("ArmorHealthText", ui.armorHealthBar.transform, "ARMOR");
        ui.armorValueText = Txt("ArmorValueText", ui.armorHealthBar.transform);
        ui.healthText = Txt("HealthText", m);
        ui.timeElapsedText = Txt("TimeElapsedText", m, "00:00");
        ui.remainingEnemyText = Txt("RemainingEnemyText", m);
        // Starts hidden and empty.
        ui.randomText = Txt("RandomText", m, "", false);
        ui.Cash_Msg = Txt("CashMsg", m);
        ui.successMsg = Txt("SuccessMsg", m);
        ui.lockTimeText = Txt("LockTimeText", m);
        ui.passCodeRemainingTimeText = Txt("PassCodeRemainingTimeText", m);
        ui.laptopHackTimeText = Txt("LaptopHackTimeText", m);
        ui.codesFoundMsg = Txt("CodesFoundMsg", m, "", false);
        // Made with Txt but used as a parent; hiding it hides spotLightTimeText too.
        ui.spotLightParent = Txt("SpotLightParent", m, "", false);
        ui.spotLightTimeText = Txt("SpotLightTimeText", ui.spotLightParent.transform);
        ui.levelTipsText = Txt("LevelTipsText", m, "", false);
        ui.playerDetectedImage = Img("PlayerDetectedImage", m);
        // A fill of 0 starts the detection bar empty.
        ui.playerDetectedImage.fillAmount = 0;
        ui.iconImage = Img("WeaponIcon", m);
        // The icons follow the same order as gm.weapons: Pistol, Rifle, SMG.
        ui.weaponIcons = new List<Sprite> { new Sprite { name = "Pistol" }, new Sprite { name = "Rifle" }, new Sprite { name = "SMG" } };
        // The joystick and mouse-look area sit directly under the canvas, outside MainPanel.
        ui.joyStick = Img("JoyStick", c).gameObject;
        ui.joyStickImage = Img("Knob", ui.joyStick.transform);
        ui.mouseLook = Img("MouseLook", c).gameObject;
        ui.playerDamageImage = Img("PlayerDamageImage", c);
        // Clear colour keeps the damage overlay invisible.
        ui.playerDamageImage.color = Color.clear;

        // The minimap.
        ui.miniMapPanel = Panel("MiniMapPanel", c);
        var map = Obj("InnerMap", ui.miniMapPanel.transform);
        map.AddComponent<InnerMap>();
        map.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        Obj("MarkerGroup", map.transform).AddComponent<MarkerGroup>();
        Img("MapArrow", map.transform).gameObject.AddComponent<MapArrow>();

        // Panels.
        ui.startingDetailsPanel = Panel("StartingDetailsPanel", c, true);
        ui.levelDetailsText = Txt("LevelDetailsText", ui.startingDetailsPanel.transform, "Find the code, open the gate.");
        ui.pausePanel = Panel("PausePanel", c);
        ui.levelCompletedPanel = Panel("LevelCompletedPanel", c);
        ui.levelCompleteCashText = Txt("LevelCompleteCashText", ui.levelCompletedPanel.transform);
        ui.doubleReward = Btn("DoubleReward", ui.levelCompletedPanel.transform);
        ui.levelFailedPanel = Panel("LevelFailedPanel", c);
        ui.levelFailText = Txt("LevelFailText", ui.levelFailedPanel.transform);
        ui.passCodesPanel = Panel("PassCodesPanel", c);
        // Four texts, "PassCode 0" to "PassCode 3", each starting as "*".
        ui.passCodesText = Enumerable.Range(0, 4).Select(i => Txt("PassCode " + i, ui.passCodesPanel.transform, "*")).ToArray();
        ui.laserHack = Panel("LaserHack", c);
        ui.lockPickupPanel = Panel("LockPickupPanel", c);
        ui.tutorialGroup = Panel("TutorialGroup", c);
        ui.explanatoryTutorials = Panel("ExplanatoryTutorials", c);
        // The cover tutorial is a child panel of ExplanatoryTutorials.
        ui.explanatoryTutorials.AddComponent<StartingTutorial>().coverControlsTutorial = Panel("CoverControlsTutorial", ui.explanatoryTutorials.transform);
        ui.databasePanel = Panel("DatabasePanel", c);
        ui.healthAdPanel = Panel("HealthAdPanel", c);
        ui.loadingPanel = Panel("LoadingPanel", c);

        // The keypad.
        ui.codePanel = Panel("CodePanel", c);
        // The AudioSource is on the same object as CodePanel.
        ui.codePanel.AddComponent<AudioSource>();
        var code = h.codePanel = ui.codePanel.AddComponent<CodePanel>();
        code.Screen_Txt = Txt("ScreenText", ui.codePanel.transform);
        code.Chance_Txt = Txt("ChanceText", ui.codePanel.transform);
        code.Enter_Txt = Txt("EnterText", ui.codePanel.transform, "ENTER");
        code.Msg = Txt("Msg", ui.codePanel.transform);
        code.continueBtn = Btn("ContinueBtn", ui.codePanel.transform).gameObject;
        // Six clips, indices 0 to 5 in the order listed.
        code.Panel_Sounds = new[] { "Press", "Full", "Enter", "Granted", "Denied", "Alert" }.Select(s => new AudioClip { name = s }).ToArray();

        // The laptop hack: five reels of five numbers, a target and a stop button each.
        ui.laptopHack = Panel("LaptopHack", c);
        ui.laptopHack.AddComponent<AudioSource>();
        var hack = h.laptop = ui.laptopHack.AddComponent<ComputerHack>();
        var lt = ui.laptopHack.transform;
        // Reel(r) makes five texts named "Reel r 0" to "Reel r 4"; Reel(2) yields "Reel 2 0" to
        // "Reel 2 4".
        Text[] Reel(int r) => Enumerable.Range(0, 5).Select(i => Txt("Reel " + r + " " + i, lt)).ToArray();
        hack.T1 = Reel(1); hack.T2 = Reel(2); hack.T3 = Reel(3); hack.T4 = Reel(4); hack.T5 = Reel(5);
        hack.T1_C = Txt("Target 1", lt); hack.T2_C = Txt("Target 2", lt); hack.T3_C = Txt("Target 3", lt);
        hack.T4_C = Txt("Target 4", lt); hack.T5_C = Txt("Target 5", lt);
        // The names run 1 to 5 while indices run 0 to 4, so Btn[0] is "StopBtn 1".
        hack.Btn = Enumerable.Range(1, 5).Select(i => Btn("StopBtn " + i, lt)).ToArray();
        // Label(i) puts a "STOP" text under Btn[i]; Btn1_T therefore sits on Btn[0].
        Text Label(int i) => Txt("Text", hack.Btn[i].transform, "STOP");
        hack.Btn1_T = Label(0); hack.Btn2_T = Label(1); hack.Btn3_T = Label(2); hack.Btn4_T = Label(3); hack.Btn5_T = Label(4);
        hack.Msg = Txt("Msg", lt);
        hack.continueBtn = Btn("ContinueBtn", lt).gameObject;
        hack.Tip = Panel("Tip", lt);
        // Three clips, indices 0 to 2 in the order listed.
        hack.Sounds = new[] { "Click", "Wrong", "Right" }.Select(s => new AudioClip { name = s }).ToArray();
        return ui;
    }

    /// <summary>
    /// A lock the player walks into: its name picks what opens ("Passcode", "Laptop", "LockPickUp",
    /// "DoorOpen"). Returned inactive, for the caller to activate.
    /// </summary>
    public static Lock_Changer MakeLock(string name, Vector3 position)
    {
        var go = new GameObject(name);
        // Deactivated before any component is added, so Lock_Changer's Awake and OnEnable wait for
        // the caller to activate it.
        go.SetActive(false);
        go.transform.position = position;
        // The solid box is 0.5 by 1 by 0.5; the trigger capsule around it has radius 0.75, centred
        // 1 up.
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        var zone = go.AddComponent<CapsuleCollider>();
        zone.isTrigger = true;
        zone.center = new Vector3(0, 1, 0);
        zone.radius = 0.75f;
        go.AddComponent<MeshRenderer>();
        var lc = go.AddComponent<Lock_Changer>();
        // MSG and Indi start inactive; PlayerIndicator and Star start active.
        lc.MSG = Obj("MSG", go.transform, false);
        lc.PlayerIndicator = Obj("PlayerIndicator", go.transform);
        lc.Indi = Obj("Indi", go.transform, false);
        lc.Star = Obj("Star", go.transform);
        return lc;
    }

    /// <summary>
    /// A guard with its weapons, sight triggers (FarCollision fills the detection bar, CloseCollision
    /// sees at once) and sounds; with destinations it patrols them. Returned inactive.
    /// </summary>
    public static Enemy_Behaviour MakeGuard(string name, Vector3 position, params GameObject[] destinations)
    {
        var go = new GameObject(name);
        // Inactive until the caller activates it, so Awake sees the destinations and settings set
        // below.
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        go.AddComponent<NavMeshAgent>();
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.9f, 0);
        box.size = new Vector3(0.6f, 1.8f, 0.6f);
        var e = go.AddComponent<Enemy_Behaviour>();
        // With destinations the guard starts in Walk2D, without them in Idle; in Build, Enemy 1
        // gets two and Enemy 2 none.
        e.StartState = destinations.Length > 0 ? Enemy_Behaviour.Enemy_StartState.Walk2D : Enemy_Behaviour.Enemy_StartState.Idle;
        // With no destinations, params gives an empty array, not null, so Awake's Length check
        // still works.
        e.Enemy_Destinations = destinations;
        // Part makes a child of the guard with the given active flag and, if asked, a disabled
        // BoxCollider.
        GameObject Part(string part, bool active = true, bool collider = false)
        {
            var p = Obj(part, go.transform, active);
            if (collider) p.AddComponent<BoxCollider>().enabled = false;
            return p;
        }
        // The hands are active with disabled colliders; the knife is inactive with a disabled
        // collider; the guns are inactive with no collider.
        e.Hand1 = Part("Hand1", true, true);
        e.Hand2 = Part("Hand2", true, true);
        e.Knife_Bat = Part("Knife", false, true);
        e.Pistol = Part("Pistol", false);
        e.Rifle = new[] { Part("Rifle", false) };
        e.policaManLocator = Part("PoliceManLocator", false);
        e.prisonKeys = Part("PrisonKeys", false);
        // Index 1 is "Wall", the clip Play_EnemyWallSound plays.
        e.EnemySounds = new[] { "Kicked", "Wall", "Dead", "Punch", "Swing" }.Select(s => new AudioClip { name = s }).ToArray();
        // Centred 5 ahead and 8 deep, the far box reaches from 1 to 9 units ahead and is 4 wide.
        e.FC = Sight("FarCollision", go.transform, new Vector3(0, 1, 5), new Vector3(4, 2, 8), false);
        e.Enemy_E = Obj("EnemyEyes", go.transform);
        Obj("Eye", e.Enemy_E.transform);
        // Under the eyes, centred 1.2 ahead and 2 deep, the close box reaches from 0.2 to 2.2
        // units ahead.
        Sight("CloseCollision", e.Enemy_E.transform, new Vector3(0, 1, 1.2f), new Vector3(1.5f, 2, 2), true);
        return e;
    }

    /// <summary>
    /// Makes a child holding a trigger box and an Enemy_Sight whose Close flag tells the two kinds
    /// apart.
    /// </summary>
    static GameObject Sight(string name, Transform parent, Vector3 center, Vector3 size, bool close)
    {
        var go = Obj(name, parent);
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
        go.AddComponent<Enemy_Sight>().Close = close;
        return go;
    }

    static GameObject Prefab(GameObject go) => StandIn.Prefab(go);

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the local position at zero, so the child sits at its parent's
        // place; a null parent leaves it at the scene root.
        if (parent) go.transform.SetParent(parent, false);
        // An active child under an inactive root stays inactive in the hierarchy until the root is
        // activated.
        go.SetActive(active);
        return go;
    }

    static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, bool active = true) => Obj(name, parent, active).AddComponent<Image>();

    static Button Btn(string name, Transform parent, bool active = true)
    {
        // The Image is added first, so every button object also carries an Image.
        var go = Img(name, parent, active).gameObject;
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Hidden by default, unlike the other helpers.
    /// </summary>
    static GameObject Panel(string name, Transform parent, bool active = false) => Img(name, parent, active).gameObject;
}
