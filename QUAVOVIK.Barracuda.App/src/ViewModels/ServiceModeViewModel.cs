/*
 * Reads the device's service-mode state, lets the user toggle it, and writes it back on confirm.
 * Init runs unawaited from the constructor. Only a successful read sets _isInitialized, so the
 * value set while loading does not reveal the sticky confirm button, but later toggles do. Confirm
 * writes On or Off, updates ServiceModeWatcher, shows a success snackbar and navigates back. A
 * failed read or write shows an error snackbar and stops there.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.ServiceMode;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Barracuda.App.ViewModels;

[SuppressMessage("Performance", "CA1822", Justification = "Must be public in case need to be accessed in Bindings")]
public class ServiceModeViewModel : BleCommonBaseViewModel
{
    private bool _isInitialized;
    private bool _serviceModeActivated;

    /// <summary>
    /// Must be assigned before the user toggles the switch after a successful Init, because the
    /// setter then dereferences it.
    /// </summary>
    public StickyButton ConfirmStickyButton = null!;

    public bool ServiceModeActivated
    {
        get => _serviceModeActivated;
        set
        {
            SetProperty(ref _serviceModeActivated, value);

            if (_isInitialized && !ConfirmStickyButton.IsVisible)
            {
                ConfirmStickyButton.Show();
            }
        }
    }
    public AsyncCommand ConfirmCommand { get; set; }

    public ServiceModeViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        ConfirmCommand = new AsyncCommand(Confirm);
        Init();
    }

    private async void Init()
    {
        var report = await CommandFetcher.GetServiceMode();
        if (report.Status != MessageReportStatus.OK)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }

        ServiceModeActivated = report.Result.Value == Activation.On;
        _isInitialized = true;
    }

    private async Task Confirm()
    {
        var newServiceModeState = ServiceModeActivated ? Activation.On : Activation.Off;
        var report = await CommandWriter.Write(CommandType.SetServiceMode, newServiceModeState);
        if (report.Status != MessageReportStatus.OK)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }

        ServiceModeWatcher.UpdateState(newServiceModeState);
        SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
        // Keeps this page shown for 500 ms after the success snackbar before navigating back.
        await Task.Delay(500);
        GoToPreviousPage(true);
    }
}
