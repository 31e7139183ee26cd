/*
 * Moves this camera toward Follower each frame, or toward AimFollower while MouseLooking_TC
 * reports a wielded weapon. Change_CamPos toggles Follower between CamPos[0] and CamPos[1]. Mouse
 * look is disabled at CamPos[1] and re-enabled one second after returning to CamPos[0]. Update
 * also returns the camera to CamPos[0] once the player leaves cover.
 */
using UnityEngine;

public class Camera_Follow : MonoBehaviour {
    public GameObject Follower, AimFollower, Player;
    public GameObject[] CamPos;

    void Start()
    {

	}
    public void Change_CamPos()
    {
        if (Follower.gameObject == CamPos[0].gameObject)
        {
            Follower = CamPos[1];
            gameObject.GetComponent<MouseLooking_TC>().enabled = false;
        }
        else
        {
            Follower = CamPos[0];
            // The one-second delay lets the camera travel back before mouse look takes over again.
            Invoke("Turn_ML_ON", 1f);
        }
    }
    public void Turn_ML_ON()
    {
        gameObject.GetComponent<MouseLooking_TC>().enabled = true;
    }
    // Update is called once per frame
    void Update () {
        if (!gameObject.GetComponent<MouseLooking_TC>().Weapon_Weilded)
        {
            // Closes 2.5 × deltaTime of the gap each frame, so it trails the target instead of
            // snapping.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, Follower.transform.position, 2.5f * Time.deltaTime);

            if (Follower.gameObject == CamPos[1].gameObject)
            {
                Vector3 targetDir = Player.transform.position - gameObject.transform.position;
                targetDir.y = 0.0f;
                if (!Player.GetComponent<Player_BehaviourController>().In_Cover)
                {
                    Follower = CamPos[0];
                    Invoke("Turn_ML_ON", 1f);
                }

            }
            
        }
        else
        {
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, AimFollower.transform.position, 2.5f * Time.deltaTime);

        }

        

        
	}
}
