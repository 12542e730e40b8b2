/*
 * Binds the shared diagnostics manager to an API URL and answers its CanExecute check with whether
 * internet access is currently available.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

namespace QUAVOVIK.Teldabex.Diagnostics.Logic;

public class EcosystemDiagnosticsReporter(string apiUrl) : DiagnosticsManager(apiUrl), IEcosystemDiagnosticsReporter
{
    protected override bool CanExecute()
    {
        return ConnectivityHandler.IsInternetAvailable();
    }
}
