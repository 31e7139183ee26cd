using UnityEngine;

/// <summary>
/// Hands out the level's cover points to pro shooters, each point once.
/// </summary>
public class PointManager : MonoBehaviour
{
    public static PointManager instance;

    public Transform[] alertPoints;

    int assigned;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The next free cover point, or null when all are taken.
    /// </summary>
    public Transform AssignAlertPoint()
    {
        return assigned < alertPoints.Length ? alertPoints[assigned++] : null;
    }
}
