using UnityEngine;

/// <summary>
/// Saved settings and the XP level shared by the game's scripts.
/// </summary>
public static class Constants
{
    public static int currentXP;
    public static int currentLevel;

    /// <summary>
    /// The saved "Sound" setting; a missing key means sound on.
    /// </summary>
    public static bool isSoundOn()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1;
    }

    /// <summary>
    /// 100 XP for the first level, 100 more for each level after it.
    /// </summary>
    public static int GetRequiredXP()
    {
        return (currentLevel + 1) * 100;
    }

    public static void AddXP(int xp)
    {
        PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP", 0) + xp);
    }
}
