using UnityEngine;

public class Player_BehaviourController : MonoBehaviour
{
    public bool In_Cover;
    public bool Btn_PressedChk;

    /// <summary>
    /// The held action (sneak, takedown) ends and the player goes back to idle.
    /// </summary>
    public void PlayerBehaviour_OnBtnReleased()
    {
        Btn_PressedChk = false;
        GetComponent<Player_Controller>().moveX = 0f;
        Animator anim = GetComponent<Animator>();
        anim.SetBool("SneakLeft", false);
        anim.SetBool("SneakRight", false);
        anim.SetTrigger("Idle");
    }
}
