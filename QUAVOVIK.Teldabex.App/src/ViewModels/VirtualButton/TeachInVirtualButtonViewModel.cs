/*
 * Drives the teach-in of a virtual opening button through three visible steps, with flags choosing
 * which panel shows. Start runs the device sequence in order: begin the teach-in, wait for the
 * learning status, wait while learning, wait while position validation is pending, and then
 * confirm the validated status. Every failing step goes through one error handler. That handler
 * cancels the shared token, tells the processor to abort and shows the error panel, unless the
 * user has already aborted. The button identification must arrive through query attributes before
 * Start runs, because every processor call takes it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MetroLog;
using Microsoft.Maui.Controls;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Teldabex.App.ViewModels.VirtualButton;

[ObservableObject]
public partial class TeachInVirtualButtonViewModel : CommonBaseViewModel, IQueryAttributable
{
    private readonly IVirtualOpeningButtonTeachInProcessor _teachInProcessor;
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(TeachInVirtualButtonViewModel));

    /// <summary>
    /// A new source is made on each start, so a token cancelled by an earlier abort or error cannot
    /// end the new waits at once. Both the abort command and the error handler cancel it.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// The abort command sets this before cancelling, so steps that fail afterwards do not put the
    /// error panel over the abort navigation. It is cleared on each start.
    /// </summary>
    private bool _teachInAborted;

    [ObservableProperty]
    VirtualButtonIdentification _virtualButtonIdentification;
    [ObservableProperty]
    private bool _isPreviousVisible;
    [ObservableProperty]
    private bool _isClearZoneVisible;
    [ObservableProperty]
    private bool _isLearningVisible;
    [ObservableProperty]
    private bool _isSuccessVisible;
    [ObservableProperty]
    private bool _isErrorVisible;
    /// <summary>
    /// Step shown to the user: 1 while clearing the zone, 2 while learning, 3 on success.
    /// </summary>
    [ObservableProperty]
    private int _currentStep;

    public AsyncCommand StartCommand { get; set; }
    public Command ErrorRetryCommand { get; set; }
    public AsyncCommand ErrorAbortCommand { get; set; }
    public AsyncCommand AbortCommand { get; set; }

    public TeachInVirtualButtonViewModel(IVirtualOpeningButtonTeachInProcessor teachInProcessor)
    {
        _teachInProcessor = teachInProcessor;
        StartCommand = new AsyncCommand(StartCommandAction);
        AbortCommand = new AsyncCommand(AbortCommandAction);
        ErrorRetryCommand = new Command(ErrorRetryCommandAction);
        ErrorAbortCommand = new AsyncCommand(ErrorAbortCommandAction);
        InitUI();
    }

    public void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // The "VirtualButton" key must be present and must hold a VirtualButtonIdentification,
        // otherwise the lookup or the cast throws.
        VirtualButtonIdentification = (VirtualButtonIdentification)query["VirtualButton"];
    }

    /// <summary>
    /// Resets the screen to step 1. The constructor and retry both use it, so Start can run again.
    /// </summary>
    private void InitUI()
    {
        IsPreviousVisible = true;
        IsClearZoneVisible = true;
        IsLearningVisible = false;
        IsSuccessVisible = false;
        IsErrorVisible = false;
        CurrentStep = 1;
    }

    private async Task StartCommandAction()
    {
        _cancellationTokenSource = new CancellationTokenSource();
        _teachInAborted = false;

        // On failure the error handler has already switched the panels, so this only returns.
        if (!await InitializeButtonCreation())
        {
            return;
        }

        IsClearZoneVisible = false;
        IsPreviousVisible = false;
        IsLearningVisible = true;
        CurrentStep = 2;

        if (!await LearningButtonPosition())
        {
            return;
        }

        LoaderPopupPage loader = new(AppResources.TEACH_IN_PROCESSING);
        // The popup is not awaited, so the code carries on while it shows. Both branches below
        // close it.
        _ = Shell.Current.ShowPopupAsync(loader);
        // Waits a fixed 2000 ms and then reads the status once. Any status other than
        // PositionLearningValidated counts as a failure.
        await Task.Delay(2000);
        if (await _teachInProcessor.GetStatus(VirtualButtonIdentification) !=
            VirtualOpeningButtonStatus.PositionLearningValidated)
        {
            loader.Close();
            HandleTeachInError("Failed during finish step");
            return;
        }

        IsLearningVisible = false;
        IsSuccessVisible = true;
        CurrentStep = 3;
        loader.Close();
        // Keeps the success panel visible for 1500 ms before navigating back.
        await Task.Delay(1500);
        await GoToPage("..", true);
    }

    private async Task<bool> InitializeButtonCreation()
    {
        bool result;
        LoaderPopupPage loader = new(AppResources.TEACH_IN_INITIALIZATION);
        _ = Shell.Current.ShowPopupAsync(loader);
        // The processor sequence runs on a worker thread. A failed step reports through
        // HandleTeachInError and returns false, so the later steps never run.
        result = await Task.Run(async () =>
        {
            TeachInStepReport responseStatus = await _teachInProcessor.StartTeachIn(VirtualButtonIdentification);
            if (!responseStatus.Success)
            {
                HandleTeachInError("Cannot start teach-in");
                return false;
            }

            responseStatus = await _teachInProcessor.WaitStatus(VirtualButtonIdentification,
                VirtualOpeningButtonStatus.VirtualOpeningButtonLearning, 5000, _cancellationTokenSource);
            if (!responseStatus.Success)
            {
                HandleTeachInError("Failed waiting learning : " + responseStatus.ErrorMessage);
                return false;
            }

            responseStatus = await _teachInProcessor.WhileStatus(VirtualButtonIdentification,
                VirtualOpeningButtonStatus.VirtualOpeningButtonLearning, Int32.MaxValue,
                _cancellationTokenSource);
            if (!responseStatus.Success)
            {
                HandleTeachInError("Failed during learning : " + responseStatus.ErrorMessage);
                return false;
            }

            return true;
        });
        // Closed whether the sequence succeeded or failed.
        loader.Close();
        return result;
    }

    private async Task<bool> LearningButtonPosition()
    {
        return await Task.Run(async () =>
        {
            TeachInStepReport responseStatus = await _teachInProcessor.WhileStatus(VirtualButtonIdentification,
                VirtualOpeningButtonStatus.WaitingPositionLearningValidation, Int32.MaxValue, _cancellationTokenSource);
            if (!responseStatus.Success)
            {
                HandleTeachInError("Failed when waiting user action : " + responseStatus.ErrorMessage);
                return false;
            }

            return true;
        });
    }

    /// <summary>
    /// The flag is set first, then the token is cancelled, then the device teach-in is aborted.
    /// This order keeps errors from the cancelled waits silent.
    /// </summary>
    private async Task AbortCommandAction()
    {
        _teachInAborted = true;
        await _cancellationTokenSource.CancelAsync();
        await _teachInProcessor.AbortTeachIn();
        _logger.Info("VOB teach-in aborted");
        SnackBarNotifier.Notify(SnackBarType.Warning, AppResources.TEACH_IN_ABORTED);
        await GoToPage("..", true);
    }

    /// <summary>
    /// Only resets the panels. The user must press Start again, which creates a new token source.
    /// </summary>
    private void ErrorRetryCommandAction()
    {
        InitUI();
    }

    /// <summary>
    /// Leaves without telling the processor to abort, because the error handler has already done
    /// so.
    /// </summary>
    private async Task ErrorAbortCommandAction()
    {
        await GoToPage("..", true);
    }

    /// <summary>
    /// Returns early after a user abort. Otherwise it logs the message, cancels the token, aborts
    /// the device teach-in and shows the error panel. IsPreviousVisible and CurrentStep keep their
    /// values.
    /// </summary>
    private async void HandleTeachInError(string errorMessage = null)
    {
        if (_teachInAborted)
        {
            return;
        }

        if (errorMessage != null)
        {
            _logger.Info(errorMessage);
        }

        await _cancellationTokenSource.CancelAsync();
        await _teachInProcessor.AbortTeachIn();
        IsClearZoneVisible = false;
        IsLearningVisible = false;
        IsErrorVisible = true;
    }
}
