using UnityEngine;

public class CAm1AnimScript : MonoBehaviour
{

    public GameObject[] Enemy;
    public GameObject[] prisoner;
  



    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// N must be a valid index into Enemy.
    /// </summary>
    public void ActiveEnemy1(int N)
    {
        Enemy[N].SetActive(true);
    }
   

    /// <summary>
    /// An empty array does nothing.
    /// </summary>
    public void ActivePrisoner()
    {
        for(int i = 0; i < prisoner.Length; i++)
        {
            prisoner[i].SetActive(true);

        }
    }

   

}
