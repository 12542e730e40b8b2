/*
 * Builds a SupportZoneManager for the given API URL whose CanExecute returns whether
 * ConnectivityHandler reports internet access.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;

public class EcosystemSupportZoneManager(string apiUrl) : SupportZoneManager(apiUrl), IEcosystemSupportZoneManager
{
    protected override bool CanExecute()
    {
        return ConnectivityHandler.IsInternetAvailable();
    }
}
