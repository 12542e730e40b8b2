/*
 * Builds an OptionManager for the given API URL whose CanExecute returns whether
 * ConnectivityHandler reports internet access.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;

internal class EcosystemOptionManager(string apiUrl) : OptionManager(apiUrl), IEcosystemOptionManager
{
    protected override bool CanExecute()
    {
        return ConnectivityHandler.IsInternetAvailable();
    }
}
