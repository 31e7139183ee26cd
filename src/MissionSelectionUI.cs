using UnityEngine;

/// <summary>
/// Keeps the chosen mission for the Gameplay scene: the first instance survives scene loads and
/// later copies remove themselves.
/// </summary>
public class MissionSelectionUI : MonoBehaviour
{
    public static MissionSelectionUI instance;
    public int Mission_No = 1;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
