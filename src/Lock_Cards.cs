/*
 * Acts as a pickup: when the player collides with it, it asks GameManager for access codes,
 * removes its minimap marker if it has one, and disables itself.
 */
using System;
using UnityEngine;

public class Lock_Cards : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
 
    }

    private void OnCollisionEnter(Collision collision)
    {
        print(collision.gameObject.name);
        // Other colliders are only logged by the print above, and nothing else happens.
        if (collision.gameObject.tag.Equals("Player"))
        {
            if (GameManager.Instance)
            {
                GameManager.Instance.GetAccessCodes();
            }
            if(GetComponent<bl_MiniMapItem>())
            {
                GetComponent<bl_MiniMapItem>().DestroyItem(true);
            }
            gameObject.SetActive(false);
        }
    }

}
