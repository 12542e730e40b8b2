/*
 * Runs an automatic teach-in from the screen. The start command aborts any teach-in already in
 * progress and starts a new one. On a background task it then waits for the Learning status and
 * waits through it, before reading the final status. Four visibility flags switch the panels
 * between clear-zone, learning and success. Failures go to HandleTeachInError, which cancels the
 * shared token source and aborts the processor, while the abort command sets a flag so those later
 * error calls are ignored.
 */
using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using QUAVOVIK.Teldabex.Logic.Viewer;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels.TeachIn;

public class TeachInAutoViewModel : TeachInViewModelBase
{
    #region Private

    private readonly IAutomaticTeachInProcessor _automaticTeachInProcessor;
    /// <summary>
    /// Replaced at every start so a cancel from an earlier run doesn't affect the new waits; the
    /// waits, the error handler and abort all use whichever instance is current.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Set by abort and cleared by start; while true, HandleTeachInError returns at once, so waits
    /// that fail because abort cancelled them show no error panel.
    /// </summary>
    private bool _teachInAborted;
    private bool _isClearZoneVisible, _isLearningVisible, _isSuccessVisible, _isPreviousVisible;

    #endregion

    #region Protected

    protected override string LoggerName => "TeachInAutoViewModel";

    #endregion

    #region Public

    public AsyncCommand StartCommand { get; set;  }
    public AsyncCommand AbortCommand { get; set; }
    public bool IsClearZoneVisible 
    { 
        get => _isClearZoneVisible;
        set => SetProperty(ref _isClearZoneVisible, value);
    }
    public bool IsLearningVisible 
    { 
        get => _isLearningVisible;
        set => SetProperty(ref _isLearningVisible, value);
    }
    public bool IsSuccessVisible 
    { 
        get => _isSuccessVisible;
        set => SetProperty(ref _isSuccessVisible,value);
    }
    public bool IsPreviousVisible 
    { 
        get => _isPreviousVisible;
        set => SetProperty(ref _isPreviousVisible, value);
    }
    #endregion
    #region CTOR

    public TeachInAutoViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter,
        IEcosystemUserFeedbackManager userFeedbackManager,
        IAutomaticTeachInProcessor automaticTeachInProcessor) : base(commandFetcher, commandWriter,
        userFeedbackManager)
    {
        _automaticTeachInProcessor = automaticTeachInProcessor;
        _cancellationTokenSource = new CancellationTokenSource();
        InitUI();
        StartCommand = new AsyncCommand(StartCommandAction);
        AbortCommand = new AsyncCommand(AbortCommandAction);
    }

    #endregion

    #region Protected

    /// <summary>
    /// Being async void, callers can't await it; the background task queues it onto the main
    /// thread, and the panel changes below happen after the cancel and abort complete.
    /// </summary>
    protected override async void HandleTeachInError(string errorMessage = null)
    {
        if (_teachInAborted) return;
        if (errorMessage != null) Logger.Info(errorMessage);
        // Cancels the token passed to the wait calls before the processor is told to abort.
        await _cancellationTokenSource.CancelAsync();
        await _automaticTeachInProcessor.AbortTeachIn();
        IsClearZoneVisible = false;
        IsLearningVisible = false;
        HandleTeachInErrorStatus(TeachInStatus.Unknown);
    }

    #endregion
    #region Private

    private void InitUI()
    {
        IsClearZoneVisible = true;
        IsPreviousVisible = true;
        IsLearningVisible = false;
        IsSuccessVisible = false;
        IsErrorVisible = false;
        IsWarningVisible = false;
    }

    private async Task StartCommandAction()
    {
        IsPreviousVisible = false;
        _teachInAborted = false;
        // A fresh source is needed because a source cancelled by a previous abort or error stays
        // cancelled.
        _cancellationTokenSource = new CancellationTokenSource();
        if (await _automaticTeachInProcessor.TeachInAlreadyInProgress()) await _automaticTeachInProcessor.AbortTeachIn();
        var report = await _automaticTeachInProcessor.StartTeachIn();
        if (!report.Success)
        {
            HandleTeachInError("Cannot start teach-in");
            return;
        }

        IsClearZoneVisible = false;
        IsLearningVisible = true;
        // Both waits run off the UI thread; a false result means the error was already queued to
        // the main thread, so the method just returns.
        if (!await Task.Run(async () =>
            {
                report = await _automaticTeachInProcessor.WaitStatus(TeachInStatus.Learning, cancellationTokenSource : _cancellationTokenSource);
                if (!report.Success)
                {
                    var waitError = "Failed waiting learning : " + report.ErrorMessage;
                    MainThread.BeginInvokeOnMainThread(() => HandleTeachInError(waitError));
                    return false;
                }

                report = await _automaticTeachInProcessor.WhileStatus(TeachInStatus.Learning, int.MaxValue,
                    _cancellationTokenSource);
                if (!report.Success)
                {
                    var learningError = "Failed during learning : " + report.ErrorMessage;
                    MainThread.BeginInvokeOnMainThread(() => HandleTeachInError(learningError));
                    return false;
                }

                return true;
            })) return;
        // Read once the waits end: Done leads to the success path, and any other status goes to
        // HandleTeachInErrorStatus.
        var status = await _automaticTeachInProcessor.GetTeachInStatus();
        IsLearningVisible = false;
        if (status == TeachInStatus.Done)
        {
            WeakReferenceMessenger.Default.Send(new TeachInResultMessage(true));
            WeakReferenceMessenger.Default.Send(new ViewerActionMessage(false, true));
            IsSuccessVisible = true;
            // Keeps the success panel shown for 3000 ms before navigating on.
            await Task.Delay(3000);
            await GoToPage("TeachInConfirmPage", true);
        }
        else HandleTeachInErrorStatus(status);
    }

    private async Task AbortCommandAction()
    {
        // Set before cancelling so the error callbacks from the cancelled waits are suppressed.
        _teachInAborted = true;
        await _cancellationTokenSource.CancelAsync();
        await _automaticTeachInProcessor.AbortTeachIn();
        WeakReferenceMessenger.Default.Send(new TeachInResultMessage(false));
        SnackBarNotifier.Notify(SnackBarType.Error, AppResources.TEACH_IN_ABORTED);
        GoToPreviousPage(true);
    }
    
    protected override Task ErrorRetryCommandAction()
    {
        // Retry only resets the panels to the clear-zone step; the user must press start again.
        InitUI();
        return Task.CompletedTask;
    }

    protected override Task ErrorAbortCommandAction()
    {
        GoToPreviousPage(true);
        return Task.CompletedTask;

    }

    protected override async Task WarningConfirmCommandAction()
    {
        // Sends the DeleteData teach-in command; only a Success report sends a positive result and
        // moves on, and any other status leaves the page with an error snackbar.
        var cmd = await CommandWriter.Write(CommandType.TeachIn, TeachInCommandType.DeleteData);
        if (cmd.Status != MessageReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, AppResources.TEACH_IN_GLOBAL_ERROR);
            return;
        }  
        WeakReferenceMessenger.Default.Send(new TeachInResultMessage(true));
        await GoToPage("TeachInConfirmPage", true);
    }
    #endregion
}
