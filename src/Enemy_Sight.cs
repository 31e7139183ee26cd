using UnityEngine;

/// <summary>
/// A sight trigger of an enemy or a security camera ("FarCollision", "CloseCollision"). The player
/// inside the far one fills the detection bar, in 2 s from empty, and is seen when it is full;
/// inside the close one the player is seen at once. Out of sight, this sight drains what it filled.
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
            filled -= Time.deltaTime * 0.5f;
            GameManager.Instance.ShowPlayerDetectedBar(Time.deltaTime * 0.5f, false);
        }
        inSight = false;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag != "Player")
            return;

        inSight = true;
        if (!Close)
        {
            filled += Time.deltaTime * 0.5f;
        }
        if (Close || GameManager.Instance.ShowPlayerDetectedBar(Time.deltaTime * 0.5f, true))
        {
            PlayerSeen();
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
