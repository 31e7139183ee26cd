/*
 * Loads saved XP and level from PlayerPrefs into Constants, levels up when XP reaches the required
 * amount, and shows the level and XP progress.
 */
using UnityEngine;
using UnityEngine.UI;
public class XPLevelHandler : MonoBehaviour
{
    public Text levelText;
    public Image xpText;
    // Start is called before the first frame update
    void Start()
    {
        SetLevel();
    }
    public void SetLevel()
    {
        Constants.currentXP = PlayerPrefs.GetInt("XP", 0);
        Constants.currentLevel = PlayerPrefs.GetInt("LevelXP", 0);
        // At most one level is gained per call, and surplus XP is dropped: with 120 XP against 100
        // required, the level rises by one and XP becomes 0.
        if (Constants.currentXP >= Constants.GetRequiredXP())
        {
            PlayerPrefs.SetInt("LevelXP", PlayerPrefs.GetInt("LevelXP") + 1);
            Constants.currentLevel = PlayerPrefs.GetInt("LevelXP");
            PlayerPrefs.SetInt("XP", 0);
            Constants.currentXP = PlayerPrefs.GetInt("XP");
        }
        levelText.text = "LVL " + Constants.currentLevel;
        // For example, 30 of 100 gives a fill of 0.3.
        xpText.fillAmount = (float)Constants.currentXP / (float)Constants.GetRequiredXP();
        print("current xp " + Constants.currentXP);
        print("required " + Constants.GetRequiredXP());
    }

}
