/*
 * Runs a security camera that sweeps back and forth, blinks its map marker and loops a sound.
 * Hack_Cam turns off its detection colliders for 120 seconds. StopMovement freezes it on alert and
 * plays the alert clip, and StartMovement resumes the blink and the sound. Update skips the sweep
 * while either the alert or the hacked flag is set.
 */
using UnityEngine;
using System.Collections;

public class CCTV_CAM : MonoBehaviour {


    /// <summary>
    /// True while sweeping in the Vector3.down direction; it flips when localRotation.y passes the
    /// limit set for this object's name.
    /// </summary>
    bool RL;
    int N;
    public GameObject Guard, S_Point;
    public Sprite[] C_Icon;
	public AudioClip Cam_AlertSound;
	AudioSource AS;
	bool Alert, Hacked;
	// Use this for initialization
	void Start () {
        RL = true;
	}
    void OnEnable()
    {
        // Started by name so that the by-name StopCoroutine in Hack_Cam can end it.
        StartCoroutine("RedBlue_Icon");
        N = 0;
		AS= GetComponent<AudioSource> ();
		if (Constants.isSoundOn ()) {
			AS.loop = true;
			AS.Play ();
		}
    }
	
	public void Hack_Cam () {
		Hacked = true;
		// Both colliders under EnemyEyes (1) must exist, or Find returns null and this line
		// throws.
		transform.gameObject.transform.Find ("EnemyEyes (1)").Find("FarCollision").gameObject.SetActive (false);
		transform.gameObject.transform.Find ("EnemyEyes (1)").Find("CloseCollision").gameObject.SetActive (false);
		StopCoroutine ("RedBlue_Icon");
		gameObject.GetComponent<MapMarker> ().markerSprite = C_Icon [0];
		StartCoroutine (Start_CamAgain ());
	}
	/// <summary>
	/// After 120 seconds, restores both detection colliders and lets the sweep and the marker blink resume.
	/// </summary>
	IEnumerator Start_CamAgain(){
		print ("I Tried Again");
		yield return new WaitForSeconds (120f);

		transform.gameObject.transform.Find ("EnemyEyes (1)").Find("FarCollision").gameObject.SetActive (true);
		transform.gameObject.transform.Find ("EnemyEyes (1)").Find("CloseCollision").gameObject.SetActive (true);
		Hacked = false;
		// If an alert is active, the blink is left off until StartMovement restarts it.
		if (!Alert)
			StartCoroutine ("RedBlue_Icon");
		StopCoroutine (Start_CamAgain());
	}
	// Update is called once per frame
	void Update () {
		if (!Alert && !Hacked) {
			if (this.gameObject.name == "Mover") {
				// Compares the quaternion's y component, not degrees: Mover sweeps while y stays
				// between -0.6 and 0.6. With this Rotate overload the float is the angle turned
				// each frame (1 here, 0.25 for Move), and the vector's sign picks the direction.
				if (this.gameObject.transform.localRotation.y > -0.6f && RL) {
					this.gameObject.transform.Rotate (Vector3.down * Time.deltaTime * 5, 1);
				} else if (RL)
					RL = false;
				if (this.gameObject.transform.localRotation.y < 0.6f && !RL) {
					this.gameObject.transform.Rotate (Vector3.down * Time.deltaTime * -5, 1);
				} else if (!RL)
					RL = true;
			} else if (this.gameObject.name == "Move") {
				// Move sweeps over a narrower band, with y between 0.2 and 0.65.
				if (this.gameObject.transform.localRotation.y > 0.2f && RL) {
					this.gameObject.transform.Rotate (Vector3.down * Time.deltaTime * 1, 0.25f);
				} else if (RL)
					RL = false;
				if (this.gameObject.transform.localRotation.y < 0.65f && !RL) {
					this.gameObject.transform.Rotate (Vector3.down * Time.deltaTime * -1, 0.25f);
				} else if (!RL)
					RL = true;
			}
		}
	}
	

    IEnumerator Rotate_CAM()
    {
		yield return new WaitForSeconds (0.01f);
		StartCoroutine(Rotate_CAM());
		

    }
	/// <summary>
	/// StopAllCoroutines ends the marker blink and also any pending Start_CamAgain restore.
	/// </summary>
	public void StopMovement(){
		Alert = true;
		StopAllCoroutines ();
		if(Constants.isSoundOn ()){
				AS.Stop ();
				AS.PlayOneShot (Cam_AlertSound);
			}
	}
	public void StartMovement(){
		Alert = false;
		StartCoroutine("RedBlue_Icon");
			if(Constants.isSoundOn ()){	
				AS.Play ();
			}
		}
	/// <summary>
	/// Spawns one guard at S_Point with no rotation, sets it to Knife_Or_Rod, starts its Alert_Me
	/// coroutine by name and counts it in N; the two-second wait comes after the spawn.
	/// </summary>
	IEnumerator Generate_Enemy()
    {
		GameObject Guard1 = Instantiate (Guard, S_Point.transform.position, Quaternion.identity);
		Guard1.GetComponent <Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Knife_Or_Rod;
		Guard1.GetComponent<Enemy_Behaviour> ().StartCoroutine ("Alert_Me");
        Guard1.name = "PatrolOfficer";

        N++;
        yield return new WaitForSeconds(2);
		

    }
    /// <summary>
    /// Alternates between C_Icon[0] and C_Icon[1] every 0.25 s and restarts itself by name, so
    /// C_Icon needs at least two entries.
    /// </summary>
    IEnumerator RedBlue_Icon()
    {
        gameObject.GetComponent<MapMarker>().markerSprite = C_Icon[0];
        yield return new WaitForSeconds(0.25f);
        gameObject.GetComponent<MapMarker>().markerSprite = C_Icon[1];
        yield return new WaitForSeconds(0.25f);
        StartCoroutine("RedBlue_Icon");

    }


}
