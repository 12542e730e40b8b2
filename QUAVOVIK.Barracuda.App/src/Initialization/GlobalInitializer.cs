/*
 * Sets up the shared user-account module with the terms-of-use and privacy-policy URLs and with
 * the action to run on disconnection.
 */
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.Logic.ServiceMode;
using _CommonUserAccountInitializer = QUAVOVIK.MAUI.CommonItems.UserAccount.CommonUserAccountInitializer;

namespace QUAVOVIK.Barracuda.App.Initialization
{
    public static class GlobalInitializer
    {
        public static void InitializeCommonItems()
        {
            InitializeAccountManagement();
        }

        private static void InitializeAccountManagement()
        {
            _CommonUserAccountInitializer.InitializeUrls(AppResources.URL_CONDITION_OF_USE, AppResources.URL_PRIVACY_POLICY);
            // The action stops the service-mode watcher, awaits the sensor disconnect and data
            // cleanup, then returns navigation to the root page.
            _CommonUserAccountInitializer.InitializeDisconnectionAction(async () =>
            {
                ServiceModeWatcher.Stop();
                await SensorDisconnector.DisconnectFromSensor();

                await Shell.Current.Navigation.PopToRootAsync();
            });
        }
    }
}
