using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Both callbacks are empty, so this component adds no runtime behaviour.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
  

    // Start is called before the first frame update
    void Start()
    {
        
      

    }

    // Update is called once per frame
    void Update()
    {
        
        
    }

  

}
