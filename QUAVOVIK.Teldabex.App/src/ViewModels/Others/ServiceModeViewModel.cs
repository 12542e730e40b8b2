/*
 * Reads the device's current service-mode state over BLE at construction and, once that read
 * succeeds, marks the view model initialized. After that, any change to ServiceModeActivated
 * reveals the sticky confirm button. Confirm writes the chosen state, mirrors it into
 * ServiceModeWatcher and navigates back.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.ServiceMode;
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels.Others;

public class ServiceModeViewModel : BleMvvmHelpersCommonBaseViewModel
{
    public StickyButton ConfirmStickyButton;

    /// <summary>
    /// Stays false until the initial read succeeds, so the setter ignores the value Init assigns.
    /// </summary>
    bool _isInitialized;
    
    bool _serviceModeActivated;
    public bool ServiceModeActivated
    {
        get => _serviceModeActivated;

        set
        {
            SetProperty(ref _serviceModeActivated, value);

            // ConfirmStickyButton must be assigned before the first change after initialization,
            // since the setter dereferences it.
            if (_isInitialized && ConfirmStickyButton.IsVisible is false)
            {
                ConfirmStickyButton.Show();
            }
        }
    }

    public AsyncCommand ConfirmCommand { get; set; }

    public ServiceModeViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        ConfirmCommand = new AsyncCommand(Confirm);
        // Init is async void, so the constructor returns before the device read completes.
        Init();
    }

    private async void Init()
    {
        var getServiceModeResult = await CommandFetcher.Get<BiStateActivation>(CommandType.ServiceModeState);

        if (getServiceModeResult.Status is not MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error,
                CommonResources.GENERAL_OPERATION_FAILED,
              2
            );
            // Leaving _isInitialized false here means later toggles never show the confirm button.
            return;
        }

        // Assigned before _isInitialized is set, so loading the device value does not reveal the
        // confirm button.
        ServiceModeActivated = getServiceModeResult.Result.Value is BiStateActivation.On;

        _isInitialized = true;
    }

    private async Task Confirm()
    {
        // Maps the toggle to the device value: true becomes On, false becomes Off.
        var newServiceModeState = ServiceModeActivated ? BiStateActivation.On : BiStateActivation.Off;

        var writeServiceModeResult = await CommandWriter.Write(CommandType.ServiceModeState, newServiceModeState);

        if (writeServiceModeResult.Status is not MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error,
                CommonResources.GENERAL_OPERATION_FAILED,
              2
            );
            return;
        }

        // Updated only after a successful write, so the app's status follows the device.
        ServiceModeWatcher.UpdateState(newServiceModeState);

        SnackBarNotifier.Notify(SnackBarType.Success,
               CommonResources.GENERAL_OPERATION_SUCCEEDED,
              2
        );

        // Pauses 500 ms after the success notice before leaving the page.
        await Task.Delay(500);

        GoToPreviousPage(true);
    }
}
