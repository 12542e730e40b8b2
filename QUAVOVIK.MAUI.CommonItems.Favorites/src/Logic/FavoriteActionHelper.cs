/*
 * Decides whether favorite actions are usable and picks the icon name for each action. Both
 * methods need internet availability and a connected device together. GetActionIcon checks
 * connectivity itself unless told to skip it, then returns either the enabled or the disabled
 * image name for the given FavoritesActionType.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using MvvmHelpers;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.Logic;

internal static class FavoriteActionHelper
{
    /// <summary>
    /// Determine if a given action inside a favorite is available to the user
    /// </summary>
    public static bool IsActionEnabled(bool internetAvailable, bool deviceConnected)
    {
        return internetAvailable && deviceConnected;
    }

    public static string GetActionIcon(FavoritesActionType actionType, bool isDeviceConnected = true, bool skipInternetConnectivity = false)
    {
        // A true skipInternetConnectivity treats internet as available without calling
        // ConnectivityHandler. For example, skip true with a connected device gives fav_apply_icon
        // for Apply, while a disconnected device gives fav_apply_disabled_icon.
        var isInternetAvailable = skipInternetConnectivity || ConnectivityHandler.IsInternetAvailable();
        switch (actionType)
        {
            case FavoritesActionType.Apply:
                return isInternetAvailable && isDeviceConnected ? "fav_apply_icon" : "fav_apply_disabled_icon";
            case FavoritesActionType.Delete:
                return isInternetAvailable && isDeviceConnected ? "fav_delete_icon" : "fav_delete_disabled_icon";
            case FavoritesActionType.Import:
                return isInternetAvailable && isDeviceConnected ? "fav_import_icon" : "fav_import_disabled_icon";
            case FavoritesActionType.ImportApply:
                return isInternetAvailable && isDeviceConnected ? "fav_import_apply_icon" : "fav_import_apply_disabled_icon";
            case FavoritesActionType.Rename:
                return isInternetAvailable && isDeviceConnected ? "fav_rename_icon" : "fav_rename_disabled_icon";
            case FavoritesActionType.Share:
                return isInternetAvailable && isDeviceConnected ? "fav_share_icon" : "fav_share_disabled_icon";
            // Values outside the six enum members get an empty icon name.
            default:
                return "";
        }
    }
}
