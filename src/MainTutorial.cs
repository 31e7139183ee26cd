/*
 * Runs a first-play tutorial. Unless the PlayerPrefs value Tutorial_Shown is 1, it shows the first
 * panel instead of gameplay and then checks each frame for the first spawned enemy; once the
 * player is within 8 units of it, it stops player movement and shows the second panel. Each public
 * method hides one panel and shows Gameplay, or the other way round, and sets Player_Controller
 * movement to match, so Panels needs at least three entries.
 */
using UnityEngine;



    public class MainTutorial : MonoBehaviour
    {
        public GameObject[] Panels;
        public GameObject Gameplay;
        public GameObject Player;
        public GameObject FirstEnemy;
        bool Done_Chk;

        // Start is called before the first frame update
        void Start()
        {
            if (PlayerPrefs.GetInt("Tutorial_Shown") == 1)
            {
                Gameplay.SetActive(true);
            }

            else
            {
                Panels[0].SetActive(true);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (PlayerPrefs.GetInt("Tutorial_Shown") != 1 && !Done_Chk)
            {
                // The enemy is searched for by its clone name on every frame until it is found
                // close enough; Done_Chk ends the checks after the first trigger, and nothing in
                // this class sets Tutorial_Shown.
                FirstEnemy = GameObject.Find("Enemy 1(Clone)");

                if (FirstEnemy != null)
                {
                    float D = Vector3.Distance(Player.transform.position, FirstEnemy.transform.position);

                    // The test includes the boundary, so a distance of exactly 8 world units
                    // triggers the panel while 8.01 does not.
                    if (D <= 8)
                    {
                        Panels[1].SetActive(true);
                        GameManager.Instance.FirstEnemy = true;
                        Player_Controller.Instance.Move_Check = false;
                        Gameplay.SetActive(false);
                        Done_Chk = true;
                    }
                }
            }


        }

        public void Start_Game()
        {
            Panels[0].SetActive(false);
            Gameplay.SetActive(true);

        }

        public void Enemy_Tutorial_Kill()
        {
            Panels[1].SetActive(false);
            Gameplay.SetActive(true);
            Player_Controller.Instance.Move_Check = true;
        }

        public void Active_Panel3()
        {
            Gameplay.SetActive(false);
            Panels[2].SetActive(true);
            Player_Controller.Instance.Move_Check = false;
        }

        public void Find_KeyPad()
        {
            Gameplay.SetActive(true);
            Panels[2].SetActive(false);
            Player_Controller.Instance.Move_Check = true;
        }


    }
