// Stands in for the Android runtime-permissions plugin (AndroidPermissionsManager): a device on which
// the player has granted no permission.
public class AndroidPermissionsManager
{
    public static bool IsPermissionGranted(string permissionName)
    {
        return false;
    }
}
