/*
 * Sets the animator's FadeIn trigger on start. The two coroutines set FadeOut after 2 seconds and
 * FadeIn after 7, and Kill_Parent hides the object two levels up.
 */
using UnityEngine;
using System.Collections;

public class fadeControl : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		gameObject.GetComponent<Animator> ().SetTrigger ("FadeIn");
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	IEnumerator Fade_Out()
	{
		yield return new WaitForSeconds (2.0f);
		gameObject.GetComponent<Animator> ().SetTrigger ("FadeOut");
	}

	IEnumerator Fade_In()
	{
		yield return new WaitForSeconds (7.0f);
		gameObject.GetComponent<Animator> ().SetTrigger ("FadeIn");
	}

	public void Kill_Parent()
	{
		transform.parent.parent.gameObject.SetActive (false);
	}
}
