/*
 * Sets a minimap arrow's rotation to a given quaternion, fetching the arrow's RectTransform on
 * first use and caching it.
 */
using UnityEngine;

/// <summary>Direction arrow on a map for the player.</summary>
[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour
{
    #region Private fields

    private RectTransform _arrowRect;

    #endregion

    #region Public methods

    public void rotate(Quaternion quat)
    {
        ArrowRect.rotation = quat;
    }

    #endregion

    #region Properties

    public RectTransform ArrowRect
    {
        get
        {
            if (!_arrowRect) {
                _arrowRect = GetComponent<RectTransform>();
                // When the component is missing this only logs an error and returns null, and
                // since the field stays empty the lookup runs again on the next access.
                if (!_arrowRect) Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
            }

            return _arrowRect;
        }
    }

    #endregion
}
