using UnityEngine;

public class fifth_camAnim : MonoBehaviour
{
    public GameObject Fader;

    public GameObject Tip;
    public GameObject Parent;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Fade(int n)
    {
        Fader.gameObject.GetComponent<gameplay_Fade>().FadeIn();
    }

    /// <summary>
    /// Shows the tip, then disables Parent to end this camera stage.
    /// </summary>
    public void Open_Tip()
    {
        Tip.SetActive(true);
        Parent.SetActive(false);
    }

}
