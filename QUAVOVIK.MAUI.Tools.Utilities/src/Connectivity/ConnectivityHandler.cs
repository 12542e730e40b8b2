/*
 * Tells whether the phone can reach the internet, from the MAUI connectivity state, so that callers
 * can warn the user before a REST call instead of waiting for it to fail.
 */
using Microsoft.Maui.Networking;

namespace QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

public static class ConnectivityHandler
{
    /// <summary>
    /// True only when the current network access is full internet access (not local or constrained).
    /// </summary>
    public static bool IsInternetAvailable()
    {
        return Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
    }
}
