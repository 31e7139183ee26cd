/*
 * Drives one enemy character in a Unity scene. Start sets it up as a pro shooter, a laser shooter
 * or a melee/gun patroller, using inspector flags and random rolls, and each kind then runs its
 * own loop. Patrollers are driven each frame by Update through the NavMeshAgent and Animator: they
 * walk waypoints, investigate a heard sound, or chase and attack the player. Pro shooters run Fire
 * and laser shooters run LaserHit through InvokeRepeating; each raycasts for the player and then
 * either closes in, takes cover or aims a beam. When any shooter first sees the player,
 * AlertOtherProShooters flags every other active Enemy_Behaviour that has not been alerted yet.
 */
using System.Collections;
using UnityEngine;

public class Enemy_Behaviour : EnemyCommonBehaviour
{
    
    #region Enum
    
    /// <summary>
    /// Chosen in the inspector. Walk2D makes Start fire the "Alert" trigger and begin patrolling
    /// from destination index 0. Idle sets the agent speed to 0.
    /// </summary>
    public enum Enemy_StartState
    {
        Idle = 0,
        Walk2D = 1
    }

    /// <summary>
    /// Rolled at random in Start for pro shooters. TakeCover sends the shooter to a cover point
    /// from PointManager and starts a crouch cycle there. ShootWithoutCover closes to 15 units of
    /// stopping distance, and it is also the fallback when no cover point is available.
    /// </summary>
    public enum ProShooterState
    {
        TakeCover = 0,
        ShootWithoutCover = 1
    }
    
    /// <summary>
    /// Rolled at random in Start. Walk makes the shooter patrol between points from
    /// GameManager.AssignPoint at speed 1 until the player is seen.
    /// </summary>
    public enum ProShooterType
    {
        Idle = 0,
        Walk = 1
    }

    /// <summary>
    /// StaticShooters stay where they are, because SeePlayer returns early for them. Walkers patrol
    /// through StartWalking and then walk toward the player once he is seen.
    /// </summary>
    public enum LaserShooterType
    {
        StaticShooters = 0,
        Walker = 1
    }

    #endregion

    public Enemy_StartState StartState;
	/// <summary>
	/// While true, Update pushes the enemy backward at 1 unit per second. MoveBack clears it after
	/// 0.5 seconds. Enemy_Run does nothing while it is set.
	/// </summary>
	public bool Back;
    /// <summary>
    /// Gates damage from the player's hands and bar so that one contact counts once. It is cleared
    /// on a hit and set again by OnCollisionExit or by Return_Collision 0.15 seconds later.
    /// </summary>
    public bool Col_Check;
	public bool EnemyGrabbed;
	public bool EnemyBeingGrabbed;
	/// <summary>
	/// Lets Update call EnemyAttack only once per approach. Update clears it after the attack and
	/// sets it again when the player moves out of Enemys_Distance.
	/// </summary>
	public bool Attacking = true;
	/// <summary>
	/// While true, Update walks the enemy to destinationPoint and fills the detection bar. It is
	/// cleared once the bar reports that the player was detected.
	/// </summary>
	public bool isPointToPointMovement;
	public bool hasPassword;
    public bool hasPrisonKeys;
    public Sprite Map_Marker;

    public Transform destinationPoint;
    public GameObject prisonKeys;
    
    public Transform pointToMove;
    public LineRenderer lineRenderer;
    public Transform leftHandIKPoint;
    public Transform leftElbowIKPoint;
    
	private Vector3 aho;
    /// <summary>
    /// Last result returned by GameManager.ShowPlayerDetectedBar in the point-to-point branch of
    /// Update.
    /// </summary>
    private bool playerDetected;
	private bool First_TimeAttack;
	private GameObject Sound_Obj;
    /// <summary>
    /// Set by MoveTowardSound. It replaces waypoint patrolling in Update with walking to the
    /// sound's position.
    /// </summary>
    public bool EnemyHeard;
    public bool Called;
    public bool SoundCall;
    
    #region Pro Shooter Variables

    /// <summary>
    /// Reach of the forward ray that VisibilityPoint casts from rayCastPoint.
    /// </summary>
    [Header("Pro Shooter Variables")] public float rayCastDetectorRange = 10.0f;
    /// <summary>
    /// Minimum number of seconds between shots. Fire is invoked every 0.01 seconds, so this value
    /// is what limits the rate: 0.25 allows at most four shots a second.
    /// </summary>
    public float fireRate = 0.25f;
    /// <summary>
    /// Shots per magazine. Reload takes one per shot and starts a 3-second reload when the count
    /// reaches 0.
    /// </summary>
    public int maxBulletCount = 500;
    /// <summary>
    /// Length of the laser shooter's raycast in LaserHit. That raycast only tests layers in
    /// layerMask.
    /// </summary>
    public float hitmanRange = 50.0f;
    
    /// <summary>
    /// Result of the latest raycast only. It is recomputed on every Fire or LaserHit tick.
    /// </summary>
    internal bool isPlayerVisible;
    /// <summary>
    /// Stays set once it is set; no code here sets it back to false. Fire, LaserHit or another
    /// shooter's AlertOtherProShooters set it. It ends the StartWalking patrol and turns on the
    /// reactions in VisibilityPoint and LaserHit.
    /// </summary>
    internal bool isPlayerSeen;
    /// <summary>
    /// True while the agent is heading for the player or a cover point. It blocks shooting in Fire,
    /// the muzzle flash and the laser shot.
    /// </summary>
    internal bool isWalking;
    /// <summary>
    /// Once true, VisibilityPoint keeps the same getCoverPoint and asks PointManager for no other.
    /// </summary>
    internal bool isCoverPointAssigned;
    /// <summary>
    /// Guards CrouchState so that TakeCoverAndShoot starts it only once.
    /// </summary>
    internal bool isCrouching;
    /// <summary>
    /// Current crouch pose, set by Crouch. Fire does not shoot while it is true.
    /// </summary>
    internal bool isCrouched;
    /// <summary>
    /// Makes AlertOtherProShooters run once per shooter. Other enemies flagged by that call do not
    /// broadcast again.
    /// </summary>
    internal bool playerDetectionAlert;
    public bool isGunEquipped;
    
    /// <summary>
    /// Origin of both raycasts. LookTowardsPlayer turns it toward the player, which is what points
    /// the laser beam at him.
    /// </summary>
    public Transform rayCastPoint;
    
    /// <summary>
    /// Filled by VisibilityPoint and read again by Fire in the same tick to decide whether the shot
    /// deals damage.
    /// </summary>
    private RaycastHit hit;
    /// <summary>
    /// Filled by LaserHit. StartTimer reads it after its waits, and LookTowardsPlayer uses its
    /// point as the far end of the beam line.
    /// </summary>
    private RaycastHit laserHit;
    private Vector3 lookAtDirection;
    private Transform getCoverPoint;
    private Quaternion lookRotation;
    private Quaternion originalRot;
    private float randomDistance;
    private Vector3 tempVec;
    private Transform spine;

    /// <summary>
    /// Swapped by EquipRifleEvent: this object is hidden and m4GunHold is shown.
    /// </summary>
    public GameObject m4GunEquipped;
    public GameObject m4GunHold;
    public GameObject muzzleFlash;

    public AudioClip m4ShotSound;
    public AudioClip m4ReloadSound;

    public ProShooterState stateDecider;
    public ProShooterType proShooterType;
    public LaserShooterType laserShooterType;

    /// <summary>
    /// Rounds left before a reload. Start fills it to maxBulletCount and so does StartReloading
    /// when it finishes.
    /// </summary>
    public int bulletCount;
    private bool isReloading;
    /// <summary>
    /// True while StartWalking holds a point from GameManager.AssignPoint. It is cleared after the
    /// shooter reaches the point and waits there.
    /// </summary>
    private bool hasGotPoint;

    private Enemy_Behaviour[] otherEnemies;
    
    #endregion

    #region Laser Shooter Variables

    /// <summary>
    /// Time.time after which Fire may shoot again.
    /// </summary>
    public float nextFire;
    
    /// <summary>
    /// True while the StartTimer aim sequence is running or has fired for the current continuous
    /// contact of the beam with the player.
    /// </summary>
    private bool coroutineStarted;
    
    /// <summary>
    /// Layers that the laser raycast in LaserHit can hit.
    /// </summary>
    public LayerMask layerMask;

    #endregion
    

    /// <summary>
    /// Caches the components and the player, then branches on isProShooter and isLaserShooter. Both
    /// of those branches return early, so shooters never get Col_Check set or the CheckPlayerType
    /// coroutine started. All other enemies fall through to the melee/gun setup, which is keyed by
    /// EnemyType.
    /// </summary>
    private void Start()
    {
        if (!isPointToPointMovement && !isProShooter && gameObject.name != "PatrolOfficer")
        {
            // Rolls a random weapon type for ordinary patrollers; point-to-point walkers, pro
            // shooters and the guards a camera sends (PatrolOfficer) keep their set type.
            // Random.Range with int bounds excludes the upper bound, so every State value can be
            // picked, e.g. four values give 0..3.
            EnemyType = (State) Random.Range(0, System.Enum.GetValues(typeof(State)).Length);
        }

        originalRot = transform.rotation;
        // Called after the weapon roll so that the hit colliders of the chosen weapon start
        // disabled. Weapon_Active turns them back on during an attack.
        Weapon_Disactive();
        if (hasPrisonKeys)
        {
            prisonKeys.SetActive(true);
        }
        
        Enemy_Anim = GetComponent<Animator>();
        spine = Enemy_Anim.GetBoneTransform(HumanBodyBones.UpperChest);
        
        lineRenderer = GetComponent<LineRenderer>();

        // Player is assigned only when a GameManager exists. Update, Fire and LaserHit all read
        // Player afterwards.
        if (GameManager.Instance)
        {
            Player = GameManager.Instance.Player.gameObject;
        }

        EnemyNav = GetComponent<UnityEngine.AI.NavMeshAgent>();
        EnemyNav.enabled = true;
        
        // Walk2D starts the patrol at Enemy_Destinations[0]. Any other start state freezes the
        // agent until something changes its speed.
        if (StartState == Enemy_StartState.Walk2D)
        {
            Enemy_Anim.SetTrigger("Alert");
            Des_No = 0;
            Enemy_CurrentState = Enemy_Behavior.Idle_Walk;
        }
        else
        {
            EnemyNav.speed = 0f;
        }

        if (isPointToPointMovement)
        {
            Enemy_Anim.SetTrigger("Alert");
        }

        EnemyHealth = 100f;
        if (isProShooter)
        {
            EnemyType = State.Unarmed;
            Enemy_CurrentState = Enemy_Behavior.ProShooter;
            m4GunEquipped.SetActive(true);
            EnemyNav.speed = 3f;
            EnemyNav.stoppingDistance = 10.0f;
            InvokeRepeating("Fire", 1.0f, 0.01f);
            bulletCount = maxBulletCount;
            
            stateDecider = (ProShooterState) Random.Range(0, System.Enum.GetValues(typeof(ProShooterState)).Length);
            proShooterType = (ProShooterType) Random.Range(0, System.Enum.GetValues(typeof(ProShooterType)).Length);

            if (stateDecider == ProShooterState.ShootWithoutCover)
            {
                SetStoppingDistance(15.0f);
            }
            else
            {
                SetStoppingDistance();
            }

            // Walkers patrol with stopping distance 0 at speed 1. Once the player is seen,
            // ResetValuesForProShooter restores speed 3 and the stopping distance that matches
            // stateDecider.
            if (proShooterType == ProShooterType.Walk)
            {
                StartCoroutine(StartWalking());
                SetStoppingDistance();
                EnemyNav.speed = 1.0f;
            }

            return;
        }
        else if (isLaserShooter)
        {
            EnemyType = State.Unarmed;
            Enemy_CurrentState = Enemy_Behavior.LaserShooters;
            EnemyNav.speed = 0.75f;
            SetStoppingDistance();
            Enemy_Anim.SetBool("SniperIdle", true);
            lineRenderer.positionCount = 2;
            InvokeRepeating("LaserHit", 0.1f, 0.02f);
            
            if (laserShooterType == LaserShooterType.Walker)
            {
                StartCoroutine(StartWalking(Enemy_Behavior.LaserShooters));
            }

            return;
        }
        else
        {
            // Turns on collision damage from the player's hands and bar for patrollers.
            Col_Check = true;
            
            // Enables the weapon object for the rolled type and sets the attack timing, the attack
            // name and the Animator "Blend" value (0, 0.25, 0.5 or 0.75). Rifle picks its object
            // with Weapon_No.
            switch (EnemyType)
            {
                case State.Unarmed:
                    
                    Attack_Time = 1.25f;
                    Enemy_Attack = "Punch";
                    Enemy_Anim.SetFloat("Blend", 0.0f);
                    break;
                
                case State.Knife_Or_Rod:
                    
                    Knife_Bat.SetActive(true);
                    Attack_Time = 1.0f;
                    Enemy_Attack = "BatAttack";
                    Enemy_Anim.SetFloat("Blend", 0.25f);
                    break;
                
                case State.Pistol:
                    
                    Pistol.SetActive(true);
                    Attack_Time = 1.75f;
                    Enemy_Attack = "PistolFire";
                    Enemy_Anim.SetFloat("Blend", 0.50f);
                    break;
                
                case State.Rifle:
                    
                    Rifle[Weapon_No].SetActive(true);
                    Attack_Time = 1.75f;
                    Enemy_Attack = "RifleFire";
                    Enemy_Anim.SetFloat("Blend", 0.75f);
                    break;

            }
        }
        // Only the object named PatrolOfficer gets Map_Marker as its map sprite.
        if (gameObject.name == "PatrolOfficer")
        {
            gameObject.GetComponent<MapMarker>().markerSprite = Map_Marker;
        }
        StartCoroutine(CheckPlayerType());
    }

    /// <summary>
    /// Waits 1 second, then reads the level's player type. For policeMan it disables the box
    /// colliders on FC and on Enemy_E's second child, so Enemy_E needs at least two children, and
    /// it shows policaManLocator. Any other player type hides the locator.
    /// </summary>
    private IEnumerator CheckPlayerType()
    {
        yield return new WaitForSeconds(1f);
        if (GameManager.Instance.level)
        {
            if (GameManager.Instance.level.playerType ==
                FurtherLevelHandler.PlayerType.policeMan)
            {
                FC.GetComponent<BoxCollider>().enabled = false;
                Enemy_E.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
                policaManLocator.SetActive(true);    
            }
            else
            {
                policaManLocator.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Calls Alert after a quarter-second delay.
    /// </summary>
    private IEnumerator Alert_Me()
    {
        yield return new WaitForSeconds(0.25f);
        Alert();
    }

    /// <summary>
    /// Runs the patroller logic every frame; shooters leave at once because InvokeRepeating drives
    /// them. The order is point-to-point walking, the proximity alert, patrol or investigating a
    /// sound, the chase and attack, running speed, and finally the backward push.
    /// </summary>
    private void Update()
    {
        // If the game is over, return out of the functions.
        if (GameManager.Instance && GameManager.Instance.playerCharacter.PlayerDead)
            return;

        if (isProShooter || isLaserShooter)
        {
            return;
        }

        // Sets the walk and the destination again on every frame. Beyond 8 units it calls
        // ShowPlayerDetectedBar with true, and within 8 units with false. When the call reports
        // detection, the enemy alerts and leaves this mode, so later frames take the normal path.
        // The return skips everything else while this mode lasts.
        if (isPointToPointMovement)
        {
            EnemyNav.speed = 2.0f;
            EnemyCurrentState_Var = 0.5f;
            EnemyNav.SetDestination(destinationPoint.position);
            Enemy_CurrentState = Enemy_Behavior.Idle_Walk;

            if (Vector3.Distance(transform.position, Player.transform.position) > 8.0f)
            {
                if (GameManager.Instance)
                {
                    playerDetected = GameManager.Instance.ShowPlayerDetectedBar(0.002f, true);
                }

                if (playerDetected)
                {
                    Alert();
                    isPointToPointMovement = false;
                }
            }
            else
            {
                if (GameManager.Instance)
                {
                    playerDetected = GameManager.Instance.ShowPlayerDetectedBar(0.002f, false);
                }
            }

            return;
        }

        // A dead enemy (Death_Chk) or a missing Player skips all of the logic below.
        if (Player && !Death_Chk)
        {
            // The proximity checks run only while the enemy is not already alerted, running or
            // attacking, is not First_Enemy, and is not grabbed from behind.
            if (!First_Enemy && Enemy_CurrentState != Enemy_Behavior.Alert &&
                Enemy_CurrentState != Enemy_Behavior.Running &&
                Enemy_CurrentState != Enemy_Behavior.Attack && !enemyGrabbedFromBehind)
            {
                // Alerts when the player is within 1.5 units and the agent can reach him
                // (PathComplete), so a player on an unreachable part of the navmesh does not
                // trigger it. Stopping all coroutines also cancels a pending StayIdle_Turn.
                if (Vector3.Distance(gameObject.transform.position, Player.transform.position) < 1.5f &&
                    !enemyGrabbedFromBehind)
                {
                    UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
                    EnemyNav.CalculatePath(Player.transform.position, path);

                    if (path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete)
                    {
                        // Stop all corutine.
                        StopAllCoroutines();

                        if (!stealthScenario)
                        {
                            if (!EnemyBeingGrabbed)
                            {
                                print("Idr Alert mei");
                                Alert();
                                EnemyCurrentState_Var = 0f;
                                Enemy_CurrentState = Enemy_Behavior.Alert;
                            }
                        }
                    }
                }

                // Without Enemy_E, the alert radius widens to 2.5 units and the same reachability
                // test applies.
                if (Enemy_E == null)
                {
                    if (Vector3.Distance(gameObject.transform.position, Player.transform.position) < 2.5f &&
                        !enemyGrabbedFromBehind)
                    {
                        UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
                        EnemyNav.CalculatePath(Player.transform.position, path);

                        if (path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete)
                        {
                            // Stop all corutine.
                            StopAllCoroutines();

                            if (!stealthScenario)
                            {
                                if (!enemyGrabbedFromBehind)
                                {
                                    Alert();
                                    EnemyCurrentState_Var = 0f;
                                    Enemy_CurrentState = Enemy_Behavior.Alert;
                                }
                            }
                        }
                    }
                }

                // While the path still has more than 0.1 units left, the enemy walks at speed 1.
                // On arrival in Idle_Walk it starts StayIdle_Turn and switches to Idle, so the
                // coroutine starts once per arrival. Starting it by name lets Enemy_Called stop it
                // by name.
                if (StartState == Enemy_StartState.Walk2D && !EnemyHeard)
                {
                    if (EnemyNav.isActiveAndEnabled && EnemyNav.remainingDistance > 0.1f)
                    {
                        EnemyNav.speed = 1f;
                        EnemyCurrentState_Var = 0.5f;
                    }
                    else if (Enemy_CurrentState == Enemy_Behavior.Idle_Walk)
                    {
                        StartCoroutine("StayIdle_Turn");
                        Walk_Chk = false;
                        Enemy_CurrentState = Enemy_Behavior.Idle;
                    }
                }

                // Walks to the sound until within 1 unit, then stops. Walk_Chk, set by
                // MoveTowardSound, makes only the first arrival schedule OpenEyes after 1.5
                // seconds, because it is cleared right afterwards.
                if (EnemyHeard)
                {
                    if (EnemyNav.isActiveAndEnabled && EnemyNav.remainingDistance > 1f)
                    {
                        EnemyNav.speed = 1f;
                        EnemyCurrentState_Var = 0.5f;
                    }
                    else
                    {
                        if (Walk_Chk)
                        {
                            if (!stealthScenario)
                            {
                                if (!enemyGrabbedFromBehind)
                                {
                                    Invoke("OpenEyes", 1.5f);    
                                }
                            }
                        }

                        EnemyCurrentState_Var = 0f;
                        EnemyNav.speed = 0f;
                        Walk_Chk = false;
                        Enemy_CurrentState = Enemy_Behavior.Idle;
                    }
                }
            }

            // In Alert, Running or Attack the agent follows the player on every frame and faces
            // the player's look-at point.
            if (EnemyNav.isActiveAndEnabled)
            {
                if (Enemy_CurrentState == Enemy_Behavior.Alert ||
                    Enemy_CurrentState == Enemy_Behavior.Running ||
                    Enemy_CurrentState == Enemy_Behavior.Attack)
                {
                    EnemyNav.SetDestination(Player.transform.position);
                    gameObject.transform.LookAt(Player.GetComponent<FPSPlayer>().fpsPlayerLookAtPoint);

                    RaycastHit h;
                    // The downward ray only draws a debug line and changes no state.
                    if (Physics.Raycast(transform.position, -Vector3.up, out h))
                    {
                        Debug.DrawLine(transform.position, h.collider.gameObject.transform.position);
                    }

                    // Inside Enemys_Distance the enemy attacks once, through the Attacking gate.
                    // Pistol users then set both the stopping distance and the attack distance to
                    // 4.5 and rifle users to 7.5, so they hold position at that range.
                    if (EnemyNav.remainingDistance < Enemys_Distance)
                    {
                        if (!stealthScenario)
                        {
                            if (Attacking)
                            {
                                EnemyAttack();
                                Attacking = false;
                            }
                        }

                        switch (EnemyType)
                        {
                            case State.Pistol:
                                EnemyNav.stoppingDistance = 4.5f;
                                Enemys_Distance = 4.5f;
                                break;
                            
                            case State.Rifle:
                                EnemyNav.stoppingDistance = 7.5f;
                                Enemys_Distance = 7.5f;
                                break;
                        }
                    }
                    else
                    {
                        // Out of range, the enemy arms Attacking again and runs after the player.
                        // Gun users shrink both distances by 0.02 per frame while the stopping
                        // distance is above 1. For example, a rifle user at 7.5 needs about 325
                        // such frames to close to 1.
                        if (!stealthScenario)
                        {
                            Attacking = true;
                            StopAllCoroutines();
                            Run_Behind_Player();
                            Enemy_CurrentState = Enemy_Behavior.Running;
                            EndFlash();
                            Distance_Chk = true;
                        }

                        if (EnemyType == State.Pistol || EnemyType == State.Rifle)
                        {
                            if (EnemyNav.stoppingDistance > 1)
                            {
                                EnemyNav.stoppingDistance -= 0.02f;
                                Enemys_Distance -= 0.02f;
                            }
                        }
                    }
                }
            }

            if (Enemy_CurrentState == Enemy_Behavior.Running)
            {
                EnemyNav.speed = 3f;
            }

            if (Back)
            {
                gameObject.transform.Translate(Vector3.back * 1f * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Clears the animation bools and enters the Attacking state before starting the Attack
    /// coroutine.
    /// </summary>
    private void EnemyAttack()
    {
        Diactive_AllAnimationBools();
        Enemy_CurrentState = Enemy_Behavior.Attacking;
        StartCoroutine(Attack());
    }

    /// <summary>
    /// Does nothing while Back is pushing the enemy away.
    /// </summary>
    private void Enemy_Run()
    {
        if (!Back)
        {
            StopAllCoroutines();
            Run_Behind_Player();
            Enemy_CurrentState = Enemy_Behavior.Running;
        }
    }

    /// <summary>
    /// Enables the hit colliders of the current weapon (both hands for Unarmed, the knife or bat
    /// for Knife_Or_Rod) and plays EnemySounds[3] or [4]. Pistol and Rifle are not handled here.
    /// </summary>
    public void Weapon_Active()
    {
        switch (EnemyType)
        {
            case State.Unarmed:
                
                Hand1.GetComponent<BoxCollider>().enabled = true;
                Hand2.GetComponent<BoxCollider>().enabled = true;
                Play_Sound(EnemySounds[3]);
                break;
            
            case State.Knife_Or_Rod:
                
                Knife_Bat.GetComponent<BoxCollider>().enabled = true;
                Play_Sound(EnemySounds[4]);
                break;
        }
    }

    /// <summary>
    /// Counterpart of Weapon_Active. It disables the same colliders without playing a sound.
    /// </summary>
    public void Weapon_Disactive()
    {
        switch (EnemyType)
        {
            case State.Unarmed:
                Hand1.GetComponent<BoxCollider>().enabled = false;
                Hand2.GetComponent<BoxCollider>().enabled = false;
                break;
            
            case State.Knife_Or_Rod:
                Knife_Bat.GetComponent<BoxCollider>().enabled = false;
                break;
        }
    }

    /// <summary>
    /// The condition groups as (a player hand or Bar whose root is tagged Player, with Col_Check
    /// set) or (a "Bullet(Clone)", with this object not named "mixamorig:Head"). Bullets are
    /// therefore not gated by Col_Check. Hands deal 20 damage and the bar and bullets deal 25; a
    /// bullet also halts the agent until Return_Collision runs.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if ((collision.gameObject.name == "mixamorig:RightHand" ||
            collision.gameObject.name == "mixamorig:LeftHand" ||
            collision.gameObject.name == "Bar") &&
            collision.gameObject.transform.root.tag == "Player" &&
            Col_Check ||
            collision.gameObject.name == "Bullet(Clone)" && gameObject.name != "mixamorig:Head")
        {
            Col_Check = false;

            switch (collision.gameObject.name)
            {
                case "mixamorig:RightHand":
                    
                    Enemy_Heatlh(20f, "Hand");
                    print("right hand punch");
                    if (SoundController.instance)
                    {
                        SoundController.instance.PlayPunchSound();
                    }
                    break;
                
                case "Bar":
                    
                    Enemy_Heatlh(25f, "Bar");
                    break;
                
                case "Bullet(Clone)":
                    
                    Enemy_Heatlh(25f, "Bullet");
                    EnemyNav.speed = 0f;
                    break;

                case "mixamorig:LeftHand":
                    
                    Enemy_Heatlh(20f, "Hand");
                    if (SoundController.instance)
                    {
                        SoundController.instance.PlayPunchSound();
                    }
                    print("Left Hand");
                    break;
                
                default:
                    
                    break;
            }

            // The right hand's and the bar's collider are switched off after a hit, so one swing
            // damages once. The left hand's collider stays on.
            if (collision.gameObject.name == "mixamorig:RightHand" || 
                collision.gameObject.name == "Bar")
            {
                collision.gameObject.GetComponent<BoxCollider>().enabled = false;   
            }

            StartCoroutine(Return_Collision());
        }
    }

    /// <summary>
    /// Any separation from a hand or the bar reopens damage, even before Return_Collision runs.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name == "mixamorig:RightHand" ||
            collision.gameObject.name == "mixamorig:LeftHand" ||
            collision.gameObject.name == "Bar")
        {
            Col_Check = true;
        }
    }

    /// <summary>
    /// Sets the speed back to 3 whatever it was before the hit, which also ends the halt caused by
    /// a bullet.
    /// </summary>
    private IEnumerator Return_Collision()
    {
        yield return new WaitForSeconds(0.15f);
        EnemyNav.speed = 3f;
        Col_Check = true;
    }

    private IEnumerator MoveBack()
    {
        yield return new WaitForSeconds(0.5f);
        Back = false;
    }

    /// <summary>
    /// Pauses at the waypoint for 6.5 seconds on level 0 and 4.5 seconds on other levels, then
    /// moves to the next destination and wraps at the end. With three destinations the order is
    /// 0→1→2→0. A Victim keeps its index and destination but still returns to Idle_Walk.
    /// </summary>
    private IEnumerator StayIdle_Turn()
    {
        EnemyNav.speed = 0f;
        EnemyCurrentState_Var = 0f;
        if (GameManager.Instance.levelNo == 0)
        {
            yield return new WaitForSeconds(6.5f);    
        }
        else
        {
            yield return new WaitForSeconds(4.5f);
        }

        if (Des_No != Enemy_Destinations.Length - 1 && !Victim)
        {
            Des_No++;
            
            if (EnemyNav.isActiveAndEnabled)
            {
                EnemyNav.SetDestination(Enemy_Destinations[Des_No].transform.position);
            }
        }
        else if (!Victim)
        {
            Des_No = 0;
            
            if (EnemyNav.isActiveAndEnabled)
            {
                EnemyNav.SetDestination(Enemy_Destinations[0].transform.position);
            }
        }

        Enemy_CurrentState = Enemy_Behavior.Idle_Walk;
    }

    /// <summary>
    /// Plays the left or right turn. EnemyBeingGrabbed then blocks the proximity alert in Update
    /// and the re-enabling in OpenEyes.
    /// </summary>
    public void EnemyTurn(string Side)
    {
        if (Side == "Left")
        {
            Enemy_Anim.SetTrigger("TurnL");
        }
        else if (Side == "Right")
        {
            Enemy_Anim.SetTrigger("TurnR");
        }

        EnemyBeingGrabbed = true;
    }

    /// <summary>
    /// Plays the wall-grab side animation, stops all coroutines and turns off Hand1, the knife or
    /// bat and this enemy's own box collider, so the enemy can no longer deal or take collision
    /// hits.
    /// </summary>
    public void EnmeyGrabbed_Wall(string Side)
    {
        if (Side == "Left")
        {
            Enemy_Anim.SetTrigger("A_Left");
        }
        else if (Side == "Right")
        {
            Enemy_Anim.SetTrigger("A_Right");
        }

        EnemyGrabbed = true;
        StopAllCoroutines();
        Hand1.GetComponent<BoxCollider>().enabled = false;
        Knife_Bat.GetComponent<BoxCollider>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;
        Enemy_Grabbed();
    }

    public void Enemy_Grabbed()
    {
        EnemyGrabbed = false;
    }

    /// <summary>
    /// Snaps the enemy's local height to the player's after unparenting it, schedules
    /// Destroy_Assinated in 1.5 seconds, and resets the player's button state.
    /// </summary>
    public void Grab_Fall()
    {
        // Enemy detach from player.
        gameObject.transform.parent = null;
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,
            Player.gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        Invoke("Destroy_Assinated", 1.5f);
        Player.GetComponent<Player_BehaviourController>().Btn_PressedChk = false;
        Player.GetComponent<Player_BehaviourController>().PlayerBehaviour_OnBtnReleased();
    }

    public void StealthTakeDown()
    {
        gameObject.transform.LookAt(Player.transform);
        Enemy_Anim.SetTrigger("StealthAttack");
    }

    /// <summary>
    /// Disables every collider of the enemy before the takedown animation, so no hit can land
    /// during it.
    /// </summary>
    public void EnemyGrabbedFromBehind()
    {
        gameObject.GetComponent<Collider>().enabled = false;
        Hand1.GetComponent<BoxCollider>().enabled = false;
        Hand2.GetComponent<BoxCollider>().enabled = false;
        Knife_Bat.GetComponent<BoxCollider>().enabled = false;
        Enemy_Anim.SetTrigger("TakeDownFromBehind");
    }

    public void EnemyKickedSoundEvent()
    {
        Play_Sound(EnemySounds[0]);   
    }
    
    public void EnemyDeadSoundEvent()
    {
        Play_Sound(EnemySounds[2]);   
    }

    /// <summary>
    /// Ignored once Alert_Chk is set. The agent and the hit colliders are switched off while the
    /// "Heard" animation plays, the pending StayIdle_Turn is cancelled by name, and after 1.5
    /// seconds MoveTowardSound walks the enemy to S_Obj.
    /// </summary>
    public void Enemy_Called(GameObject S_Obj)
    {
        if (Alert_Chk)
            return;

        EnemyNav.enabled = false;
        Enemy_CurrentState = Enemy_Behavior.Idle;
        StopCoroutine("StayIdle_Turn");
        Enemy_Anim.SetTrigger("Heard");
        Sound_Obj = S_Obj;
        Invoke("MoveTowardSound", 1.5f);
        Knife_Bat.GetComponent<Collider>().enabled = false;
        Hand1.GetComponent<Collider>().enabled = false;
        Hand2.GetComponent<Collider>().enabled = false;
        Invoke("Play_EnemyWallSound", 0.35f);
        SoundCall = true;
    }

    /// <summary>
    /// Runs 1.5 seconds after Enemy_Called, so Sound_Obj must still exist by then. It turns the
    /// agent back on and sets EnemyHeard and Walk_Chk, which hands control to the sound branch of
    /// Update. Sources other than "Rock(Clone)" also set Called and hide FC and Enemy_E until
    /// OpenEyes shows them again.
    /// </summary>
    public void MoveTowardSound()
    {
        EnemyNav.enabled = true;
        EnemyHeard = true;
        EnemyNav.speed = 1f;
        EnemyCurrentState_Var = 0.5f;
        EnemyNav.SetDestination(Sound_Obj.transform.position);
        Enemy_CurrentState = Enemy_Behavior.Idle_Walk;
        Walk_Chk = true;

        if (Sound_Obj.name != "Rock(Clone)")
        {
            Called = true;
        }

        if (Sound_Obj.name != "Rock(Clone)")
        {
            FC.SetActive(false);
            Enemy_E.SetActive(false);
        }
        
        if (!SoundCall)
        {
            Invoke("Play_EnemyWallSound", 0.45f);
            SoundCall = false;
        }
    }

    /// <summary>
    /// Shows Enemy_E and FC again after a sound investigation, but not while the enemy is being
    /// grabbed.
    /// </summary>
    private void OpenEyes()
    {
        if (!EnemyBeingGrabbed)
        {
            print("mei idr hun");
            Enemy_E.SetActive(true);
            FC.SetActive(true);
        }
    }

    /// <summary>
    /// Called from Fire on every tick. The return value is only this tick's visibility, while the
    /// reaction below runs on every tick after the player was first seen, even when he is out of
    /// the ray.
    /// </summary>
    private bool VisibilityPoint()
    {
        // The ray follows the body's forward direction, so the shooter has to face the player. A
        // hit on anything else, or no hit, clears isPlayerVisible.
        if (Physics.Raycast(rayCastPoint.position, transform.forward, out hit, rayCastDetectorRange))
        {
            Debug.DrawRay(rayCastPoint.position, transform.forward * rayCastDetectorRange, Color.blue);

            if (hit.collider.gameObject.GetComponent<FPSPlayer>())
            {
                isPlayerVisible = true;
            }
            else
            {
                isPlayerVisible = false;
            }
        }
        else
        {
            isPlayerVisible = false;
        }

        if (isPlayerSeen)
        {
            // If this enemy see the player, make the gun visible and equip it.
            if (!isGunEquipped)
            {
                Enemy_Anim.SetTrigger("EquipRifle");
                isGunEquipped = true;
            }
            
            // If the player got detected, alert the other pro shooters.
            if (!playerDetectionAlert)
            {
                AlertOtherProShooters();
                playerDetectionAlert = true;
            }

            // Start the appropriate action based on the state.
            if (stateDecider == ProShooterState.ShootWithoutCover)
            {
                SeePlayer();
            }
            else if (stateDecider == ProShooterState.TakeCover)
            {
                // TakeCover needs a PointManager. Without one, this branch does nothing and the
                // shooter keeps its place.
                if (PointManager.instance)
                {
                    if (!isCoverPointAssigned)
                    {
                        // Decide the cover point to take.
                        getCoverPoint = PointManager.instance.AssignAlertPoint();
                    }

                    if (getCoverPoint)
                    {
                        isCoverPointAssigned = true;
                        TakeCoverAndShoot();
                    }
                    else
                    {
                        // If there is no cover point available.
                        stateDecider = ProShooterState.ShootWithoutCover;
                    }
                }
            }
        }

        return isPlayerVisible;
    }

    /// <summary>
    /// Runs every 0.01 seconds. On the first sight, a tick only equips the rifle and fires nothing.
    /// Later ticks shoot when nextFire has passed and the shooter is neither walking nor crouched,
    /// dealing 1 damage per shot that hits the player while not reloading.
    /// </summary>
    private void Fire()
    {
        if (Death_Chk || GameManager.Instance.playerCharacter.PlayerDead)
        {
            print("died");
            Enemy_Anim.SetBool("Firing", false);
            Enemy_Anim.SetBool("WalkWithRifle", false);
            return;
        }
        
        if (VisibilityPoint())
        {
            if (!isGunEquipped)
            {
                Enemy_Anim.SetTrigger("EquipRifle");
                isGunEquipped = true;
            }
            else
            {
                if (Time.time > nextFire)
                {
                    if (!isWalking && !isCrouched)
                    {
                        // Counts the round before damage is applied. The shot that empties the
                        // magazine starts the reload, which sets isReloading at once, so that shot
                        // deals no damage. With 500 rounds, shots 1 to 499 hurt and the 500th
                        // starts a 3-second pause.
                        Reload();
                        nextFire = fireRate + Time.time;
                        if (!isPlayerSeen)
                        {
                            isPlayerSeen = true;
                        }
                        Enemy_Anim.SetBool("Firing", true);

                        if (hit.collider)
                        {
                            if (hit.collider.gameObject.GetComponent<FPSPlayer>() && !isReloading)
                            {
                                if (GameManager.Instance)
                                {
                                    GameManager.Instance.ReceiveDamage(1.0f);
                                }
                            }
                        }
                    }
                }
            }
        }

        // While standing, the shooter turns toward the player on the horizontal plane only, so it
        // does not tilt up or down.
        if (isPlayerSeen && !isWalking)
        {
            lookAtDirection = (Player.transform.position - transform.position).normalized;
            lookRotation = Quaternion.LookRotation(new Vector3(lookAtDirection.x, 0.0f, lookAtDirection.z));
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5.0f);
        }
    }

    /// <summary>
    /// Does nothing during a reload, so bulletCount cannot go below 0 from this call.
    /// </summary>
    private void Reload()
    {
        if (isReloading)
            return;
        
        bulletCount--;
        
        if (bulletCount <= 0)
        {
            StartCoroutine(StartReloading());
        }
    }

    /// <summary>
    /// Blocks damage for reloadTime seconds (3 by default) and then refills the magazine.
    /// </summary>
    private IEnumerator StartReloading(float reloadTime = 3.0f)
    {
        isReloading = true;
        Enemy_Anim.SetTrigger("Reload");
        GetComponent<AudioSource>().PlayOneShot(m4ReloadSound);
        yield return new WaitForSeconds(reloadTime);
        isReloading = false;
        bulletCount = maxBulletCount;
        StopCoroutine(StartReloading());
    }
    
    public void EquipRifleEvent()
    {
        m4GunEquipped.SetActive(false);
        m4GunHold.SetActive(true);
    }
    
    /// <summary>
    /// A state of 1 shows the flash and plays the shot sound; 0 hides it. Laser shooters only
    /// toggle the object, and other shooters also play or stop its ParticleSystem. Nothing happens
    /// while walking.
    /// </summary>
    private void ShowMuzzleFlash(int state)
    {
        if (isWalking)
            return;

        if (Enemy_CurrentState == Enemy_Behavior.LaserShooters)
        {
            if (state == 1)
            {
                GetComponent<AudioSource>().PlayOneShot(m4ShotSound);
                muzzleFlash.SetActive(true);
            }
            else if (state == 0)
            {
                muzzleFlash.SetActive(false);
            }
        }
        else
        {
            if (state == 1)
            {
                GetComponent<AudioSource>().PlayOneShot(m4ShotSound);
                muzzleFlash.SetActive(true);
                muzzleFlash.GetComponent<ParticleSystem>().Play();
            }
            else if (state == 0)
            {
                muzzleFlash.GetComponent<ParticleSystem>().Stop();
                muzzleFlash.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The square root of sqrMagnitude is the distance to the player. With a stopping distance of
    /// 15, a player 20 units away makes the shooter walk, and one 12 units away makes it stop so
    /// Fire can shoot. Walking also drops the firing and laser-aim animations.
    /// </summary>
    private void SeePlayer(Enemy_Behavior enemyBehaviour = Enemy_Behavior.ProShooter)
    {
        if (enemyBehaviour == Enemy_Behavior.LaserShooters)
        {
            if (laserShooterType == LaserShooterType.StaticShooters)
            {
                return;
            }
        }
        
        if (Mathf.Sqrt((Player.transform.position - transform.position).sqrMagnitude) >= EnemyNav.stoppingDistance)
        {
            isWalking = true;
            EnemyNav.SetDestination(Player.transform.position);
            EnemyNav.isStopped = false;
        }
        else
        {
            isWalking = false;
            EnemyNav.isStopped = true;
        }

        if (enemyBehaviour == Enemy_Behavior.ProShooter)
        {
            Enemy_Anim.SetBool("WalkWithRifle", isWalking);
        }
        else if(enemyBehaviour == Enemy_Behavior.LaserShooters)
        {
            EnemyNav.speed = 2.0f;
            Enemy_Anim.SetFloat("LaserWalkValue", 1.0f);
            Enemy_Anim.SetBool("SniperWalk", isWalking);
        }

        if (isWalking)
        {
            Enemy_Anim.SetBool("Firing", false);
            ReadyForLaserHit(false);
        }
    }

    /// <summary>
    /// Walks until within 0.5 units of the cover point. On arrival the crouch cycle starts once.
    /// </summary>
    private void TakeCoverAndShoot()
    {
        if (Mathf.Sqrt((getCoverPoint.position - transform.position).sqrMagnitude) >= 0.5f)
        {
            isWalking = true;
            EnemyNav.SetDestination(getCoverPoint.position);
            EnemyNav.isStopped = false;
        }
        else
        {
            isWalking = false;
            EnemyNav.isStopped = true;

            if (!isCrouching)
            {
                StartCoroutine(CrouchState());
                isCrouching = true;
            }
        }

        Enemy_Anim.SetBool("WalkWithRifle", isWalking);

        if (isWalking)
        {
            Enemy_Anim.SetBool("Firing", false);
        }
    }

    /// <summary>
    /// Firing is always set opposite to the crouch, so a crouched shooter shows no firing
    /// animation.
    /// </summary>
    private void Crouch(bool state)
    {
        isCrouched = state;
        Enemy_Anim.SetBool("Crouch", state);
        Enemy_Anim.SetBool("Firing", !state);
    }

    /// <summary>
    /// Alternates 4 seconds crouched with 10 seconds standing until the enemy dies. Fire shoots
    /// only in the standing windows.
    /// </summary>
    private IEnumerator CrouchState()
    {
        while (!Death_Chk)
        {
            Crouch(true);
            yield return new WaitForSeconds(4.0f);
            
            Crouch(false);
            yield return new WaitForSeconds(10.0f);
        }

        StopCoroutine(CrouchState());
    }

    /// <summary>
    /// Flags every active Enemy_Behaviour that has not been alerted yet, including patrollers and
    /// this shooter itself. Their own playerDetectionAlert is set as well, so none of them
    /// broadcast again.
    /// </summary>
    private void AlertOtherProShooters()
    {
        otherEnemies = FindObjectsOfType<Enemy_Behaviour>();

        foreach (Enemy_Behaviour enemy in otherEnemies)
        {
            if (!enemy.playerDetectionAlert)
            {
                enemy.isPlayerSeen = true;
                enemy.playerDetectionAlert = true;
            }
        }
    }

    /// <summary>
    /// After 2 seconds, loops once per frame until the player is seen. It asks GameManager for a
    /// point and retries on the next frame if none is given, walks there, and when within 0.5 units
    /// frees the point, waits 2 seconds and asks again. Afterwards it restores the combat settings
    /// for its kind of shooter.
    /// </summary>
    private IEnumerator StartWalking(Enemy_Behavior enemyBehaviour = Enemy_Behavior.ProShooter)
    {
        yield return new WaitForSeconds(2.0f);

        while (!isPlayerSeen)
        {
            if (!hasGotPoint)
            {
                if (GameManager.Instance)
                {
                    pointToMove = GameManager.Instance.AssignPoint(transform);
                }

                if (pointToMove)
                {
                    hasGotPoint = true;
                }
            }
            else
            {
                EnemyNav.SetDestination(pointToMove.position);

                if (enemyBehaviour == Enemy_Behavior.ProShooter)
                {
                    Enemy_Anim.SetBool("ProShooterWalk", true);
                }
                else if (enemyBehaviour == Enemy_Behavior.LaserShooters)
                {
                    Enemy_Anim.SetBool("SniperWalk", true);
                }
                
                if (pointToMove)
                {
                    if (EnemyNav.remainingDistance <= 0.5f)
                    {
                        if (GameManager.Instance)
                        {
                            GameManager.Instance.FreeAssignPoint(pointToMove);
                        }

                        EnemyNav.isStopped = true;
                        
                        if (enemyBehaviour == Enemy_Behavior.ProShooter)
                        {
                            Enemy_Anim.SetBool("ProShooterWalk", false);
                        }
                        else if (enemyBehaviour == Enemy_Behavior.LaserShooters)
                        {
                            Enemy_Anim.SetBool("SniperWalk", false);
                        }

                        yield return new WaitForSeconds(2.0f);

                        hasGotPoint = false;
                        EnemyNav.isStopped = false;
                    }
                }
            }

            if (isPlayerSeen)
            {
                print("Hello");
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        if (enemyBehaviour == Enemy_Behavior.ProShooter)
        {
            ResetValuesForProShooter();
        }
        else if (enemyBehaviour == Enemy_Behavior.LaserShooters)
        {
            SetStoppingDistance(15.0f);
        }
        
        StopCoroutine(StartWalking());
    }

    private void ResetValuesForProShooter()
    {
        EnemyNav.speed = 3.0f;
        Enemy_Anim.SetBool("ProShooterWalk", false);
        
        if (stateDecider == ProShooterState.ShootWithoutCover)
        {
            SetStoppingDistance(15.0f);
        }
        else
        {
            SetStoppingDistance();
        }
    }

    /// <summary>
    /// Called without an argument it sets 0, which makes the agent walk all the way to its target.
    /// </summary>
    private void SetStoppingDistance(float val = 0.0f)
    {
        EnemyNav.stoppingDistance = val;
    }

    private void ReadyForLaserHit(bool state = true)
    {
        Enemy_Anim.SetBool("LaserAim", state);
    }

    /// <summary>
    /// Runs every 0.02 seconds and cancels its own repetition once the enemy or the player is dead.
    /// A ray that hits nothing changes no flag; only a hit on something other than the player
    /// cancels the aim.
    /// </summary>
    private void LaserHit()
    {
        if (Death_Chk || (Player.GetComponent<PlayerCharacter>() && Player.GetComponent<PlayerCharacter>().PlayerDead))
        {
            print("died");
            CancelInvoke("LaserHit");
            return;
        }
        
        if (Physics.Raycast(rayCastPoint.position, rayCastPoint.forward, out laserHit, hitmanRange, layerMask))
        {
            Debug.DrawRay(rayCastPoint.position, rayCastPoint.forward * hitmanRange, Color.blue);

            if (laserHit.collider && laserHit.collider.gameObject.GetComponent<FPSPlayer>())
            {
                isPlayerVisible = true;
                isPlayerSeen = true;

                // Starts the aim timer only once; coroutineStarted is cleared when the aim ends
                // without the player in the beam, or when the beam loses him.
                if (!coroutineStarted)
                {
                    StartCoroutine("StartTimer");
                    coroutineStarted = true;
                }
            }
            else
            {
                // The beam lost the player: the aim timer is cancelled and may start again.
                StopCoroutine("StartTimer");
                coroutineStarted = false;
                ReadyForLaserHit(false);
            }
        }

        // Once the player is seen, the shooter turns toward him, keeps the beam aimed and, if it
        // is a walker, closes in, even while the beam is blocked.
        if (isPlayerSeen)
        {
            // If the player got detected, alert the other pro shooters.
            if (!playerDetectionAlert)
            {
                AlertOtherProShooters();
                playerDetectionAlert = true;
            }
            
            LookTowardsPlayer();
            SeePlayer(Enemy_Behavior.LaserShooters);
        }
    }

    /// <summary>
    /// Raises the aim after 2 seconds. If the beam is still on the player and the shooter is
    /// standing, it waits 2 more seconds and shoots, so one shot comes about 4 seconds after
    /// contact began. coroutineStarted stays true after the shot, so no new timer starts until the
    /// beam loses the player.
    /// </summary>
    private IEnumerator StartTimer()
    {
        yield return new WaitForSeconds(2.0f);
        ReadyForLaserHit();
        print("In Coroutine");
        if (laserHit.collider && laserHit.collider.gameObject.GetComponent<FPSPlayer>() && !isWalking)
        {
            print(gameObject.name);
            print(laserHit.collider.name);
            yield return new WaitForSeconds(2.0f);
            Enemy_Anim.SetTrigger("LaserShoot");
        }
        else
        {
            coroutineStarted = false;
            ReadyForLaserHit(false);
        }

        StopCoroutine(StartTimer());
    }

    /// <summary>
    /// Turns the body at a Slerp rate of 8, faster than the 5 used in Fire. It then aims
    /// rayCastPoint straight at the player, so the next raycast follows him, and draws the beam
    /// from the origin to the last laser hit point.
    /// </summary>
    private void LookTowardsPlayer()
    {
        lookAtDirection = (Player.transform.position - transform.position).normalized;
        lookRotation = Quaternion.LookRotation(new Vector3(lookAtDirection.x, 0.0f, lookAtDirection.z));
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 8.0f);

        rayCastPoint.LookAt(Player.transform.position);
        lineRenderer.SetPosition(0, rayCastPoint.position);
        lineRenderer.SetPosition(1, laserHit.point);
    }

    private void LateUpdate()
    {
        if (isPlayerSeen)
        {
        }
    }
}
