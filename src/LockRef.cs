/*
 * While enabled, and only when a GameManager exists, registers this GameObject as
 * GameManager.Instance.Lk, and clears it on disable.
 */
using UnityEngine;

public class LockRef : MonoBehaviour
{
    private void OnEnable()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.Lk = this.gameObject;
        }
    }
    private void OnDisable()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.Lk = null;
        }
    }

}
