/*
 * Builds a UserManager for the given API URL whose CanExecute returns whether ConnectivityHandler
 * reports internet access.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;

internal class EcosystemUserManager(string apiUrl) : UserManager(apiUrl), IEcosystemUserManager
{
    protected override bool CanExecute()
    {
        return ConnectivityHandler.IsInternetAvailable();
    }
}
