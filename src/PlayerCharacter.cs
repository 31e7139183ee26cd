using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
    public bool PlayerDead;
    public bool IsPlayerOpeningDoor;
    public GameObject prisonKeys;
    public float reach = 2f;

    /// <summary>
    /// Faces the lock (null keeps the facing), shows the keys and plays the door opening; the
    /// state's CallDoorOpenEvent ends it.
    /// </summary>
    public void OpeningDoor(Transform lockToLookAt)
    {
        if (lockToLookAt)
        {
            Vector3 dir = lockToLookAt.position - transform.position;
            dir.y = 0f;
            transform.rotation = Quaternion.LookRotation(dir);
        }
        IsPlayerOpeningDoor = true;
        prisonKeys.SetActive(true);
        GetComponent<Animator>().SetTrigger("OpenDoor");
    }

    public void StealKeys(bool hold)
    {
        Enemy_Behaviour enemy = NearestEnemy(reach, true);
        if (hold && enemy)
        {
            GetComponent<Animator>().SetTrigger("StealKeys");
            enemy.hasPrisonKeys = false;
            enemy.prisonKeys.SetActive(false);
        }
    }

    /// <summary>
    /// A dog's jaw (DogBehaviour.Active_Jaw) touching the player bites as hard as a guard's attack;
    /// the jaw is switched off so one bite counts once.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        DogBehaviour dog = collision.collider.GetComponentInParent<DogBehaviour>();
        if (dog && collision.collider == dog.Jaw)
        {
            dog.Deactive_Jaw();
            GameManager.Instance.ReceiveDamage(EnemyCommonBehaviour.AttackDamage);
        }
    }

    /// <summary>
    /// The nearest living enemy within range, or null; withKeys counts only those holding keys.
    /// </summary>
    public Enemy_Behaviour NearestEnemy(float range, bool withKeys = false)
    {
        Enemy_Behaviour nearest = null;
        foreach (Enemy_Behaviour enemy in FindObjectsOfType<Enemy_Behaviour>())
        {
            float dis = Vector3.Distance(transform.position, enemy.transform.position);
            if (!enemy.Death_Chk && (enemy.hasPrisonKeys || !withKeys) && dis <= range)
            {
                nearest = enemy;
                range = dis;
            }
        }
        return nearest;
    }
}
