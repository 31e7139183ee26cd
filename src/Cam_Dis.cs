/*
 * Pulls this camera toward Close_Pos while it touches something. After contact ends near
 * Close_Pos, it eases the camera back to far_Pos. MovementHandler is a separate raycast helper
 * that pushes the camera off geometry around a pivot and reports whether it moved it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cam_Dis : MonoBehaviour
{
    public Transform Close_Pos, far_Pos;
    public bool moveBackCheck;
    void Start()
    {

    }
    void LateUpdate()
    {
        // Runs in LateUpdate, so it applies after this frame's Update movement.
        if (moveBackCheck)
        {
            print("calling move chk");
            transform.position = Vector3.Lerp(transform.position, far_Pos.transform.position, 2 * Time.deltaTime);  
            if (Vector3.Distance(transform.position, far_Pos.transform.position) < 0.05f)
            {
                moveBackCheck = false;
            }
        }

    }
    private void OnCollisionExit(Collision collisionInfo)
    {
        // The return only starts if the camera had reached Close_Pos (within 0.15 units); leaving
        // contact partway leaves it where it is.
        if (Vector3.Distance(transform.position, Close_Pos.transform.position) < 0.15f)
        {
            moveBackCheck = true;
        }
    }
    private void OnCollisionStay(Collision collisionInfo)
    {
        moveBackCheck = false;

        // Each physics step of contact cancels any return and closes 2.5 × deltaTime of the gap to
        // Close_Pos.
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, Close_Pos.transform.position, 2.5f * Time.deltaTime);
    }

    #region Handle Camera Collision

    public float RayCastRadius = 0.5f;
    public float offset = 0.5f;
    bool hasCollided;
    Vector3 direction;
    public Transform targetEyes, Target;
    private Vector3 norm, newPoint, positionStore;
    
    /// <summary>
    /// Casts three rays: one from targetEyes to pivot, and two of length RayCastRadius from pivot
    /// to the camera's right and left. Each non-trigger hit moves positionStore 70% toward a point
    /// offset from the surface, and the camera jumps there; later hits override earlier ones.
    /// Before one second of game time it casts nothing and returns false.
    /// </summary>
    private bool MovementHandler(Vector3 pivot)
    {
        hasCollided = false;

        if (Time.time > 1f)
        {
            direction = pivot - targetEyes.position;

            RaycastHit HitInfoPoint1;

            if (Physics.Raycast(targetEyes.position, direction, out HitInfoPoint1, direction.magnitude))
            {
                if (!HitInfoPoint1.collider.isTrigger && HitInfoPoint1.collider.gameObject != Target)
                {
                    norm = HitInfoPoint1.normal;
                    // With offset 0.5, a hit at (0,1,0) on a wall with normal (1,0,0) gives
                    // newPoint (0.5,1,0).
                    newPoint = HitInfoPoint1.point + norm * offset;
                    positionStore = Vector3.Lerp(positionStore, newPoint, 0.7f);
                    transform.position = positionStore;
                    hasCollided = true;
                }
            }
           
            RaycastHit HitInfoPoint2;
            if (Physics.Raycast(pivot, transform.right, out HitInfoPoint2, RayCastRadius))
            {
                if (!HitInfoPoint2.collider.isTrigger)
                {
                    norm = HitInfoPoint2.normal;
                    newPoint = HitInfoPoint2.point + norm * offset;
                    positionStore = Vector3.Lerp(positionStore, newPoint, 0.7f);
                    transform.position = positionStore;
                    hasCollided = true;
                }
            }

            RaycastHit HitInfoPoint3;
            if (Physics.Raycast(pivot, -transform.right, out HitInfoPoint3, RayCastRadius))
            {
                if (!HitInfoPoint3.collider.isTrigger)
                {
                    norm = HitInfoPoint3.normal;
                    newPoint = HitInfoPoint3.point + norm * offset;
                    positionStore = Vector3.Lerp(positionStore, newPoint, 0.7f);
                    transform.position = positionStore;
                    hasCollided = true;
                }
            }
        }
        return hasCollided;
    }
    #endregion
}
