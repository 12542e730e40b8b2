/*
 * Adapts the shared support-zone manager to this app's interface, and the API address goes to the
 * base untouched.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

namespace QUAVOVIK.Barracuda.Logic.Ecosystem
{
    public class EcosystemSupportZoneManager : SupportZoneManager, IEcosystemSupportZoneManager
    {
        public EcosystemSupportZoneManager(string apiUrl) : base(apiUrl)
        { }

        /// <summary>
        /// Returns false whenever no internet connection is reported.
        /// </summary>
        protected override bool CanExecute()
        {
            return ConnectivityHandler.IsInternetAvailable();
        }
    }
}
