using UnityEngine;

/// <summary>
/// Has no behaviour, because every method body is empty.
/// </summary>
public class EnemyTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Destroy_This()
    {
    }
}
