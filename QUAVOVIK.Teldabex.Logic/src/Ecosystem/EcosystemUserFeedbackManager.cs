/*
 * User feedback manager for the given API URL whose CanExecute check passes only while the
 * connectivity helper reports internet access.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.Teldabex.Logic.Interfaces;


namespace QUAVOVIK.Teldabex.Logic.Ecosystem;

public class EcosystemUserFeedbackManager : UserFeedbackManager, IEcosystemUserFeedbackManager
{
    public EcosystemUserFeedbackManager(string apiUrl) : base(apiUrl)
    {
    }

    protected override bool CanExecute() => ConnectivityHandler.IsInternetAvailable();
}
