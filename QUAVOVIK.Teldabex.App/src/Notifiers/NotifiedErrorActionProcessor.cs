/*
 * Sends each global Bluetooth error type to a UI handler that always runs on the main thread,
 * either directly or queued with BeginInvokeOnMainThread. The permission, Bluetooth-off and
 * unexpected-error handlers push a modal error page and show a message. The first two pop that
 * page only once the condition has cleared, and call themselves again while it persists. The
 * disconnection handler shows a loader popup while an IBluetoothReconnector attempt runs, with a
 * static flag allowing one attempt at a time. If the attempt fails, it offers a retry or navigates
 * back. Every handler is async void, so Process returns before any dialog is closed.
 */
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using CommunityToolkit.Maui.Views;

namespace QUAVOVIK.Teldabex.App.Notifiers
{
    using QUAVOVIK.MAUI.GUI.CustomTools;
    using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
    using QUAVOVIK.Teldabex.Communication.BLE.Interfaces;
    using QUAVOVIK.Teldabex.Communication.BLE.Logic;
    using MetroLog;

    public static class NotifiedErrorActionProcessor
    {
        private static readonly ILogger _logger = LoggerFactory.GetLogger("NotifiedErrorActionProcessor");

        /// <summary>
        /// Tracks if a reconnection popup is already being shown
        /// </summary>
        private static bool _reconnectionInProgress = false;

        /// <summary>
        /// An unknown enum value throws ArgumentOutOfRangeException on both paths, synchronously on
        /// the caller's thread and before anything is dispatched.
        /// </summary>
        public static void Process(GlobalErrorType errorType, Dictionary<string, object>? metaData = null)
        {
            // On the UI thread, the handler runs inline until its first await.
            if (MainThread.IsMainThread)
            {
                switch (errorType)
                {
                    case GlobalErrorType.BluetoothPermissionsNotGranted:
                        HandleBluetoothPermissionsNotGranted();
                        break;
                    case GlobalErrorType.BluetoothNotActivated:
                        HandleBluetoothNotActivated();
                        break;
                    case GlobalErrorType.DeviceDisconnected:
                        HandleDeviceDisconnected(metaData);
                        break;
                    case GlobalErrorType.Other:
                        HandleOtherErrors();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(errorType), errorType, null);
                }
            }
            else
            {
                // Off the UI thread, each handler is only queued. For the disconnection case the
                // lambda captures metaData so it can be passed along.
                switch (errorType)
                {
                    case GlobalErrorType.BluetoothPermissionsNotGranted:
                        MainThread.BeginInvokeOnMainThread(HandleBluetoothPermissionsNotGranted);
                        break;
                    case GlobalErrorType.BluetoothNotActivated:
                        MainThread.BeginInvokeOnMainThread(HandleBluetoothNotActivated);
                        break;
                    case GlobalErrorType.DeviceDisconnected:
                        MainThread.BeginInvokeOnMainThread(() => {
                            HandleDeviceDisconnected(metaData);
                        });
                        break;
                    case GlobalErrorType.Other:
                        MainThread.BeginInvokeOnMainThread(HandleOtherErrors);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(errorType), errorType, null);
                }
            }
        }

        private static async void HandleBluetoothPermissionsNotGranted()
        {
            // Without a main page there is nothing to show the error on, so it is dropped without
            // a message.
            if (Application.Current?.MainPage == null)
                return;

            // ShowErrorPage is async void, so the popup below can appear before the modal push has
            // finished.
            ShowErrorPage();

            var okChosen =
                await PopupGenerator.Show(new MessagePopup(Resources.Languages.AppResources.POPUP_BLUETOOTH_PERMISSION_REQUIRED, EnumAlertLevel.Warning.ToString(), okButtonText: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK, cancelButtonText: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_GO_SETTINGS, title: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_WARNING));

            // A false result is treated as the settings choice, and it opens the app's settings
            // screen.
            if (!okChosen)
            {
                AppInfo.Current.ShowSettingsUI();
                await Task.Delay(1000);
            }

            // Check if the permissions are still not granted when user return back
            if (!await MAUI.Communication.BLE.Common.CommonBluetoothInitializer.CheckAndRequestBluetoothPermission())
            {
                // While permission is still missing, the handler calls itself again. ShowErrorPage
                // pushes another page only if the current page's title is not "ErrorPage". The
                // return skips HideErrorPage because the nested call owns the pop.
                HandleBluetoothPermissionsNotGranted();
                return;
            }

            // Pops the modal pushed earlier, now that permission is confirmed.
            HideErrorPage();
        }

        private static async void HandleBluetoothNotActivated()
        {
            if (Application.Current?.MainPage == null)
                return;

            ShowErrorPage();

            // Nothing here opens Bluetooth settings, so the state is rechecked only after the
            // alert is dismissed.
            await Application.Current.MainPage.DisplayAlert(
                Resources.Languages.AppResources.BLE_ISSUE_TITLE,
                Resources.Languages.AppResources.BLE_NOT_ACTIVATED,
                MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            );

            // User should activated the Bluetooth manually.
            if (!MAUI.Communication.BLE.Common.CommonBluetoothInitializer.IsBluetoothActivated())
            {
                // Repeats the alert until IsBluetoothActivated reports true. The nested call pops
                // the page, which is why this path returns early.
                HandleBluetoothNotActivated();
                return;
            }

            HideErrorPage();
        }

        private static async void HandleDeviceDisconnected(Dictionary<string, object> metaData)
        {
            if (Application.Current?.MainPage == null)
                return;

            // If a reconnection is already in progress, don't trigger another one
            if (_reconnectionInProgress)
                return;

            // Le processus de reconnection
            BluetoothDeviceCurrentState.ReconnectionProcessInProgress = true;
            _reconnectionInProgress = true;
            // metaData must contain "DeviceName" as a string and "DeviceId" as a Guid. A null
            // dictionary, a missing key or a wrong type throws, and the catch below turns that
            // into a log entry and navigation back.
            try
            {
                // Afficher la popup de reconnection
                var labelTitle = string.Format(Resources.Languages.AppResources.DEVICE_RECONNECTION_MESSAGE,
                    (string)metaData["DeviceName"], "\n");
                var reconnectionLoader = new LoaderPopupPage(labelTitle);
                // The popup is not awaited, so the reconnection starts while the loader is
                // displayed. Both outcomes close it explicitly.
                Shell.Current.ShowPopupAsync(reconnectionLoader);
                var reconnectionResult = await DependencyResolver.Resolve<IBluetoothReconnector>()
                    .Reconnection((Guid)metaData["DeviceId"], (string)metaData["DeviceName"]);

                if (reconnectionResult)
                {
                    // Si la reconnection réussi
                    // Autoriser la vérification en arrière-plan à ne pas afficher de popup si le périphérique est déconnecté
                    BluetoothDeviceCurrentState.ReconnectionProcessInProgress =
                        false; // Fin du processus de reconnection
                    reconnectionLoader.Close();
                }
                else
                {
                    // The loader is closed before the failure popup so the two are never stacked.
                    reconnectionLoader.Close();
                    // Si la reconnection échoue
                    var newDecision = await PopupGenerator.Show(
                        new MessagePopup(Resources.Languages.AppResources.DEVICE_RECONNECTION_FAILED,
                            EnumAlertLevel.Critical.ToString(), okButtonText: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources
                                .GENERAL_RETRY,
                            cancelButtonText: MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources
                                .GENERAL_GO_TO_HOME, title: Resources.Languages.AppResources.DEVICE_RECONNECTION_FAILED_TITLE)
                    );

                    // A true result is treated as retry. The guard is cleared first, otherwise the
                    // recursive call would stop at the in-progress check.
                    if (newDecision)
                    {
                        _reconnectionInProgress = false;
                        HandleDeviceDisconnected(metaData);
                        return;
                    }

                    BluetoothDeviceCurrentState.ReconnectionProcessInProgress = false; // Fin du processus de reconnection
                    // Declining a retry ends the process and returns to an earlier page.
                    GoToSearchDevicePage();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a bad metaData entry, is logged and leads to the same
                // navigation as declining a retry.
                _logger.Error("Error during reconnection process : " + ex.Message, ex);
                GoToSearchDevicePage();
            }
            finally
            {
                _reconnectionInProgress = false;
            }

        }

        private static async void HandleOtherErrors()
        {
            if (Application.Current?.MainPage == null)
                return;

            // Unlike the Bluetooth handlers, this one has no condition to recheck, so the page is
            // popped after a single acknowledgement.
            ShowErrorPage();

            await Application.Current.MainPage.DisplayAlert(
                Resources.Languages.AppResources.UNEXPECTED_ERROR_TITLE,
                Resources.Languages.AppResources.UNEXPECTED_ERROR_MESSAGE,
                QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            );

            HideErrorPage();
        }

        /// <summary>
        /// Adds the error page to the modal stack, a hack to show the error page on top of the current page.
        /// By using the modal stack, it hides the navigation bar and prevents navigation.
        /// </summary>
        private static async void ShowErrorPage()
        {
            // To avoiding to have the error page twice, we check if there is not already one open
            if (Shell.Current.CurrentPage == null || Shell.Current.CurrentPage.Title != "ErrorPage")
            {
                // Pushed without animation. Callers do not wait for the push to finish.
                await Shell.Current.Navigation.PushModalAsync(DependencyResolver.Resolve<Views.Others.ErrorPage>(), false);
            }
        }

        private static async void HideErrorPage()
        {
            // Pops whichever modal is on top, without checking that it is the error page.
            await Shell.Current.Navigation.PopModalAsync(false);
        }

        private static async void GoToSearchDevicePage()
        {
            // Fermer toutes les pages en dessous de la page search devices pour y revenir directement avec la navigation
            int numberPageToClose = Shell.Current.Navigation.NavigationStack.Count() - 2;

            string navigationUrl = "";
            // Builds one "../" per page above the first two stack entries. For example, a stack of
            // 5 gives 3 and the route "../../../". A stack of 2 or fewer gives a count of zero or
            // less, so the loop adds nothing and the route is empty.
            for (int i = 0; i < numberPageToClose; i++)
            {
                navigationUrl += "../";
            }
            
            await Shell.Current.GoToAsync(navigationUrl);
        }
    }
}
