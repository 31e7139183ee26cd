/*
 * Moves this object onto Enemy's parent at Enemy's exact position and rotation, then detaches it
 * and levels it when the stealth attack stops.
 */
using UnityEngine;

public class Animation_Test : MonoBehaviour {

	public GameObject Enemy;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ReachEnemy(){
		gameObject.transform.parent=Enemy.transform.parent;
		gameObject.transform.position=Enemy.transform.position;
		gameObject.transform.rotation=Enemy.transform.rotation;
		
		
		
		
	}
	public void StopStealth_Attack(){
		gameObject.transform.parent=null;
		// Keeps only the yaw and zeroes pitch and roll after detaching.
		gameObject.transform.rotation=Quaternion.Euler(0,gameObject.transform.eulerAngles.y,0);
		

	}
		
}
