using UnityEngine;
using System.Collections;

public class EP_Activator : MonoBehaviour
{
    public GameObject E;
    public GameObject P;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// After 0.75 s, activates E and then P.
    /// </summary>
    IEnumerator Active_All()
    {
        yield return new WaitForSeconds(0.75f);
        E.SetActive(true);
        P.SetActive(true);
    }
}
