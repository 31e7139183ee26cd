using UnityEngine;

/// <summary>
/// The explanatory tutorials; UIManager.TakeCoverBtn shows the cover-controls one.
/// </summary>
public class StartingTutorial : MonoBehaviour
{
    public GameObject coverControlsTutorial;

    public void ShowCoverControls()
    {
        gameObject.SetActive(true);
        coverControlsTutorial.SetActive(true);
    }
}
