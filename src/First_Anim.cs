/*
 * Plays the intro animation only on the first run, recording that in PlayerPrefs and stopping the
 * music. Later runs, and Start_GamePlay, activate the level controller and hide this object.
 */
using UnityEngine;

public class First_Anim : MonoBehaviour
{
    public GameObject Level_AController;
    public GameObject FirstAnim;
    public GameObject G_Btn;

    // Use this for initialization
    void Awake()
    {
        if (PlayerPrefs.GetInt("FirstAnim", 0) == 0)
        {
            FirstAnim.SetActive(true);
            PlayerPrefs.SetInt("FirstAnim", 1);
            SoundController.instance.StopMusic();
        }
        else
        {
            Level_AController.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    public void Start_GamePlay()
    {
        Level_AController.SetActive(true);
        gameObject.SetActive(false);
    }
}
