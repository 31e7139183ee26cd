/*
 * Drives an enemy dog with a NavMeshAgent and legacy Animation. It idles, or patrols the Des
 * waypoints in a loop, until the player comes within 6 units, and then chases the player. Within
 * 1.075 units it runs a repeating attack that enables its jaw collider every 3 seconds, and when
 * the player moves away that loop stops and the run resumes. Collisions from the player's hands, a
 * bar or a bullet lower its health; each hit pauses movement briefly, and at zero it plays the
 * fall, disables its collider and is destroyed 2.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.AI;

public class DogBehaviour : MonoBehaviour
{
    public enum StartBehviour
    {
        Idle,
        Walking,
    }

    public GameObject Player;
    public GameObject BloodEffect;
    public GameObject body;
    Animation Anim;
    public StartBehviour SB;
    NavMeshAgent Nav;
    /// <summary>
    /// Nothing in this class clears it once set, so an alerted dog keeps chasing.
    /// </summary>
    public bool Alert_Chk;
    bool Walk;
    /// <summary>
    /// True while within attack range; keeps Update from starting a second Attack loop each frame.
    /// </summary>
    bool Run_Chk;
    bool Col_Chk;
    bool Hit_Chk;
    bool Death_Chk;
    int Des_No;
    float health;
    public BoxCollider Jaw;
    /// <summary>
    /// Patrol waypoints; Walking mode needs at least one.
    /// </summary>
    public GameObject[] Des;
    /// <summary>
    /// Index 0 barks on alert and when the chase resumes, 1 plays on each attack, 2 on a non-fatal
    /// hit and 3 on death.
    /// </summary>
    public AudioClip[] DogSounds;

    AudioSource AS;

    // Use this for initialization
    void Start()
    {
        Player = GameObject.Find("Player");
        Anim = gameObject.GetComponent<Animation>();
        Nav = gameObject.GetComponent<NavMeshAgent>();
        Des_No = 0;
        Walk = true;
        Col_Chk = true;
        Debug.Log("des : " + Des_No);
        switch (SB)
        {
            case StartBehviour.Idle:
                // Integer Random.Range excludes 2, so each idle animation has an even chance.
                int R = Random.Range(0, 2);
                if (R == 0)
                    Anim.Play("IdleA");
                else
                    Anim.Play("ProneIdle");
                break;
            case StartBehviour.Walking:
                Anim.Play("Walk");
                Nav.SetDestination(Des[Des_No].transform.position);
                break;
        }
        health = 100;

        // Unparented so the dog's transform no longer follows its former parent's movement.
        gameObject.transform.parent = null;

        AS = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        float Dis = Vector3.Distance(gameObject.transform.position, Player.transform.position);

        if (Dis < 6 && !Alert_Chk)
        {
            Alert();
        }

        // Walk makes sure only one Stay_Idle starts per arrival; Stay_Idle sets it back once it
        // has picked the next waypoint. The agent halts at its stopping distance, so arrival
        // counts from there.
        if (SB == StartBehviour.Walking && Nav.remainingDistance <= Nav.stoppingDistance + 0.1f && Walk && !Alert_Chk)
        {
            StartCoroutine(Stay_Idle());
            Walk = false;
        }

        if (!Hit_Chk && !Death_Chk)
        {
            // Alert sets the stopping distance to this same 1.075, so the agent halts just where
            // the attack range begins.
            if (Dis < 1.075f && Alert_Chk)
            {
                if (!Run_Chk)
                {
                    StartCoroutine(Attack());
                }
                Run_Chk = true;
            }
            else if (Run_Chk && Dis > 1.075f)
            {
                // Ends the repeating Attack loop, and any pending Stay_Idle or Col_Return, before
                // the chase resumes.
                StopAllCoroutines();
                Anim.Play("Run");
                Anim["Run"].speed = 0.75f;
                Nav.speed = 3;
                Run_Chk = false;

                if (DogSounds.Length > 0 && Constants.isSoundOn() == true)
                {
                    AS.PlayOneShot(DogSounds[0]);
                }
            }

            if (Alert_Chk)
            {
                // The destination is refreshed every frame so the chase follows the player.
                Nav.SetDestination(Player.transform.position);
                gameObject.transform.LookAt(Player.transform.position);
            }
        }
        else
            Nav.speed = 0;
    }

    /// <summary>
    /// Plays the attack animation and sound and opens the jaw collider, then restarts itself after
    /// 3 seconds; it only ends through StopAllCoroutines in Update, Hit or death.
    /// </summary>
    IEnumerator Attack()
    {
        Anim.Play("Graze");

        if (DogSounds.Length > 0 && Constants.isSoundOn() == true)
        {
            AS.PlayOneShot(DogSounds[1]);
        }

        Active_Jaw();
        yield return new WaitForSeconds(3f);
        StartCoroutine(Attack());
    }

    public void Alert()
    {
        Walk = false;
        Anim.Play("Run");
        Anim["Run"].speed = 0.75f;
        Nav.speed = 3;
        Nav.stoppingDistance = 1.075f;
        Alert_Chk = true;

        if (DogSounds.Length > 0 && Constants.isSoundOn() == true)
        {
            AS.PlayOneShot(DogSounds[0]);
        }
    }

    /// <summary>
    /// Pauses 2.5 seconds at a waypoint, then heads to the next one and wraps to the first after
    /// the last; with three waypoints the order is 0, 1, 2, 0.
    /// </summary>
    IEnumerator Stay_Idle()
    {
        Nav.stoppingDistance = 0.8f;
        int V = Random.Range(0, 2);
        if (V == 0)
            Anim.Play("IdleA");
        else
            Anim.Play("IdleA");
        Nav.speed = 0;
        yield return new WaitForSeconds(2.5f);
        if (Des_No != Des.Length - 1)
            Des_No++;
        else
            Des_No = 0;
        Nav.SetDestination(Des[Des_No].transform.position);
        Anim.Play("Walk");
        Nav.speed = 1;
        Walk = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        print("calling here");
        print(collision.gameObject.transform.root + "NAme  : " + collision.gameObject.tag);

        // Because && binds tighter than ||, hand and bar hits count only when their root is tagged
        // Player and Col_Chk is true, while a bullet counts on its name alone.
        if ((collision.gameObject.name == "mixamorig:RightHand" || collision.gameObject.name == "mixamorig:LeftHand" || collision.gameObject.name == "Bar") && (collision.gameObject.transform.root.tag == "Player" && Col_Chk) || collision.gameObject.name == "Bullet(Clone)")
        {
            switch (collision.gameObject.name)
            {
                case "mixamorig:RightHand":
                case "mixamorig:LeftHand":
                    Dog_Health(25);
                    break;
                case "Bar":
                    Dog_Health(30);
                    break;
                case "Bullet(Clone)":
                    Dog_Health(40);
                    StartCoroutine(Return_Collision());
                    break;
            }
            // Disables the striking collider so the same hand, bar or bullet cannot register
            // again.
            collision.collider.enabled = false;
        }
    }

    IEnumerator Return_Collision()
    {
        yield return new WaitForSeconds(0.5f);
        Col_Chk = true;
    }

    /// <summary>
    /// Stops all coroutines, including the attack loop, and holds the dog still for 0.5 seconds
    /// through Hit_Chk, which Update checks.
    /// </summary>
    public void Hit()
    {
        Hit_Chk = true;

        BloodEffect.GetComponent<ParticleSystem>().Play();

        Anim["Hit"].speed = 1.5f;
        Anim.Play("Hit");
        StopAllCoroutines();
        
        StartCoroutine(Col_Return());
    }

    IEnumerator Col_Return()
    {
        StopCoroutine(Attack());
        yield return new WaitForSeconds(0.5f);
        Hit_Chk = false;
        // Clearing Run_Chk lets Update choose again between starting a new attack and resuming the
        // run.
        Run_Chk = false;
    }

    public void Active_Jaw()
    {
        Jaw.enabled = true;
    }

    public void Deactive_Jaw()
    {
        Jaw.enabled = false;
    }

    /// <summary>
    /// Subtracts the damage, and when health reaches zero or below, calls itself again to take the
    /// death branch; the 50 passed then is not used there. Example: four hand hits of 25 take
    /// health from 100 to 0 and kill the dog, while bullets of 40 need three (60, 20, -20).
    /// </summary>
    void Dog_Health(float Damage)
    {
        if (health <= 0)
        {
            print("Die");
            StopAllCoroutines();
            Anim.Play("FallDown");

            if (DogSounds.Length > 0 && Constants.isSoundOn() == true)
            {
                AS.PlayOneShot(DogSounds[3]);
            }
            Death_Chk = true;
            // Turning off its own collider stops further hits from reaching this method.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            Destroy(gameObject, 2.5f);
        }
        else
        {
            print("Hit");
            health = health - Damage;
            if (health <= 0)
            {
                Dog_Health(50);
            }
            else
            {
                Hit();

                if (DogSounds.Length > 0 && Constants.isSoundOn() == true)
                {
                    AS.PlayOneShot(DogSounds[2]);
                }
            }
        }
    }
}
