using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;

namespace QUAVOVIK.MAUI.CommonItems.Notifications.Logic
{
    /// <summary>
    /// Data manager for notifications, deals with API communication for notifications
    /// </summary>
    public class EcosystemNotificationManager : NotificationManager, IEcosystemNotificationManager
    {
        public EcosystemNotificationManager(string apiUrl) : base(apiUrl) { }

        /// <summary>
        /// Method to check connectivity before start operation
        /// </summary>
        /// <returns> True if internet access is available </returns>
        protected override bool CanExecute()
        {
            return ConnectivityHandler.IsInternetAvailable();
        }

        
    }
}
