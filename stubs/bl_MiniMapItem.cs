// Stands in for bl_MiniMapItem of a third-party minimap asset: an object's item on that minimap.
// Only what the scripts use: the item has an icon while it is on the map.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>The item's icon on the minimap, made at Start; destroyed when the item leaves the map.</summary>
    public GameObject icon;

    void Start()
    {
        icon = new GameObject(name + " MiniMapItem");
    }

    /// <summary>Takes the item off the map (the asset fades the icon out unless inmediate).</summary>
    public void DestroyItem(bool inmediate)
    {
        Destroy(icon);
    }
}
