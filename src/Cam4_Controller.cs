using UnityEngine;

public class Cam4_Controller : MonoBehaviour
{

    public GameObject Player;
    bool M_Down=false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       if(M_Down)
        {
            // Moves along local down at 1.5 units per second until StopSlideDown.
            Player.transform.Translate(Vector3.down * Time.deltaTime * 1.5f);


        }
    }

    public void SlideDown()
    {
        M_Down = true;
    }

    public void Jump()
    {
        // Setting transform.parent keeps the player's world position and rotation.
        Player.transform.parent = this.gameObject.transform.parent;
        Player.GetComponent<Animator>().SetTrigger("Jump");
    }

    public void StopSlideDown()
    {
        M_Down = false;
    }







    }
