/*
 * Sets up the shared user-account component at startup. It supplies the terms-of-use and
 * privacy-policy links from app resources, plus the action to run when the user disconnects.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.ServiceMode;

namespace QUAVOVIK.Teldabex.App.Initialization
{
    public static class GlobalInitializer
    {
        #region Public methods
        /// <summary>
        /// Startup entry point; at present it only configures account management.
        /// </summary>
        public static void InitializeCommonItems()
        {
            InitializeAccountManagement();
        }
        #endregion

        #region Private methods

        private static void InitializeAccountManagement()
        {
            CommonUserAccountInitializer.InitializeUrls(AppResources.URL_CONDITION_OF_USE, AppResources.URL_PRIVACY_POLICY);
            // On logout the steps run in order. The service-mode watcher is stopped, then the
            // sensor disconnection is awaited, and only after that does navigation pop back to the
            // root page.
            CommonUserAccountInitializer.InitializeDisconnectionAction(async () => 
            { 
                ServiceModeWatcher.Stop();
                await SensorDisconnector.DisconnectFromSensor();
                await Shell.Current.Navigation.PopToRootAsync();
            });
        }
        #endregion

    }
}
