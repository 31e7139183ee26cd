using UnityEngine;

/// <summary>
/// The current level's settings: its reward, who the player plays, and which LevelGuide tip is
/// the level's.
/// </summary>
public class FurtherLevelHandler : MonoBehaviour
{
    public enum PlayerType
    {
        prisoner,
        policeMan
    }

    public PlayerType playerType;
    public int levelCompleteCash = 500;
    public int levelXP = 100;
    public LevelGuide levelGuide;
    public int tipIndex;
}
