/*
 * Gives the radius of the minimap's inner circle from its own RectTransform, which is looked up
 * once and then cached.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Inner map circle</summary>
[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour
{
    #region Public methods

    public float getMapRadius()
    {
        
        var corners = new Vector3[4];
        InnerMapRect.GetLocalCorners(corners);

        float radius;
        // Corner 0 is the bottom-left corner, relative to the pivot; with a centred pivot its
        // coordinates are minus half the width and minus half the height, and the smaller half is
        // the radius of the largest circle that fits, so a 200x150 rect gives 75.
        if (Mathf.Abs(corners[0].x) < Mathf.Abs(corners[0].y)) radius = Mathf.Abs(corners[0].x);
        else radius = Mathf.Abs(corners[0].y);
        return radius;
    }

    #endregion

    #region Private fields

    private RectTransform _innerMapRect;

    #endregion

    #region Properties

    public RectTransform InnerMapRect
    {
        get
        {
            if (!_innerMapRect) {
                _innerMapRect = GetComponent<RectTransform>();
            }

            return _innerMapRect;
        }
    }

    #endregion
}
