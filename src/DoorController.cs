using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class DoorController : MonoBehaviour
{
    [HideInInspector]
    public NavMeshObstacle DoorObstacle;
    // Use this for initialization
    bool Chk = false;
    void Start()
    {
        DoorObstacle = gameObject.GetComponentInChildren<NavMeshObstacle>();
        StartCoroutine(OpenDoors());
    }

    /// <summary>
    /// Checks every second until GameManager.Instance exists, then calls Open_Doors half a
    /// second later.
    /// </summary>
    IEnumerator OpenDoors()
    {
        yield return new WaitForSeconds(1.0f);

        if (GameManager.Instance)
        {
            Invoke("Open_Doors", 0.5f);
        }
        else
        {
            StartCoroutine(OpenDoors());
        }

    }

    void Open_Doors()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Carving cuts the door out of the NavMesh so agents route around it. 0.25 s is how long it
    /// must stay still before carving.
    /// </summary>
    public void Door_NavMeshObstacle()
    {
        DoorObstacle.carving = true;
        DoorObstacle.carvingTimeToStationary = 0.25f;
    }
}
