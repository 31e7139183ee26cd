/*
 * Holds the steps of the opening cutscene. Each public method either plays a voice or effect clip
 * when sound is on, or turns on a scene object such as the player, the night vision animator, the
 * gun or the enemy's retreat, and Next_ hands over to the following section.
 */
using UnityEngine;

public class First_Anim_Cam : MonoBehaviour
{
    public GameObject Fader;
    public GameObject Parent;
    public GameObject Next;

    public GameObject Player;
    public GameObject Enemy;
    public GameObject NightVision;
    public GameObject Gun, Obj;

    public AudioClip boneBreak, Attack_1, attack_2, DontKill, DontMove, policeRadio;

    // Update is called once per frame
    void Update()
    {

    }

    public void Hide_Object()
    {
        Obj.SetActive(false);
    }

    public void StartPLayer(int n)
    {
        if (Constants.isSoundOn() == true)
            GetComponent<AudioSource>().PlayOneShot(DontMove);
        Player.SetActive(true);
    }

    void _playDontKilme()
    {
        if (Constants.isSoundOn() == true)
            GetComponent<AudioSource>().PlayOneShot(DontKill);
    }

    public void AttackHappen()
    {
        if (Constants.isSoundOn() == true)
        {
            GetComponent<AudioSource>().PlayOneShot(Attack_1);
            GetComponent<AudioSource>().PlayOneShot(attack_2);
        }
        // The bone break is scheduled 1.5 seconds later even when sound is off; BoneBreakage
        // checks the setting itself.
        Invoke("BoneBreakage", 1.5f);
    }

    public void BoneBreakage()
    {
        if (Constants.isSoundOn() == true)
            GetComponent<AudioSource>().PlayOneShot(boneBreak);
    }

    public void _PlayRadio()
    {
        if (Constants.isSoundOn() == true)
            GetComponent<AudioSource>().PlayOneShot(policeRadio);
    }

    public void NV_Active(int n)
    {
        NightVision.GetComponent<Animator>().enabled = true;
    }

    public void Enemy_Back(int n)
    {
        Enemy.GetComponent<Animator>().SetTrigger("Back");
        // Enabling MoveBack makes the enemy translate backwards every frame at its Speed.
        Enemy.GetComponent<MoveBack>().enabled = true;
        Gun.SetActive(true);
        AttackHappen();
    }

    public void Fade(int n)
    {
        Fader.gameObject.GetComponent<gameplay_Fade>().FadeIn();
    }

    /// <summary>
    /// Activates the next section before hiding this one.
    /// </summary>
    public void Next_()
    {
        Next.SetActive(true);
        Parent.SetActive(false);
    }
}
