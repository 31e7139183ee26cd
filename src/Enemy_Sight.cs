using UnityEngine;

/// <summary>
/// A sight trigger of an enemy or a security camera ("FarCollision", "CloseCollision"). The player
/// inside the far one fills the detection bar and is seen when it is full; inside the close one
/// the player is seen at once. Leaving drains what this sight filled.
/// </summary>
public class Enemy_Sight : MonoBehaviour
{
    public bool Close;

    float filled;
    bool inSight;

    void Update()
    {
        if (!inSight && filled > 0f)
        {
            GameManager.Instance.ShowPlayerDetectedBar(Time.deltaTime * 0.5f, false);
            filled -= Time.deltaTime * 0.5f;
        }
        inSight = false;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag != "Player")
            return;

        inSight = true;
        if (Close)
        {
            PlayerSeen();
        }
        else
        {
            // The bar fills in 2 s.
            filled += Time.deltaTime * 0.5f;
            if (GameManager.Instance.ShowPlayerDetectedBar(Time.deltaTime * 0.5f, true))
            {
                PlayerSeen();
            }
        }
    }

    /// <summary>
    /// An enemy alerts. A camera stops, closes its eyes so that one guard comes, and calls it.
    /// </summary>
    void PlayerSeen()
    {
        EnemyCommonBehaviour enemy = GetComponentInParent<EnemyCommonBehaviour>();
        if (enemy)
        {
            enemy.Alert();
            return;
        }

        CCTV_CAM cam = GetComponentInParent<CCTV_CAM>();
        foreach (Transform eye in transform.parent)
        {
            eye.gameObject.SetActive(false);
        }
        cam.StopMovement();
        cam.StartCoroutine("Generate_Enemy");
    }
}
