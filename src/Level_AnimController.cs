/*
 * On start, picks the level intro to play from the saved level number and the selected mission, or
 * goes straight to gameplay. The second and third levels each have a special intro that plays only
 * once, tracked by the FirstTime and SecFirstTime PlayerPrefs flags.
 */
using UnityEngine;
using UnityEngine.UI;

      
public class Level_AnimController : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject[] LevelAnimations;
    public GameObject Gameplay;
    public GameObject Third_Lvl_StartAnim;
    public GameObject Second_Level_Anim;


    int LevelNo;
    void Start()
    {
        if (MissionSelectionUI.instance.Mission_No == 2)
        {
            // Mission 2 adds 15 to the index, so saved level 1 there gives LevelNo 15, which fails
            // the LevelNo <= 2 test below and goes straight to gameplay.
            LevelNo = PlayerPrefs.GetInt("Level") - 1 + 15;
        }
        else
        {
            LevelNo = PlayerPrefs.GetInt("Level") - 1;
        }


        if (LevelNo <= 2)
        {
            if (LevelNo == 2 && PlayerPrefs.GetInt("FirstTime", 0) == 0)
            {
                Third_Lvl_StartAnim.SetActive(true);

                PlayerPrefs.SetInt("FirstTime", 1);
            }
            else if (LevelNo == 1 && PlayerPrefs.GetInt("SecFirstTime", 0) == 0)
            {
                Second_Level_Anim.SetActive(true);
                PlayerPrefs.SetInt("SecFirstTime", 1);


            }
            else if (LevelAnimations[LevelNo] != null)
            {
                LevelAnimations[LevelNo].SetActive(true);
            }
            else
            {
                Gameplay.SetActive(true);
            }


        }
        else
        {
            Gameplay.SetActive(true);

        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
