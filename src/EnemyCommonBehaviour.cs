using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// What every enemy shares: its weapon type, state, health, sight objects, weapons and sounds, and
/// the alert, chase, attack and death that Enemy_Behaviour drives.
/// </summary>
public class EnemyCommonBehaviour : MonoBehaviour
{
    #region Enum

    public enum State
    {
        Unarmed = 0,
        Knife_Or_Rod = 1,
        Pistol = 2,
        Rifle = 3
    }

    public enum Enemy_Behavior
    {
        Idle = 0,
        Idle_Walk = 1,
        Alert = 2,
        Running = 3,
        Attack = 4,
        Attacking = 5,
        ProShooter = 6,
        LaserShooters = 7
    }

    #endregion

    // What one attack of a guard, or a dog's bite, costs the player.
    public const float AttackDamage = 10f;

    public State EnemyType;
    public Enemy_Behavior Enemy_CurrentState;
    public bool isProShooter;
    public bool isLaserShooter;
    public bool First_Enemy;
    public bool Victim;
    public bool stealthScenario;
    public bool enemyGrabbedFromBehind;

    public GameObject FC;
    public GameObject Enemy_E;
    public GameObject policaManLocator;
    public GameObject Hand1;
    public GameObject Hand2;
    public GameObject Knife_Bat;
    public GameObject Pistol;
    public GameObject[] Rifle;
    public int Weapon_No;
    public GameObject[] Enemy_Destinations = new GameObject[0];
    public AudioClip[] EnemySounds;

    [HideInInspector] public GameObject Player;
    [HideInInspector] public Animator Enemy_Anim;
    [HideInInspector] public NavMeshAgent EnemyNav;
    [HideInInspector] public float EnemyHealth;
    [HideInInspector] public float EnemyCurrentState_Var;
    [HideInInspector] public float Enemys_Distance;
    [HideInInspector] public float Attack_Time;
    [HideInInspector] public string Enemy_Attack;
    [HideInInspector] public int Des_No;
    [HideInInspector] public bool Walk_Chk;
    [HideInInspector] public bool Alert_Chk;
    [HideInInspector] public bool Death_Chk;
    [HideInInspector] public bool Distance_Chk;

    protected void Awake()
    {
        // Patrollers head for their first destination from the start.
        if (Enemy_Destinations.Length > 0)
        {
            GetComponent<NavMeshAgent>().SetDestination(Enemy_Destinations[0].transform.position);
        }
    }

    /// <summary>
    /// Once only: the enemy drops its patrol or a noise it was turning to and chases the player.
    /// Shooters keep their own logic.
    /// </summary>
    public void Alert()
    {
        if (Alert_Chk || isProShooter || isLaserShooter)
            return;

        Alert_Chk = true;
        StopAllCoroutines();
        CancelInvoke();
        Enemy_CurrentState = Enemy_Behavior.Alert;
        EnemyNav.enabled = true;
        // Attack reach: 2 units with fists or a melee weapon, 4.5 with a pistol, 7.5 with a rifle.
        // The guard stops just inside it.
        Enemys_Distance = EnemyType == State.Pistol ? 4.5f : EnemyType == State.Rifle ? 7.5f : 2f;
        EnemyNav.stoppingDistance = Enemys_Distance - 0.25f;
        Run_Behind_Player();
    }

    public void Run_Behind_Player()
    {
        EnemyCurrentState_Var = 1f;
        Enemy_Anim.SetBool("Run", true);
    }

    /// <summary>
    /// Attacks every Attack_Time while the player stays within reach; each attack costs the
    /// player 10 health. Meanwhile the state is Attack, in which Enemy_Behaviour keeps facing and
    /// following the player. Out of reach, the enemy runs again.
    /// </summary>
    protected IEnumerator Attack()
    {
        Enemy_CurrentState = Enemy_Behavior.Attack;
        while (Vector3.Distance(transform.position, Player.transform.position) < Enemys_Distance)
        {
            Enemy_Anim.SetTrigger(Enemy_Attack);
            GameManager.Instance.ReceiveDamage(AttackDamage);
            yield return new WaitForSeconds(Attack_Time);
        }

        Enemy_CurrentState = Enemy_Behavior.Running;
    }

    /// <summary>
    /// A hit ("Hand", "Bar" or "Bullet") plays its reaction and alerts the enemy; health at 0
    /// kills it.
    /// </summary>
    public void Enemy_Heatlh(float damage, string by)
    {
        EnemyHealth -= damage;

        if (EnemyHealth > 0f)
        {
            Enemy_Anim.SetTrigger(by + "Hit");
            Alert();
        }
        else if (!Death_Chk)
        {
            Enemy_Anim.SetTrigger("Death");
            Destroy_Assinated();
        }
    }

    /// <summary>
    /// The end of a takedown and of every death: the enemy stops, takes no more hits, is counted
    /// down and is removed 5 s later.
    /// </summary>
    public void Destroy_Assinated()
    {
        Death_Chk = true;
        StopAllCoroutines();
        EnemyNav.enabled = false;
        foreach (Collider col in GetComponentsInChildren<Collider>(true))
        {
            col.enabled = false;
        }
        GameManager.Instance.EnemyKilled();
        Destroy(gameObject, 5f);
    }

    public void Play_Sound(AudioClip clip)
    {
        if (Constants.isSoundOn())
        {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }

    // Sound slot 1: the knock on the wall that called the enemy.
    public void Play_EnemyWallSound()
    {
        Play_Sound(EnemySounds[1]);
    }

    public void EndFlash()
    {
        foreach (ParticleSystem flash in GetComponentsInChildren<ParticleSystem>())
        {
            flash.Stop();
        }
    }

    public void Diactive_AllAnimationBools()
    {
        Enemy_Anim.SetBool("Run", false);
    }
}
