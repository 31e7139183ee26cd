using UnityEngine;

public class MoveBack : MonoBehaviour 
{
	public float Speed;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moves along its own local back axis at Speed units per second, independent of frame
		// rate.
		gameObject.transform.Translate (Vector3.back * Time.deltaTime * Speed);
	}
}
