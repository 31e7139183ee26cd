/*
 * Eases Cam toward Far_Pos in both position and rotation once this object's collision ends. It
 * stops while any collision persists or once Cam is within 0.15 units.
 */
using UnityEngine;

public class Cam_Collison_Checker : MonoBehaviour {

    

    public GameObject Cam, Far_Pos;
    public bool Move_Chk;
    
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Move_Chk)
        {
            print("calling move chk");
            // The factor 2 × deltaTime moves about 2% of the remaining gap per frame at 100 fps,
            // so the approach slows near the target.
            Cam.transform.position = Vector3.Lerp(Cam.transform.position, Far_Pos.transform.position, 2 * Time.deltaTime);
            Cam.transform.rotation = Quaternion.Lerp(Cam.transform.rotation, Far_Pos.transform.rotation, 2.5f * Time.deltaTime);
            if (Vector3.Distance(Cam.transform.position, Far_Pos.transform.position) < 0.15f)
            {
                Move_Chk = false;
            }
        }

    }
    private void OnCollisionExit(Collision collisionInfo)
    {
        Move_Chk = true;
    }
    private void OnCollisionStay(Collision collisionInfo)
    {
        Move_Chk = false;

    }
}
