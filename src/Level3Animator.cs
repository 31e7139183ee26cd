/*
 * Runs a scripted level intro with the game slowed: the player walks forward, stops, takes cover,
 * sidesteps right, and an enemy walks toward Enemypos before a fade hands over to gameplay. Update
 * moves the player and the enemy according to three flags, and the public methods switch those
 * flags, set animator triggers and bools, and show the buttons, pointers and messages for the next
 * step. Call_Gameplay ends the sequence by restoring normal time, enabling Gameplay and disabling
 * this object's parent.
 */
using UnityEngine;
using UnityEngine.AI;

public class Level3Animator : MonoBehaviour
{
    public GameObject Player;
    public GameObject Enemy;
    public GameObject Canvas;
    public GameObject Cover_Btn;
    public GameObject CoverOut_Btn;
    public GameObject L_btn;
    public GameObject R_btn;
    public GameObject Call_Btn;
    public GameObject Grab_Btn;
    public GameObject Enemypos;


    public GameObject Fader;
    public GameObject Gameplay;

    public GameObject[] Pointers;
    public GameObject[] Msg;

    bool Right;
    
    bool Walk=true;
    bool EnemyWalk;

    // Start is called before the first frame update
    void Start()
    {
        Slow_Animators();

        // The 0.75 time scale stacks with the half-speed animators, so their clips play at 0.375
        // of normal real-time speed until Call_Gameplay sets it back to 1.
        Time.timeScale = 0.75f;

    }

    // Update is called once per frame
    void Update()
    {
        // Walk starts true, so the player moves forward 0.5 units per scaled second from the first
        // frame until stopWalk_Idle clears the flag.
        if (Walk)
        {
            Player.transform.Translate(Vector3.forward * Time.deltaTime * .5f);
        }
        if (Right)
        {
            // This is the sidestep, 0.15 units per second along the player's local left axis,
            // which runs while Right is set, from MoveRight until CallEnemy.
            Player.transform.Translate(Vector3.left * Time.deltaTime * .15f);
        }
        if (EnemyWalk)
        {
            Enemy.transform.Translate(Vector3.forward * Time.deltaTime * .5f);

            Vector3 targetDir = Enemypos.transform.position - Enemy.transform.position;
            // Zeroing y keeps the direction horizontal, so the enemy turns only about the vertical
            // axis.
            targetDir.y = 0f;
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);

            // A lerp with t = 1 returns targetRotation exactly, so the enemy snaps to face Enemypos
            // each frame. The world-based rotation goes into localRotation, so it only holds while
            // Enemy's parent is unrotated.
            Enemy.transform.localRotation = Quaternion.Lerp(this.gameObject.transform.localRotation,
                                                                     targetRotation, 1f);

        }


    }

    public void stopWalk_Idle()
    {
        Walk = false;
        Player.GetComponent<Animator>().SetTrigger("StandIdle");
        Canvas.SetActive(true);
        Cover_Btn.SetActive(true);
    }
    public void TakeCover()
    {
        Player.GetComponent<Animator>().SetTrigger("TakeCover");

        Cover_Btn.SetActive(false);
        CoverOut_Btn.SetActive(true);
        L_btn.SetActive(true);
        R_btn.SetActive(true);
        Call_Btn.SetActive(true);
        // Pointer 0 is hidden here, pointer 1 is shown by turnRight and pointer 3 by Enemy_Stop,
        // so Pointers needs at least four entries.
        DeActive_Pointers(0);
    }
    public void Slow_Animators()
    {
        this.gameObject.GetComponent<Animator>().speed = 0.5f;
        Enemy.GetComponent<Animator>().speed = 0.5f;
        Player.GetComponent<Animator>().speed = 0.5f;

    }
    public void turnRight()
    {
        Player.GetComponent<Animator>().SetTrigger("TurnRight");

        Active_Pointers(1);
    }
    public void MoveRight()
    {
        Player.GetComponent<Animator>().SetBool("MoveRight",true);
        Right = true;
    }

    public void CallEnemy()
    {
        Player.GetComponent<Animator>().SetBool("MoveRight", false);
        // CallEnemy only ends the sidestep; the enemy starts walking in Enemy_Move, which also
        // hides Call_Btn.
        Right = false;
    }

    public void Enemy_Move()
    {
        Call_Btn.SetActive(false);
        Enemy.GetComponent<Animator>().SetBool("Walk", true);
        EnemyWalk = true;

    }
    public void Enemy_Stop()
    {
        Enemy.GetComponent<Animator>().SetBool("Walk", false);
        Grab_Btn.SetActive(true);
        // Clearing EnemyWalk stops both the translation and the snapping rotation in Update,
        // leaving the enemy where it stopped.
        EnemyWalk = false;
        Active_Pointers(3);
    }
    public void Active_Pointers(int P)
    {
        Pointers[P].SetActive(true);
    }
    public void DeActive_Pointers(int P)
    {
        Pointers[P].SetActive(false);
    }

    public void Active_Msgs(int m)
    { 
            Msg[m].SetActive(true);
    }

    public void DeActive_Msgs(int m)
    {
        Msg[m].SetActive(false);
    }
    public void Call_Fader()
    {
        Fader.GetComponent<Animator>().SetTrigger("FadeIn");
    }
    public void Call_Gameplay()
    {
        // Time goes back to normal before gameplay starts; disabling the parent also disables this
        // object, so its Update stops.
        Time.timeScale = 1f;
        Gameplay.SetActive(true);
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }
}
