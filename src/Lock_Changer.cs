/*
 * Acts as an interaction point: when the player enters its trigger it erases the tutorial once,
 * and if GameManager reports a lock situation it hides itself, turns the player to match its
 * rotation, and after 1.5 seconds opens a UI panel or starts a door opening, chosen by this
 * GameObject's name. The object then deactivates itself, and OnEnable shows the renderer,
 * BoxCollider and star again when it is re-enabled. Start shows the indicator only until the
 * "indi" PlayerPrefs flag is saved as 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Lock_Changer : MonoBehaviour
{
    public GameObject MSG;
    public GameObject PlayerIndicator;
    public GameObject Indi;
    public GameObject Star;



    public GameObject[] OtherObjs;
    bool R_Chk;

    Collider[] cols;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("indi", 0) != 1)
        {
            Indi.SetActive(true);
            PlayerPrefs.SetInt("indi", 1);
        }
    }
    private void OnEnable()
    {
        this.gameObject.GetComponent<BoxCollider>().enabled = true;
        this.gameObject.GetComponent<MeshRenderer>().enabled = true;
        Star.SetActive(true);




    }

    bool tutorialErased=false;

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            // tutorialErased is kept per instance, so each Lock_Changer calls EraseTutorial on its
            // own first contact with the player.
            if (!tutorialErased)
            {
                GameManager.Instance.EraseTutorial();
                tutorialErased = true;
            }
            if (GameManager.Instance && GameManager.Instance.CheckForLockSituation())
            {
                // The object has to stay active for the 1.5 second wait, because deactivating a
                // GameObject stops its coroutines, so only the star, the renderer and the collider
                // are hidden here and SetActive(false) is the last step of Open_locks.
                StartCoroutine(Open_locks());
                Star.SetActive(false);
                gameObject.GetComponent<MeshRenderer>().enabled = false;
                GetComponent<CapsuleCollider>().enabled = false;
                // Copies this object's rotation onto the player, so the player faces the same way
                // as the lock.
                coll.gameObject.transform.rotation = this.gameObject.transform.rotation;
            }
           
        }
    }

    IEnumerator Stop_MSg()
    {
        yield return new WaitForSeconds(5);
        MSG.SetActive(false);
    }

    IEnumerator Open_locks()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.uiManager.ChangeBtnState("LockSituation", false);            
        }

        yield return new WaitForSeconds(1.5f);


        // The exact GameObject name picks the action; any other name skips every branch and only
        // deactivates the object.
        if (this.gameObject.name == "LockPickUp")
        {
            if (GameManager.Instance && GameManager.Instance.uiManager)
            {
                GameManager.Instance.uiManager.lockPickupPanel.SetActive(true);
            }
        }

        else if (this.gameObject.name == "Passcode")
        {
            if(GameManager.Instance && GameManager.Instance.uiManager)
            {
                GameManager.Instance.uiManager.codePanel.SetActive(true);
                GameManager.Instance.uiManager.codePanel.GetComponent<CodePanel>().enabled = true;

            }

         
        }

        else if (this.gameObject.name == "Laptop")
        {
            if(GameManager.Instance && GameManager.Instance.uiManager)
            {
                GameManager.Instance.uiManager.laptopHack.SetActive(true);
            }
        }
        else if(this.gameObject.name == "DoorOpen")
        {
            if(GameManager.Instance.lockToLookAt)
            {
                // OpeningDoor gets the lock transform to look at, or null when GameManager has
                // none.
                GameManager.Instance.playerCharacter.OpeningDoor(GameManager.Instance.lockToLookAt.transform);
            }
            else
            {
                GameManager.Instance.playerCharacter.OpeningDoor(null);
            }
        }
      
   
   
        this.gameObject.SetActive(false);
    }
}
