/*
 * Wraps the base diagnostics manager with the given API URL and allows execution only while
 * ConnectivityHandler reports internet access.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

namespace QUAVOVIK.Barracuda.Diagnostics.Logic;

public class EcosystemDiagnosticsReporter : DiagnosticsManager, IEcosystemDiagnosticsReporter
{
    public EcosystemDiagnosticsReporter(string apiUrl) : base(apiUrl)
    {
    }

    protected override bool CanExecute()
    {
        return ConnectivityHandler.IsInternetAvailable();
    }
}
