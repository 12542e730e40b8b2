/*
 * Runs a manual door teach-in as a step-by-step view model, pairing device teach-in statuses with
 * on-screen instructions and threshold sliders. Start loads the four slider ranges from door data,
 * starts teach-in and waits through the initial LEARNING phase. DisplayNextStep then reads the
 * device status, shows the matching movement step, and calls TrackStatus, which waits for that
 * status to change and calls DisplayNextStep again. This repeats until LEARNING is reached, after
 * which ProcessEnvironmentLearning waits for END and moves to the confirm page. Next saves the
 * slider of the current step, and one cancellation source is shared by every wait so that errors
 * and Abort can stop them together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels.TeachIn;

/// <summary>
/// Reached first in the clear-zone state with the current step at START; the base class supplies
/// the error and warning views, the command writer and navigation.
/// </summary>
public class TeachInManualDoorsViewModel : TeachInViewModelBase
{
    private readonly IManualTeachInProcessor _manualTeachInProcessor;
    private readonly IDoorDataProcessor _doorDataProcessor;
    /// <summary>
    /// Step last chosen by DisplayNextStep from the device status; NextCommandAction reads it to
    /// decide which slider value to save.
    /// </summary>
    private ManualTeachInStep _currentStep;
    /// <summary>
    /// Shared by every status wait; cancelling it stops all pending WaitStatus and WhileStatus
    /// calls at once.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Set only by Abort, so that waits failing because of the cancellation do not bring up the
    /// error view.
    /// </summary>
    private bool _teachInAborted;

    /// <summary>
    /// Cleared by DisplayNextStep at each new step and set by Next; TrackStatus reads it to decide
    /// whether the status moved on without the user pressing Next.
    /// </summary>
    private bool _manualActionExecuted;

    #region Properties

    /// <summary>
    /// Start and AbortStart belong to the clear-zone screen, while Next and Abort are used during
    /// the movement steps.
    /// </summary>
    public AsyncCommand StartCommand { get; set; }
    public AsyncCommand AbortStartCommand { get; set; }
    public AsyncCommand NextCommand { get; set; }
    public AsyncCommand AbortCommand { get; set; }

    #region Visibilities

    /// <summary>
    /// The clear-zone view is visible at the start; each threshold flag shows the slider for one
    /// movement step.
    /// </summary>
    private bool _isClearZoneVisible;

    public bool IsClearZoneVisible
    {
        get => _isClearZoneVisible;
        set => SetProperty(ref _isClearZoneVisible, value);
    }

    private bool _isThresholdSafetyLeftVisible;

    public bool IsThresholdSafetyLeftVisible
    {
        get => _isThresholdSafetyLeftVisible;
        set => SetProperty(ref _isThresholdSafetyLeftVisible, value);
    }

    private bool _isThresholdOpeningLeftVisible;

    public bool IsThresholdOpeningLeftVisible
    {
        get => _isThresholdOpeningLeftVisible;
        set => SetProperty(ref _isThresholdOpeningLeftVisible, value);
    }

    private bool _isThresholdSafetyRightVisible;

    public bool IsThresholdSafetyRightVisible
    {
        get => _isThresholdSafetyRightVisible;
        set => SetProperty(ref _isThresholdSafetyRightVisible, value);
    }

    private bool _isThresholdOpeningRightVisible;

    public bool IsThresholdOpeningRightVisible
    {
        get => _isThresholdOpeningRightVisible;
        set => SetProperty(ref _isThresholdOpeningRightVisible, value);
    }

    #endregion

    #region Labels

    /// <summary>
    /// Set per step by DisplayNextStep to a GIF file name and a localized instruction text.
    /// </summary>
    private string _imageSource;

    public string ImageSource
    {
        get => _imageSource;
        set => SetProperty(ref _imageSource, value);
    }

    private string _text;

    public string Text
    {
        get => _text;
        set => SetProperty(ref _text, value);
    }

    private bool _isLearningVisible;

    public bool IsLearningVisible
    {
        get => _isLearningVisible;
        set => SetProperty(ref _isLearningVisible, value);
    }

    private bool _isThresholdVisible;

    public bool IsThresholdVisible
    {
        get => _isThresholdVisible;
        set => SetProperty(ref _isThresholdVisible, value);
    }

    private bool _isSuccessVisible;

    public bool IsSuccessVisible
    {
        get => _isSuccessVisible;
        set => SetProperty(ref _isSuccessVisible, value);
    }

    #endregion

    #region Sliders

    /// <summary>
    /// Each slider's value, minimum and maximum come from the matching door data entry in
    /// InitSliderValues, and the value is written back to the device by NextCommandAction.
    /// </summary>
    private double _sliderSafetyLeftWidthValue;

    public double SliderSafetyLeftWidthValue
    {
        get => _sliderSafetyLeftWidthValue;
        set => SetProperty(ref _sliderSafetyLeftWidthValue, value);
    }

    private double _sliderSafetyLeftWidthMinValue;

    public double SliderSafetyLeftWidthMinValue
    {
        get => _sliderSafetyLeftWidthMinValue;
        set => SetProperty(ref _sliderSafetyLeftWidthMinValue, value);
    }

    private double _sliderSafetyLeftWidthMaxValue;

    public double SliderSafetyLeftWidthMaxValue
    {
        get => _sliderSafetyLeftWidthMaxValue;
        set => SetProperty(ref _sliderSafetyLeftWidthMaxValue, value);
    }

    private double _sliderOpeningLeftWidthValue;

    public double SliderOpeningLeftWidthValue
    {
        get => _sliderOpeningLeftWidthValue;
        set => SetProperty(ref _sliderOpeningLeftWidthValue, value);
    }

    private double _sliderOpeningLeftWidthMinValue;

    public double SliderOpeningLeftWidthMinValue
    {
        get => _sliderOpeningLeftWidthMinValue;
        set => SetProperty(ref _sliderOpeningLeftWidthMinValue, value);
    }

    private double _sliderOpeningLeftWidthMaxValue;

    public double SliderOpeningLeftWidthMaxValue
    {
        get => _sliderOpeningLeftWidthMaxValue;
        set => SetProperty(ref _sliderOpeningLeftWidthMaxValue, value);
    }

    private double _sliderSafetyRightWidthValue;

    public double SliderSafetyRightWidthValue
    {
        get => _sliderSafetyRightWidthValue;
        set => SetProperty(ref _sliderSafetyRightWidthValue, value);
    }

    private double _sliderSafetyRightWidthMinValue;

    public double SliderSafetyRightWidthMinValue
    {
        get => _sliderSafetyRightWidthMinValue;
        set => SetProperty(ref _sliderSafetyRightWidthMinValue, value);
    }

    private double _sliderSafetyRightWidthMaxValue;

    public double SliderSafetyRightWidthMaxValue
    {
        get => _sliderSafetyRightWidthMaxValue;
        set => SetProperty(ref _sliderSafetyRightWidthMaxValue, value);
    }

    private double _sliderOpeningRightWidthValue;

    public double SliderOpeningRightWidthValue
    {
        get => _sliderOpeningRightWidthValue;
        set => SetProperty(ref _sliderOpeningRightWidthValue, value);
    }

    private double _sliderOpeningRightWidthMinValue;

    public double SliderOpeningRightWidthMinValue
    {
        get => _sliderOpeningRightWidthMinValue;
        set => SetProperty(ref _sliderOpeningRightWidthMinValue, value);
    }

    private double _sliderOpeningRightWidthMaxValue;

    public double SliderOpeningRightWidthMaxValue
    {
        get => _sliderOpeningRightWidthMaxValue;
        set => SetProperty(ref _sliderOpeningRightWidthMaxValue, value);
    }


    #endregion

    #endregion

    protected override string LoggerName => nameof(TeachInManualDoorsViewModel);

    public TeachInManualDoorsViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter,
        IEcosystemUserFeedbackManager userFeedbackManager, IManualTeachInProcessor manualTeachInProcessor,
        IDoorDataProcessor doorDataProcessor) : base(commandFetcher, commandWriter, userFeedbackManager)
    {
        _manualTeachInProcessor = manualTeachInProcessor;
        _doorDataProcessor = doorDataProcessor;
        _currentStep = ManualTeachInStep.START;
        // Replaced again in ProcessInit, because a source that has been cancelled cannot be
        // reused.
        _cancellationTokenSource = new CancellationTokenSource();

        IsClearZoneVisible = true;


        StartCommand = new AsyncCommand(StartCommandAction);
        AbortStartCommand = new AsyncCommand(AbortStartCommandAction);
        NextCommand = new AsyncCommand(NextCommandAction);
        AbortCommand = new AsyncCommand(AbortCommandAction);
    }

    /// <summary>
    /// Resets only the view and step, so the user goes back to the clear-zone screen and must run
    /// Start again.
    /// </summary>
    protected override Task ErrorRetryCommandAction()
    {
        Init();
        return Task.CompletedTask;
    }

    protected override async Task ErrorAbortCommandAction()
    {
        // Shell relative route that goes back two pages in the navigation stack.
        await GoToPage("../..");
    }


    protected override async Task WarningConfirmCommandAction()
    {
        // Ends teach-in on the device; on a non-OK report, a warning is shown and the page stays
        // open.
        var endTeachInCommandResult = await CommandWriter.Write(CommandType.SET_TEACH_IN, TeachInCommandType.END);

        if (endTeachInCommandResult.Status != MessageReportStatus.OK)
        {
            SnackBarNotifier.Notify(SnackBarType.WARNING, AppResources.TEACH_IN_GLOBAL_ERROR);
            return;
        }

        SnackBarNotifier.Notify(SnackBarType.SUCCESS, AppResources.TEACH_IN_SUCCESS);
        // Tells listeners the teach-in succeeded before returning to the dashboard.
        WeakReferenceMessenger.Default.Send(new TeachInResultMessage(true));
        await GoDynamicallyBackTo("DashboardPage");
    }

    protected override async void HandleTeachInError(string errorMessage = null)
    {
        // After Abort, any wait that fails because of the cancellation ends up here and is
        // ignored, so no error view appears over the abort navigation.
        if (_teachInAborted)
        {
            return;
        }

        if (errorMessage != null)
        {
            Logger.Info(errorMessage);
        }

        // Cancels the shared source so that the other running waits, for example in TrackStatus or
        // ProcessEnvironmentLearning, also stop.
        await _cancellationTokenSource.CancelAsync();

        await _manualTeachInProcessor.AbortTeachIn();
        IsClearZoneVisible = false;
        IsThresholdVisible = false;
        // No specific device status is known here, so UNKNOWN is passed on to the base error
        // display.
        HandleTeachInErrorStatus(TeachInStatus.UNKNOWN);
    }

    /// <summary>
    /// Restores the same visibility as after construction and hides any error or warning view.
    /// </summary>
    private void Init()
    {
        IsClearZoneVisible = true;
        IsThresholdSafetyLeftVisible = false;
        IsThresholdOpeningLeftVisible = false;
        IsThresholdSafetyRightVisible = false;
        IsThresholdOpeningRightVisible = false;
        IsLearningVisible = false;
        IsThresholdVisible = false;
        IsSuccessVisible = false;
        IsErrorVisible = false;
        IsWarningVisible = false;

        _currentStep = ManualTeachInStep.START;
    }

    private async Task StartCommandAction()
    {
        // Runs on the main thread because it changes bound properties and shows a popup; the
        // device work itself moves to the thread pool through Task.Run.
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            LoaderPopupPage loader = new LoaderPopupPage(AppResources.TEACH_IN_INITIALIZATION);
            // Not awaited, so the initialization below runs while the loader is shown; the finally
            // block closes it on every path, including exceptions.
            Shell.Current.ShowPopupAsync(loader);

            try
            {
                // On false, HandleTeachInError has already set the error view, so the method only
                // returns.
                if (!await Task.Run(ProcessInit))
                {
                    return;
                }

                // Called without awaiting; it reads the status and starts tracking it while the
                // clear zone is swapped for the threshold view.
                DisplayNextStep();
                IsClearZoneVisible = false;
                IsThresholdVisible = true;
            }
            finally
            {
                loader.Close();
            }
        });
    }


    private async Task<bool> ProcessInit()
    {
        // A new source is needed on each start because a previous error or abort may have
        // cancelled the old one.
        _cancellationTokenSource = new CancellationTokenSource();


        // Init values of sliders
        if (!await InitSliderValues())
        {
            HandleTeachInError("Cannot load sliders values");
            return false;
        }

        var startStepReport = await _manualTeachInProcessor.ProcessTeachInStep(ManualTeachInStep.START);
        if (!startStepReport.Success)
        {
            HandleTeachInError("Cannot start teach-in");
            return false;
        }

        // First waits until the device reports LEARNING within the limit of 5000, then waits below
        // while it stays LEARNING, with no practical limit, before the movement steps begin.
        startStepReport = await _manualTeachInProcessor.WaitStatus(TeachInStatus.LEARNING, 5000, _cancellationTokenSource);
        if (!startStepReport.Success)
        {
            HandleTeachInError($"Failed waiting learning : {startStepReport.ErrorMessage}");
            return false;
        }

        startStepReport = await _manualTeachInProcessor.WhileStatus(TeachInStatus.LEARNING, int.MaxValue, _cancellationTokenSource);
        if (!startStepReport.Success)
        {
            HandleTeachInError($"Failed during initialization : {startStepReport.ErrorMessage}");
            return false;
        }

        return true;
    }

    private async Task<bool> InitSliderValues()
    {
        // A null or empty list counts as failure; Single then throws if any of the four types is
        // missing or appears more than once, and that exception leaves StartCommandAction after
        // the loader is closed.
        List<DoorData> doorDataList = await _doorDataProcessor.GetDoorData();
        if (doorDataList == null || doorDataList.Count == 0)
        {
            return false;
        }

        var doorData = doorDataList.Single(x => x.Type == DoorDataType.SAFETY_SHUTTING_LEFT);
        SliderSafetyLeftWidthMinValue = doorData.MinValue;
        SliderSafetyLeftWidthMaxValue = doorData.MaxValue;
        SliderSafetyLeftWidthValue = doorData.Value;

        doorData = doorDataList.Single(x => x.Type == DoorDataType.OPENING_LEFT);
        SliderOpeningLeftWidthMinValue = doorData.MinValue;
        SliderOpeningLeftWidthMaxValue = doorData.MaxValue;
        SliderOpeningLeftWidthValue = doorData.Value;

        doorData = doorDataList.Single(x => x.Type == DoorDataType.SAFETY_SHUTTING_RIGHT);
        SliderSafetyRightWidthMinValue = doorData.MinValue;
        SliderSafetyRightWidthMaxValue = doorData.MaxValue;
        SliderSafetyRightWidthValue = doorData.Value;

        doorData = doorDataList.Single(x => x.Type == DoorDataType.OPENING_RIGHT);
        SliderOpeningRightWidthMinValue = doorData.MinValue;
        SliderOpeningRightWidthMaxValue = doorData.MaxValue;
        SliderOpeningRightWidthValue = doorData.Value;

        return true;
    }

    private async Task AbortStartCommandAction()
    {
        await GoDynamicallyBackTo("MainTabbedPage");
    }

    /// <summary>
    /// Async void, so callers continue right away; it chains with TrackStatus, each one calling the
    /// other, until LEARNING, an error or an abort.
    /// </summary>
    private async void DisplayNextStep()
    {
        _manualActionExecuted = false;
        var currentTeachInStatus = await _manualTeachInProcessor.GetTeachInStatus();

        if (currentTeachInStatus == null)
        {
            HandleTeachInError("Cannot get teach-in status");
            return;
        }

        // Error statuses go straight to the base error view without changing the step.
        if (IsErrorStatus(currentTeachInStatus.Value))
        {
            HandleTeachInErrorStatus(currentTeachInStatus);
            return;
        }

        // Maps each action-required status to its movement step; any status not listed, such as
        // END, becomes START and ends up in the error branch below.
        _currentStep = currentTeachInStatus switch
        {
            TeachInStatus.ACTION_REQ_LEFT_SAFETY_CLOSING => ManualTeachInStep.MOVE_LEFT_SAFETY_CLOSING,
            TeachInStatus.ACTION_REQ_LEFT_SAFETY_OPENING => ManualTeachInStep.MOVE_LEFT_SAFETY_OPENING,
            TeachInStatus.ACTION_REQ_RIGHT_SAFETY_CLOSING => ManualTeachInStep.MOVE_RIGHT_SAFETY_CLOSING,
            TeachInStatus.ACTION_REQ_RIGHT_SAFETY_OPENING => ManualTeachInStep.MOVE_RIGHT_SAFETY_OPENING,
            TeachInStatus.LEARNING => ManualTeachInStep.LEARNING,
            _ => ManualTeachInStep.START
        };

        // Each case hides only the slider of the step expected to come before it, so the sliders
        // display correctly only when the device reports left closing, left opening, right closing
        // and right opening in that order.
        switch (_currentStep)
        {
            case ManualTeachInStep.MOVE_LEFT_SAFETY_CLOSING:
                Text = AppResources.TEACH_IN_MANUAL_MOVEMENT_LEFT_SAFETY_CLOSING;
                ImageSource = "teach_in_movement_left_safety_closing.gif";
                IsThresholdSafetyLeftVisible = true;
                TrackStatus(currentTeachInStatus.Value);
                break;
            case ManualTeachInStep.MOVE_LEFT_SAFETY_OPENING:
                Text = AppResources.TEACH_IN_MANUAL_MOVEMENT_LEFT_SAFETY_OPENING;
                ImageSource = "teach_in_movement_left_safety_opening.gif";
                IsThresholdSafetyLeftVisible = false;
                IsThresholdOpeningLeftVisible = true;
                TrackStatus(currentTeachInStatus.Value);
                break;
            case ManualTeachInStep.MOVE_RIGHT_SAFETY_CLOSING:
                Text = AppResources.TEACH_IN_MANUAL_MOVEMENT_RIGHT_SAFETY_CLOSING;
                ImageSource = "teach_in_movement_right_safety_closing.gif";
                IsThresholdSafetyLeftVisible = false;
                IsThresholdOpeningLeftVisible = false;
                IsThresholdSafetyRightVisible = true;
                TrackStatus(currentTeachInStatus.Value);
                break;
            case ManualTeachInStep.MOVE_RIGHT_SAFETY_OPENING:
                Text = AppResources.TEACH_IN_MANUAL_MOVEMENT_RIGHT_SAFETY_OPENING;
                ImageSource = "teach_in_movement_right_safety_opening.gif";
                IsThresholdSafetyRightVisible = false;
                IsThresholdOpeningRightVisible = true;
                TrackStatus(currentTeachInStatus.Value);
                break;
            // Once LEARNING is reached, no more tracking takes place here;
            // ProcessEnvironmentLearning takes over until END.
            case ManualTeachInStep.LEARNING:
                IsThresholdVisible = false;
                IsLearningVisible = true;
                ProcessEnvironmentLearning();
                break;
            default:
                // Reached for START, meaning the status was not an action request or LEARNING, for
                // example `Value is END`.
                HandleTeachInError($"Value is {currentTeachInStatus}");
                break;
        }
    }

    /// <summary>
    /// Nine statuses count as errors; a new list is built on each call.
    /// </summary>
    private bool IsErrorStatus(TeachInStatus currentTeachInStatus)
    {
        return new List<TeachInStatus>
        {
            TeachInStatus.ERROR,
            TeachInStatus.INTERLOCK,
            TeachInStatus.UNLOCKED,
            TeachInStatus.PARAMETER_NOT_VALID,
            TeachInStatus.SENSOR_FAULT,
            TeachInStatus.LEARNING_FAILED,
            TeachInStatus.TIMEOUT,
            TeachInStatus.BTM_RELEASED,
            TeachInStatus.DETECTIONS_IN_DOORS_RANG
        }.Contains(currentTeachInStatus);
    }

    /// <summary>
    /// Saves the current slider to the device; the device itself then moves the status on, and
    /// TrackStatus sees that change.
    /// </summary>
    private async Task NextCommandAction()
    {
        LoaderPopupPage loader = new LoaderPopupPage(AppResources.TEACH_IN_PROCESSING);
        Shell.Current.ShowPopupAsync(loader);

        try
        {
            // Set before the write, so TrackStatus skips the extra processing popup once the
            // status changes after a Next.
            _manualActionExecuted = true;
            switch (_currentStep)
            {
                case ManualTeachInStep.MOVE_LEFT_SAFETY_CLOSING:
                    // The double is truncated to a short, so a slider value of 123.7 is sent as
                    // 123.
                    var updatingDataResult = await _doorDataProcessor.UpdateDoorData(DoorDataType.SAFETY_SHUTTING_LEFT,
                        (short)SliderSafetyLeftWidthValue);
                    if (!updatingDataResult.Result)
                    {
                        HandleTeachInError(updatingDataResult.Error);
                    }

                    break;
                case ManualTeachInStep.MOVE_LEFT_SAFETY_OPENING:
                    updatingDataResult = await _doorDataProcessor.UpdateDoorData(DoorDataType.OPENING_LEFT,
                        (short)SliderOpeningLeftWidthValue);
                    if (!updatingDataResult.Result)
                    {
                        HandleTeachInError(updatingDataResult.Error);
                    }

                    break;
                case ManualTeachInStep.MOVE_RIGHT_SAFETY_CLOSING:
                    updatingDataResult = await _doorDataProcessor.UpdateDoorData(DoorDataType.SAFETY_SHUTTING_RIGHT,
                        (short)SliderSafetyRightWidthValue);
                    if (!updatingDataResult.Result)
                    {
                        HandleTeachInError(updatingDataResult.Error);
                    }

                    break;
                case ManualTeachInStep.MOVE_RIGHT_SAFETY_OPENING:
                    updatingDataResult = await _doorDataProcessor.UpdateDoorData(DoorDataType.OPENING_RIGHT,
                        (short)SliderOpeningRightWidthValue);
                    if (!updatingDataResult.Result)
                    {
                        HandleTeachInError(updatingDataResult.Error);
                    }

                    break;
                default:
                    // Next outside a movement step, for example during LEARNING, throws here, and
                    // the catch below turns it into a teach-in error.
                    throw new ArgumentOutOfRangeException($"Current step [{_currentStep}]");
            }
        }
        catch (Exception ex)
        {
            // A failed write already reported through HandleTeachInError does not throw, so this
            // catch handles only exceptions.
            HandleTeachInError($"Next command action failed : {ex.Message}");
        }
        finally
        {
            loader.Close();
        }
    }

    /// <summary>
    /// Waits in the background while the device keeps the tracked status, then continues only if
    /// the wait succeeded and no error status is reported.
    /// </summary>
    private async void TrackStatus(TeachInStatus trackedStatus)
    {
        var stepStatusResult = await Task.Run(async () =>
        {
            // Uses the largest int as the limit, leaving the wait to end on a status change, a
            // failure or cancellation of the shared source.
            var trackingReport = await _manualTeachInProcessor.WhileStatus(trackedStatus, int.MaxValue, _cancellationTokenSource);
            if (!trackingReport.Success)
            {
                HandleTeachInError($"Failed during {trackedStatus} : {trackingReport.ErrorMessage}");
                return false;
            }

            return true;
        });

        if (!stepStatusResult)
        {
            return;
        }

        // An error found after the step ended shows the base error view and hides the wizard
        // views, without starting another step.
        if (await CheckIfError())
        {
            IsClearZoneVisible = false;
            IsThresholdVisible = false;
            return;
        }

        // When the device moved on without Next being pressed, a processing popup is shown for one
        // second before the next instruction appears.
        if (!_manualActionExecuted)
        {
            await ShowProcessingPopup();
        }

        // Starts the next round of the DisplayNextStep and TrackStatus cycle.
        DisplayNextStep();
    }

    /// <summary>
    /// Waits while the device is learning, then moves to success on END and to the error view for
    /// any other status, including a null status.
    /// </summary>
    private async void ProcessEnvironmentLearning()
    {
        var stepStatusResult = await Task.Run(async () =>
        {
            var trackingReport = await _manualTeachInProcessor.WhileStatus(TeachInStatus.LEARNING, int.MaxValue, _cancellationTokenSource);
            if (!trackingReport.Success)
            {
                HandleTeachInError($"Failed during Environment learning : {trackingReport.ErrorMessage}");
                return false;
            }

            return true;
        });

        if (!stepStatusResult)
        {
            return;
        }

        var status = await _manualTeachInProcessor.GetTeachInStatus();

        if (status == TeachInStatus.END)
        {
            WeakReferenceMessenger.Default.Send(new TeachInResultMessage(true));
            IsLearningVisible = false;
            IsSuccessVisible = true;
            // Keeps the success view on screen for 2500 ms before navigating.
            await Task.Delay(2500);
            await GoToPage("TeachInConfirmPage");
        }
        else
        {
            HandleTeachInErrorStatus(status);
        }
    }

    private async Task<bool> CheckIfError()
    {
        // Returns a flag and the status; only a flagged error is passed on to the base error
        // display.
        var status = await _manualTeachInProcessor.TeachInInError();
        if (!status.teachInError)
        {
            return false;
        }

        HandleTeachInErrorStatus(status.TeachInStatus);

        return true;
    }

    /// <summary>
    /// Shows a loader for a fixed time, 1000 ms by default, rather than waiting for any device
    /// event.
    /// </summary>
    private async Task ShowProcessingPopup(int durationInMs = 1000)
    {
        LoaderPopupPage loader = new LoaderPopupPage(AppResources.TEACH_IN_PROCESSING);
        Shell.Current.ShowPopupAsync(loader);
        await Task.Delay(durationInMs);
        loader.Close();
    }

    private async Task AbortCommandAction()
    {
        // Set before cancelling, so that waits failing because of the cancellation are ignored by
        // HandleTeachInError.
        _teachInAborted = true;
        await _cancellationTokenSource.CancelAsync();
        await _manualTeachInProcessor.AbortTeachIn();
        // Reports a false result to listeners, unlike the two success paths, which send true.
        WeakReferenceMessenger.Default.Send(new TeachInResultMessage(false));
        SnackBarNotifier.Notify(SnackBarType.WARNING, AppResources.TEACH_IN_ABORTED);
        await GoDynamicallyBackTo("MainTabbedPage");
    }
}
