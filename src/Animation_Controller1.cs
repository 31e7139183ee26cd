using UnityEngine;
using UnityEngine.UI;

public class Animation_Controller1 : MonoBehaviour
{

    public GameObject Anim1;
    public GameObject Gameplay;
    // Start is called before the first frame update
    void Start()
    {

        Anim1.SetActive(true);
        // The flag is written on start, even if the animation is skipped or left early.
        PlayerPrefs.SetString("Animation", "Played");

        if (AdsManager.Instance)
        {
        }

    }

    // Update is called once per frame
    void Update()
    {


    }

    

}
