using UnityEngine;

/// <summary>
/// Moves the player by the joystick's input (moveX sideways, moveY forward along the player's own
/// +Z) while Move_Check holds; the joystick writes moveX and moveY.
/// </summary>
public class Player_Controller : MonoBehaviour
{
    public static Player_Controller Instance;

    public float moveX, moveY;
    public bool Move_Check = true;
    public bool running;
    public float walkSpeed = 2f, runSpeed = 5f;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (Move_Check)
        {
            transform.Translate(new Vector3(moveX, 0f, moveY) * (running ? runSpeed : walkSpeed) * Time.deltaTime);
        }
    }
}
