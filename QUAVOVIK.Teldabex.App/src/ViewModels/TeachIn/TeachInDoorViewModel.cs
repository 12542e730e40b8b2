/*
 * Runs a door teach-in from a view model. The start command aborts any teach-in already in
 * progress and starts a door teach-in. A background task then waits for the learning status to
 * appear and then to end, and the final status decides whether the success view or an error is
 * shown. Four visibility flags switch the screen between its clear-zone, learning and success
 * views, alongside the error and warning flags of the base class. A shared cancellation token
 * source and an abort flag link the abort command and error handling to the waits in progress.
 */
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using QUAVOVIK.Teldabex.Logic.Viewer;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers.Commands;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.Domain.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace QUAVOVIK.Teldabex.App.ViewModels.TeachIn;

public class TeachInDoorViewModel : TeachInViewModelBase
{
    #region Private properties

    private readonly IDoorTeachInProcessor _doorTeachInProcessor;

    /// <summary>
    /// Replaced at every start, so a token already cancelled by an earlier abort or error cannot
    /// cancel the new waits. Abort and error handling cancel whichever instance is current at that
    /// moment.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    
    /// <summary>
    /// Set by the abort command and cleared at start. While it is set, HandleTeachInError returns
    /// at once, so failures reported after the user's abort neither call AbortTeachIn a second time
    /// nor show the error view.
    /// </summary>
    private bool _teachInAborted;
    
    private bool _isClearZoneVisible;

    private bool _isBackgroundLearningVisible;

    private bool _isSuccessVisible;
    
    private bool _isPreviousVisible;

    #endregion

    #region Protected properties

    protected override string LoggerName => nameof(TeachInDoorViewModel);

    #endregion

    #region Public properties

    public AsyncCommand AbortCommand { get; set; }

    public AsyncCommand StartCommand { get; set; }

    #region GUI Toggles

    public bool IsClearZoneVisible
    {
        get => _isClearZoneVisible;
        set => SetProperty(ref _isClearZoneVisible, value);
    }

    public bool IsBackgroundLearningVisible
    {
        get => _isBackgroundLearningVisible;
        set => SetProperty(ref _isBackgroundLearningVisible, value);
    }

    public bool IsSuccessVisible
    {
        get => _isSuccessVisible;
        set => SetProperty(ref _isSuccessVisible, value);
    }

    public bool IsPreviousVisible
    {
        get => _isPreviousVisible;
        set => SetProperty(ref _isPreviousVisible, value);
    }

    #endregion

    #endregion

    #region Construction and initialization

    // DI constructor
    public TeachInDoorViewModel(ICommandFetcher commandFetcher,
        ICommandWriter commandWriter, IEcosystemUserFeedbackManager userFeedbackManager,
        IDoorTeachInProcessor doorTeachInProcessor)
        : base(commandFetcher, commandWriter, userFeedbackManager)
    {
        _doorTeachInProcessor = doorTeachInProcessor;
        
        _cancellationTokenSource = new CancellationTokenSource();
        
        StartCommand = new AsyncCommand(StartCommandAction);
        AbortCommand = new AsyncCommand(AbortCommandAction);
        
        InitUI();
    }

    #endregion

    #region Helpers
    
    /// <summary>
    /// Declared async void, so callers cannot await it. StartCommandAction returns right after
    /// calling it, while cancellation, the abort and the GUI update are still running.
    /// </summary>
    protected override async void HandleTeachInError(string errorMessage = null)
    {
        if(_teachInAborted)
            return;
        
        // Logger
        if(errorMessage != null) Logger.Info(errorMessage);
        
        // Cancel pending tasks
        await _cancellationTokenSource.CancelAsync();
        
        // Abort teach-in
        await _doorTeachInProcessor.AbortTeachIn();
        
        // Update GUI
        IsClearZoneVisible = false;
        IsBackgroundLearningVisible = false;
        // The learning and clear-zone views are hidden first so that only the base class's error
        // display remains.
        HandleTeachInErrorStatus(TeachInStatus.Error);
    }
    
    #endregion
    
    #region Commands
    
    public async Task StartCommandAction()
    {
        _teachInAborted = false; // reset the flag
        // A fresh token source for this run, because CancelAsync on the previous one cannot be
        // undone.
        _cancellationTokenSource = new CancellationTokenSource();
        
        // If the teach-in was already in progress, abort it
        if (await _doorTeachInProcessor.TeachInAlreadyInProgress())
        {
            await _doorTeachInProcessor.AbortTeachIn();
        }
        
        // Start the teach-in
        TeachInStepReport report = await _doorTeachInProcessor.StartTeachIn(TeachInType.Door);
        // On a failed start the learning view is never shown; only the error handling runs.
        if (!report.Success)
        {
            HandleTeachInError("Cannot start teach-in");
            return;
        }
        
        // Update GUI
        DisplayLearning();
        
        // Asynchronized task
        bool success = await Task.Run(async () =>
        {
            // Wait for the learning to start
            report = await _doorTeachInProcessor.WaitStatus(TeachInStatus.Learning, 5000, _cancellationTokenSource);
            // Learning must begin within the 5000 limit passed to WaitStatus. The learning phase
            // below gets Int32.MaxValue as its limit instead.
            if (!report.Success)
            {
                HandleTeachInError("Failed waiting learning : " + report.ErrorMessage);
                return false;
            }

            // Wait for learning step to finish
            report = await _doorTeachInProcessor.WhileStatus(TeachInStatus.Learning, Int32.MaxValue,
                _cancellationTokenSource);
            if (!report.Success)
            {
                HandleTeachInError("Failed during learning : " + report.ErrorMessage);
                return false;
            }

            return true;
        });

        // A failed wait has already updated the GUI through HandleTeachInError, so nothing is left
        // to do here.
        if (!success)
            return;
        
        // Check if the teach-in was successful
        var teachInStatus = await _doorTeachInProcessor.GetTeachInStatus();
        // The status is read only after learning has ended. Any value other than Success is passed
        // unchanged to HandleTeachInErrorStatus.
        if (teachInStatus == TeachInStatus.Success)
        {
            DisplaySuccess();

            // Goes to recipients registered on the default messenger before the 3-second pause.
            // The meaning of the two flags is defined by those recipients.
            WeakReferenceMessenger.Default.Send(new ViewerActionMessage(false, true));
            
            // Show success for a few seconds
            await Task.Delay(3000);

            await GoDynamicallyBackTo("MainTabbedPage");
        }
        else
        {
            IsBackgroundLearningVisible = false;
            HandleTeachInErrorStatus(teachInStatus);
        }
    }
    
    /// <summary>
    /// Starting screen with the clear-zone and previous views visible and every other panel hidden.
    /// Retry calls it too, so a new attempt starts from the same state.
    /// </summary>
    private void InitUI()
    {
        IsClearZoneVisible = true;
        IsPreviousVisible = true;
        IsBackgroundLearningVisible = false;
        IsSuccessVisible = false;
        IsErrorVisible = false;
        IsWarningVisible = false; 
    }

    private void DisplayLearning()
    {
        IsPreviousVisible = false;
        IsClearZoneVisible = false;
        IsBackgroundLearningVisible = true;
    }
    
    private void DisplaySuccess()
    {
        IsBackgroundLearningVisible = false;
        IsSuccessVisible = true;
    }
    
    #region Button actions
    
    private async Task AbortCommandAction()
    {
        // Set before cancelling, so any HandleTeachInError call that runs after the cancellation
        // returns early.
        _teachInAborted = true;
        
        await _cancellationTokenSource.CancelAsync();
        
        await _doorTeachInProcessor.AbortTeachIn();
        
        // Notify the user
        SnackBarNotifier.Notify(SnackBarType.Error, AppResources.TEACH_IN_ABORTED, 2);
        
        GoToPreviousPage(true);
    }

    protected override Task ErrorRetryCommandAction()
    {
        // Only the screen is reset here. A new run begins when StartCommand executes again.
        InitUI(); // Force to clean the UI and restart the process
        
        return Task.CompletedTask;
    }
    
    protected override Task ErrorAbortCommandAction()
    {
        GoToPreviousPage(true);
        
        return Task.CompletedTask;
    }

    protected override async Task WarningConfirmCommandAction()
    {
        // Confirming a warning writes a Confirm teach-in command. On any report status other than
        // Success the page stays open with an error snackbar; otherwise a success snackbar is
        // shown and the app navigates back to MainTabbedPage.
        var report = await CommandWriter.Write(CommandType.TeachInCommand, TeachInCommandType.Confirm);
        
        if (report.Status != MessageReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, AppResources.TEACH_IN_GLOBAL_ERROR, 2);
            return;
        }
        
        SnackBarNotifier.Notify(SnackBarType.Success, AppResources.TEACH_IN_SUCCESS, 2);
        
        await GoDynamicallyBackTo("MainTabbedPage");
    }
    
    #endregion
    
    #endregion
}
