using UnityEngine;

/// <summary>
/// On the camera; Camera_Follow turns it off in cover. Weapon_Weilded follows whether the shooting
/// controls are up.
/// </summary>
public class MouseLooking_TC : MonoBehaviour
{
    public bool Weapon_Weilded;

    void Update()
    {
        if (GameManager.Instance)
        {
            Weapon_Weilded = GameManager.Instance.areWeaponsActive;
        }
    }
}
