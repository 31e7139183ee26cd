/*
 * Fails the level with reason CAM when an object named Player collides with it. It is hidden at
 * start once the SecFirstTime preference is 1.
 */
using UnityEngine;

public class cam_hurdle : MonoBehaviour {

    void Start () {
        if (PlayerPrefs.GetInt("SecFirstTime") == 1)
        {
            gameObject.SetActive(false);
        }
    }

    void Update () {

    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Player")
        {
            GameManager.Instance.LevelFail("CAM");
        }
    }
}
