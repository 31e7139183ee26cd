using UnityEngine;

/// <summary>
/// Marks the player's body: enemies' rays know the player by this component and look at
/// fpsPlayerLookAtPoint.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    public Transform fpsPlayerLookAtPoint;
}
