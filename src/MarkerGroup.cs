/*
 * Exposes the marker group's RectTransform, fetched once with GetComponent and cached;
 * RequireComponent ensures the object has one.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof(RectTransform))]
public class MarkerGroup : MonoBehaviour
{
    #region Private fields

    private RectTransform _rectTransform;

    #endregion

    #region Properties

    public RectTransform MarkerGroupRect
    {
        get
        {
            if (!_rectTransform) {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }

    #endregion
}
