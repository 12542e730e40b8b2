/*
 * Turns global error notifications into reactions the user sees, on the UI thread. A missing
 * Bluetooth permission or Bluetooth being off keeps an error page and a prompt up until the
 * condition clears. A lost device connection starts a guarded reconnection with a choice to retry
 * or go back, and any other error shows a generic alert. Process is the entry point and either
 * runs the handler directly or posts it to the main thread. The handlers are async void, so
 * Process returns at their first await, and the caller never sees an exception they raise.
 */
using QUAVOVIK.Barracuda.Communication.BLE.Bluetooth;
using QUAVOVIK.Barracuda.Communication.BLE.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views;
using CommunityToolkit.Maui.Views;
using MetroLog;

namespace QUAVOVIK.Barracuda.App.Notifiers;

public static class NotifiedErrorActionProcessor
{
    private static readonly ILogger _logger = LoggerFactory.GetLogger(nameof(NotifiedErrorActionProcessor));
    /// <summary>
    /// Guards against overlapping reconnection runs. Only HandleDeviceDisconnected reads and writes
    /// it.
    /// </summary>
    private static bool _reconnectionInProgress = false;

    public static void Process(GlobalErrorType errorType, Dictionary<string, object>? metaData = null)
    {
        if (MainThread.IsMainThread)
        {
            switch (errorType)
            {
                case GlobalErrorType.BluetoothPermissionsNotGranted: HandleBluetoothPermissionsNotGranted(); return;
                case GlobalErrorType.BluetoothNotActivated: HandleBluetoothNotActivated(); return;
                case GlobalErrorType.DeviceDisconnected: HandleDeviceDisconnected(metaData); return;
                case GlobalErrorType.OtherErrors: HandleOtherErrors(); return;
                // An unknown error type throws on the calling thread in both branches, before
                // anything is posted.
                default: throw new ArgumentOutOfRangeException(nameof(errorType), errorType, null);
            }
        }

        switch (errorType)
        {
            // Off the main thread the handler is only queued, so Process returns before any UI is
            // shown.
            case GlobalErrorType.BluetoothPermissionsNotGranted: MainThread.BeginInvokeOnMainThread(HandleBluetoothPermissionsNotGranted); return;
            case GlobalErrorType.BluetoothNotActivated: MainThread.BeginInvokeOnMainThread(HandleBluetoothNotActivated); return;
            case GlobalErrorType.DeviceDisconnected: MainThread.BeginInvokeOnMainThread(() => HandleDeviceDisconnected(metaData)); return;
            case GlobalErrorType.OtherErrors: MainThread.BeginInvokeOnMainThread(HandleOtherErrors); return;
            default: throw new ArgumentOutOfRangeException(nameof(errorType), errorType, null);
        }
    }

    private static async void HandleBluetoothPermissionsNotGranted()
    {
        // With no main page there is nothing to show the error on, so the error is dropped.
        if (Microsoft.Maui.Controls.Application.Current?.MainPage == null)
            return;

        ShowErrorPage();
        // When the popup returns false, the system settings for the app are opened, followed by a
        // 1 s pause before permission is checked again.
        if (!await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_BLUETOOTH_PERMISSION_REQUIRED,
                nameof(EnumAlertLevel.Error), true, CommonResources.GENERAL_OK, CommonResources.GENERAL_GO_SETTINGS, CommonResources.GENERAL_WARNING)))
        {
            AppInfo.ShowSettingsUI();
            await Task.Delay(1000);
        }
        // If permission is still missing, the handler runs again. ShowErrorPage skips a second
        // push, and the popup repeats until permission is granted; only then is the error page
        // popped.
        if (!await CommonBluetoothInitializer.CheckAndRequestBluetoothPermission())
        {
            HandleBluetoothPermissionsNotGranted();
            return;
        }
        HideErrorPage();
    }

    private static async void HandleBluetoothNotActivated()
    {
        if (Microsoft.Maui.Controls.Application.Current?.MainPage == null)
            return;

        ShowErrorPage();
        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(
            AppResources.BLE_ISSUE_TITLE, AppResources.BLE_NOT_ACTIVATED, CommonResources.GENERAL_OK);

        // After the single-button alert closes, the Bluetooth state is read again. The alert
        // repeats until Bluetooth is on, and only then is the error page popped.
        if (!CommonBluetoothInitializer.IsBluetoothActivated())
        {
            HandleBluetoothNotActivated();
            return;
        }
        HideErrorPage();
    }

    private static async void HandleDeviceDisconnected(Dictionary<string, object>? metaData)
    {
        if (Microsoft.Maui.Controls.Application.Current?.MainPage == null)
            return;

        if (_reconnectionInProgress)
            return;  // éviter trop de reconnection...

        // BluetoothDeviceCurrentState.ReconnectionProcessInProgress is the flag other code can
        // read, while _reconnectionInProgress only guards this handler. Every exit path except
        // retry clears them.
        BluetoothDeviceCurrentState.ReconnectionProcessInProgress = true;

        _reconnectionInProgress = true;
        var retryStarted = false;
        LoaderPopupPage? reconnectionLoader = null;
        try
        {
            // metaData must carry "DeviceName" as a string and "DeviceId" as a Guid. A null
            // dictionary, a missing key or a wrong type throws inside the try; the catch then
            // logs, closes the loader and navigates back.
            reconnectionLoader = new LoaderPopupPage(string.Format(AppResources.DEVICE_RECONNECTION_MESSAGE, (string)metaData!["DeviceName"], "\n"));
            // The loader is shown without being awaited, so the reconnection starts at once.
            Shell.Current.ShowPopupAsync(reconnectionLoader);

            if (await DependencyResolver.Resolve<IBluetoothReconnector>().Reconnection((Guid)metaData["DeviceId"], (string)metaData["DeviceName"]))
            {
                BluetoothDeviceCurrentState.ReconnectionProcessInProgress = false;
                reconnectionLoader.Close();
                return;
            }
            reconnectionLoader.Close();
            reconnectionLoader = null;

            if (await PopupGenerator.Show(new MessagePopup(AppResources.DEVICE_RECONNECTION_FAILED,
                    nameof(EnumAlertLevel.Request), false, CommonResources.GENERAL_RETRY, CommonResources.GENERAL_GO_TO_HOME,
                AppResources.DEVICE_RECONNECTION_FAILED_TITLE)))
            {
                // Order matters on retry. The guard is cleared so that the new call passes its
                // check, and the new call sets the guard again before its first await.
                // retryStarted then stops this call's finally block from clearing the flag that
                // the new run now owns.
                _reconnectionInProgress = false; // on démarre une nouvelle tentative
                retryStarted = true;
                HandleDeviceDisconnected(metaData);
                return;
            }

            BluetoothDeviceCurrentState.ReconnectionProcessInProgress = false;
            GoToSearchDevicePage();
        }
        catch (Exception e)
        {
            _logger.Error("Error during reconnection process : " + e.Message, e);
            reconnectionLoader?.Close();
            BluetoothDeviceCurrentState.ReconnectionProcessInProgress = false;
            GoToSearchDevicePage();
        }
        finally
        {
            if (!retryStarted)
                _reconnectionInProgress = false;
        }
    }

    private static async void HandleOtherErrors()
    {
        if (Microsoft.Maui.Controls.Application.Current?.MainPage == null)
            return;

        ShowErrorPage();
        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(
                AppResources.UNEXPECTED_ERROR_TITLE, AppResources.UNEXPECTED_ERROR_MESSAGE, CommonResources.GENERAL_OK);
        HideErrorPage();
    }

    private static async void ShowErrorPage()
    {
        // The push is skipped when the page on display has the title "ErrorPage", so repeated
        // handler runs stack only one error page. The page is the singleton from the container.
        if (Microsoft.Maui.Controls.Shell.Current.CurrentPage == null ||
            Microsoft.Maui.Controls.Shell.Current.CurrentPage.Title != nameof(ErrorPage))
            await Microsoft.Maui.Controls.Shell.Current.Navigation.PushModalAsync(DependencyResolver.Resolve<ErrorPage>(), false);
    }

    private static async void HideErrorPage()
    {
        // Pops whatever modal is on top, without animation, so each call must follow a matching
        // ShowErrorPage.
        await Microsoft.Maui.Controls.Shell.Current.Navigation.PopModalAsync(false);
    }

    private static async void GoToSearchDevicePage()
    {
        // Example: with 5 pages on the stack, 3 are removed and the path becomes "../../../",
        // leaving the bottom two pages.
        var nbOfPagesToNavigateToBack = Microsoft.Maui.Controls.Shell.Current.Navigation.NavigationStack.Count() - 2; // On enlève 2 pages, la Home et la Gobelet Bluetooth page
        var pathBuilder = "";
        for (var i = 0; i < nbOfPagesToNavigateToBack; i++)
            pathBuilder += "../";
        await Microsoft.Maui.Controls.Shell.Current.GoToAsync(pathBuilder);
    }
}
