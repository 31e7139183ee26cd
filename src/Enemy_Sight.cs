using UnityEngine;

/// <summary>
/// A sight trigger of an enemy or a security camera ("FarCollision", "CloseCollision"). The player
/// inside the far one fills the detection bar, in 2 s from empty, and is seen when it is full;
/// inside the close one the player is seen at once. Out of sight, this sight drains what it filled
/// and no more, and a switched-off one gives it all back; a dead enemy's sights fill nothing.
/// </summary>
public class Enemy_Sight : MonoBehaviour
{
    public bool Close;

    float filled;
    bool inSight;
    EnemyCommonBehaviour enemy;

    void Start()
    {
        enemy = GetComponentInParent<EnemyCommonBehaviour>();
    }

    void Update()
    {
        if (!inSight && filled > 0f)
        {
            float drain = Mathf.Min(filled, Time.deltaTime * 0.5f);
            filled -= drain;
            GameManager.Instance.ShowPlayerDetectedBar(drain, false);
        }
        inSight = false;
    }

    void OnDisable()
    {
        if (filled > 0f && GameManager.Instance)
            GameManager.Instance.ShowPlayerDetectedBar(filled, false);
        filled = 0f;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag != "Player")
            return;

        inSight = true;
        if (Close)
        {
            PlayerSeen();
            return;
        }
        // Counts only what the bar took, so a full bar adds nothing to take back later.
        float before = GameManager.Instance.uiManager.playerDetectedImage.fillAmount;
        bool full = GameManager.Instance.ShowPlayerDetectedBar(Time.deltaTime * 0.5f, true);
        filled += GameManager.Instance.uiManager.playerDetectedImage.fillAmount - before;
        if (full)
        {
            PlayerSeen();
        }
    }

    /// <summary>
    /// An enemy alerts. A camera stops, closes its eyes so that one guard comes, and calls it.
    /// </summary>
    void PlayerSeen()
    {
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
