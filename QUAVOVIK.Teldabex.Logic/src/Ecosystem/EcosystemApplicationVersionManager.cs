/*
 * Application version manager for the given API URL whose CanExecute check passes only while the
 * connectivity helper reports internet access; everything else comes from the base class.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.Teldabex.Logic.Interfaces;


namespace QUAVOVIK.Teldabex.Logic.Ecosystem;

public class EcosystemApplicationVersionManager : ApplicationVersionManager, IEcosystemApplicationVersionManager
{
    public EcosystemApplicationVersionManager(string apiUrl) : base(apiUrl)
    {
    }

    protected override bool CanExecute() => ConnectivityHandler.IsInternetAvailable();
}
