/*
 * Sets the FadeIn trigger on this object's Animator to start the fade.
 */
using UnityEngine;

public class gameplay_Fade : MonoBehaviour
{
    public void FadeIn()
    {
        GetComponent<Animator>().SetTrigger("FadeIn");
    }
}
