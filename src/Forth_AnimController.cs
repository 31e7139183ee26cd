using UnityEngine;

public class Forth_AnimController : MonoBehaviour
{
    public GameObject Fader;
    public GameObject Next;
    public GameObject Parent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Same fade as First_Anim_Cam; n is not used.
    /// </summary>
    public void Fade(int n)
    {
        Fader.gameObject.GetComponent<gameplay_Fade>().FadeIn();
    }

    /// <summary>
    /// Activates the next stage before disabling Parent.
    /// </summary>
    public void Next_()
    {
        Next.SetActive(true);
        Parent.SetActive(false);
    }
}
