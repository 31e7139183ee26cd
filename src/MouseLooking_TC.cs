using UnityEngine;

/// <summary>
/// On the camera; Camera_Follow turns it off in cover. Weapon_Weilded follows whether the shooting
/// controls are up, while it is off too.
/// </summary>
public class MouseLooking_TC : MonoBehaviour
{
    public bool Weapon_Weilded
    {
        get { return GameManager.Instance && GameManager.Instance.areWeaponsActive; }
    }
}
