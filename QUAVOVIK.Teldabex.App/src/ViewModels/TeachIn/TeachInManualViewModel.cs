/*
 * Runs a manual teach-in screen where the user drives a tilt motor through the command writer,
 * then moves on to the doors page or back to the previous page. The constructor wires four async
 * commands and shows the adjust-angle question and back button. Answering yes sends an angle start
 * and switches the screen to the tilt controls. The plus and minus handlers share
 * _longPressInProgress: a long press starts continuous motion, and the release that follows sends
 * a stop. A release without a long press sends one step instead. Confirm and abort both send the
 * tilt-angle stop and navigate only when the report is a success.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels.TeachIn;

public class TeachInManualViewModel : BleMvvmHelpersCommonBaseViewModel
{
    public AsyncCommand AdjustAngleYesCommand { get; set; }
    public AsyncCommand AdjustAngleNoCommand { get; set; }
    public AsyncCommand TiltConfirmCommand { get; set; }
    public AsyncCommand TiltAbortCommand { get; set; }

    /// <summary>
    /// Set by either long-press handler and cleared by the next release on either button, after its
    /// stop write completes.
    /// </summary>
    bool _longPressInProgress;

    bool _isAdjustAngleVisible;
    public bool IsAdjustAngleVisible
    {
        get => _isAdjustAngleVisible;
        set => SetProperty(ref _isAdjustAngleVisible, value);
    }

    bool _isTiltAngleVisible;
    public bool IsTiltAngleVisible
    {
        get => _isTiltAngleVisible;
        set => SetProperty(ref _isTiltAngleVisible, value);
    }

    bool _isPreviousVisible;
    public bool IsPreviousVisible
    {
        get => _isPreviousVisible;
        set => SetProperty(ref _isPreviousVisible, value);
    }

    public TeachInManualViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        AdjustAngleYesCommand = new AsyncCommand(AdjustAngleYes);
        AdjustAngleNoCommand = new AsyncCommand(AdjustAngleNo);
        TiltConfirmCommand = new AsyncCommand(TiltConfirm);
        TiltAbortCommand = new AsyncCommand(TiltAbort);

        InitUI();
    }

    public async void ExecuteLongPressOnPlus()
    {
        _longPressInProgress = true;
        await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.TiltUpContinuously);
    }

    public async void ExecuteReleaseOnPlus()
    {
        // A release after a long press ends the continuous motion with Stop and returns, so no
        // extra step is added on top of it.
        if (_longPressInProgress)
        {
            await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.Stop);
            _longPressInProgress = false;
            return;
        }

        await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.TiltUpStep);
    }

    public async void ExecuteLongPressOnMinus()
    {
        _longPressInProgress = true;
        await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.TiltDownContinuously);
    }

    public async void ExecuteReleaseOnMinus()
    {
        if (_longPressInProgress)
        {
            await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.Stop);
            _longPressInProgress = false;
            return;
        }
        await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.TiltDownStep);
    }

    private void InitUI()
    {
        IsAdjustAngleVisible = true;
        IsPreviousVisible = true;
    }

    private async Task AdjustAngleYes()
    {
        var report = await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.AngleStart);
        // On any status other than success, an error snackbar is shown and the visibility flags
        // stay as they are, so the user remains on the question.
        if (report.Status != QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.MessageReportSuccess)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }
        // Hides the question and back button and shows the tilt controls, which moves the screen
        // into its adjusting stage.
        IsAdjustAngleVisible = false;
        IsPreviousVisible = false;
        IsTiltAngleVisible = true;
    }

    private async Task AdjustAngleNo()
    {
        // The popup is started without being awaited, so its delay runs while navigation proceeds.
        ShowProcessingPopup(message: CommonResources.GENERAL_PLEASE_WAIT);
        await Shell.Current.GoToAsync("TeachInManualDoorsPage");
    }

    private async Task TiltConfirm()
    {
        // The popup is shown before the write. If the write fails, the popup still closes after
        // its own delay while the error snackbar appears.
        ShowProcessingPopup(message: AppResources.TEACH_IN_PROCESSING);
        var report = await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.TiltAngleStop);
        if (report.Status != QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.MessageReportSuccess)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }
        await Shell.Current.GoToAsync("TeachInManualDoorsPage");
    }

    private async Task TiltAbort()
    {
        var report = await CommandWriter.Write(CommandType.S_Teach_Control_Adjust_Tilt_Motor, S_MotorAction.TiltAngleStop);
        if (report.Status != QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.MessageReportSuccess)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return;
        }
        GoToPreviousPage(true);
    }

    /// <summary>
    /// Fire and forget: the popup task is not awaited, and the loader closes after durationInMs
    /// (1250 ms by default) regardless of whether the work it covers has finished.
    /// </summary>
    private async void ShowProcessingPopup(string message, int durationInMs = 1250)
    {
        var loader = new LoaderPopupPage(message);
        Shell.Current.ShowPopupAsync(loader);
        await Task.Delay(durationInMs);
        loader.Close();
    }
}
