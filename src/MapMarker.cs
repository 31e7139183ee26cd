using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its object on the minimap: an icon under the MarkerGroup, placed by the object's offset
/// from the player (east right, north up), kept inside the InnerMap circle. It also turns the
/// MapArrow with the player.
/// </summary>
[AddComponentMenu("MiniMap/Map marker")]
public class MapMarker : MonoBehaviour
{
    /// <summary>The icon's sprite; CCTV_CAM and Enemy_Behaviour change it.</summary>
    public Sprite markerSprite;
    /// <summary>Map units per world unit.</summary>
    public float scale = 1f;

    private Image icon;
    private Transform player;
    private InnerMap innerMap;
    private MapArrow mapArrow;

    /// <summary>
    /// Found through GameManager, since the minimap panel can be hidden and the player inactive
    /// (during an intro) when this starts.
    /// </summary>
    void Start()
    {
        player = GameManager.Instance.Player.transform;
        GameObject miniMap = GameManager.Instance.uiManager.miniMapPanel;
        innerMap = miniMap.GetComponentInChildren<InnerMap>(true);
        mapArrow = miniMap.GetComponentInChildren<MapArrow>(true);
        icon = new GameObject(name + " Marker").AddComponent<Image>();
        icon.rectTransform.SetParent(miniMap.GetComponentInChildren<MarkerGroup>(true).MarkerGroupRect, false);
    }

    /// <summary>
    /// Runs after this frame's moves. An offset of 10 units east gives (10 * scale, 0); a farther
    /// one than the map radius sits on the rim in its direction.
    /// </summary>
    void LateUpdate()
    {
        Vector3 offset = (transform.position - player.position) * scale;
        icon.rectTransform.anchoredPosition = Vector2.ClampMagnitude(new Vector2(offset.x, offset.z), innerMap.getMapRadius());
        icon.sprite = markerSprite;
        // UI angles run counterclockwise, yaw clockwise seen from above.
        mapArrow.rotate(Quaternion.Euler(0f, 0f, -player.eulerAngles.y));
    }

    void OnDestroy()
    {
        // The icon can already be gone when the scene unloads.
        if (icon)
        {
            Destroy(icon.gameObject);
        }
    }
}
