/*
 * Runs a step-by-step loop teach-in on a connected device. The user picks a loop, then a
 * configuration type, then confirms they are in position while the device learns the loop. Each
 * step calls the teach-in processor and waits up to 5000 for a target device status; any failed
 * report goes to HandleTeachInError, which aborts, cancels the shared token source, hides the step
 * panels and shows the error panel. Visibility flags decide which panel the view shows, and InitUI
 * puts them back to the loop-selection state. A background poll started after loop selection
 * watches for the device leaving teach-in while _teachInInProgress is true.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Logger;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Barracuda.App.ViewModels.TeachIn;

/// <summary>
/// Navigation query keys fill these properties. InitialTeachIn is read from the key "Initial", the
/// same key FinishCommandAction passes to the share page; the other properties use their own names
/// as keys.
/// </summary>
[QueryProperty(nameof(InitialTeachIn), "Initial")]
[QueryProperty(nameof(FromTeachIn), nameof(FromTeachIn))]
[QueryProperty(nameof(FromViewerPopup), nameof(FromViewerPopup))]
[QueryProperty(nameof(SelectedLoop), nameof(SelectedLoop))]
[QueryProperty(nameof(FormUrl), nameof(FormUrl))]
public class LoopTeachInViewModel : BleCommonBaseViewModel
{
    /// <summary>
    /// GIF file names that ProcessSelectedTypeLoopActions assigns to GifSourceName for the static
    /// and walk teach-in types.
    /// </summary>
    private static string STATIC_LOOP_GIF_NAME = "teach_in_stand.gif";
    private static string WALK_LOO_GIF_NAME = "teach_in_walk.gif";
    
    private readonly ILoopTeachInProcessor _teachInProcessor;
    private readonly IEcosystemDataCollector _ecosystemDataCollector;

    /// <summary>
    /// True from a confirmed loop selection until finish, error, completion or the edit page. The
    /// monitoring poll runs only while it is true and reports an error only if it is still true, so
    /// code clears it before an intended abort to keep the device's inactive status from being
    /// treated as a failure.
    /// </summary>
    private bool _teachInInProgress;

    /// <summary>
    /// Set only after the device has confirmed the loop selection, and cleared to null by InitUI.
    /// It feeds the breadcrumbs and the edit page; GetValueOrDefault there yields the enum's
    /// default value when it is null.
    /// </summary>
    private LoopIdentification? _selectedLoopIdentification;

    /// <summary>
    /// Replaced by each ProcessSelectedLoopActions run and shared by every later WaitStatus call,
    /// the monitoring task and the progress wait. HandleTeachInError cancels it and uses ?. because
    /// it is still null if an error arrives before any loop was processed.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;

    public LoopTeachInViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, ILoopTeachInProcessor loopTeachInProcessor, IEcosystemDataCollector dataCollector, IGlobalErrorNotifier globalErrorNotifier) : base(commandFetcher, commandWriter)
    {
        _teachInProcessor = loopTeachInProcessor;
        _ecosystemDataCollector = dataCollector;
        
        // Teach-in errors raised elsewhere in the app also land on the error panel, but without
        // sending another abort to the device.
        globalErrorNotifier.OnError += GlobalErrorNotifierOnOnError;
            
        // The three selectable loops are fixed here; GetAndSetLoopsActivation fills in their
        // IsActive state later.
        LoopSelectionDataSource = new ObservableRangeCollection<LoopSelectionListItem>
        {
            new()
            {
                LoopIdentification = LoopIdentification.Loop1, LoopName = AppResources.LOOP_1_NAME
            },
            new()
            {
                LoopIdentification = LoopIdentification.Loop2, LoopName = AppResources.LOOP_2_NAME
            },
            new()
            {
                LoopIdentification = LoopIdentification.Loop3, LoopName = AppResources.LOOP_3_NAME
            }
        };
        
        // Manual and Static are offered to everyone; Walk is appended below only for admin users.
        LoopConfigurationTypeDataSource = new ObservableRangeCollection<LoopConfigurationTypeListItem>
        {
            new()
            {
                Type = LoopConfigurationType.Manual,
                Name = AppResources.LOOP_TEACH_IN_CONFIGURATION_MANUAL,
                Icon = "loop_configuration_manual"
            },
            new()
            {
                Type = LoopConfigurationType.Static,
                Name = AppResources.LOOP_TEACH_IN_CONFIGURATION_STATIC,
                Icon = "loop_configuration_static"
            }
        };

        if (AppSessionContext.AdminUser)
        {
            LoopConfigurationTypeDataSource.Add(new()
            {
                Type = LoopConfigurationType.Walk,
                Name = AppResources.LOOP_TEACH_IN_CONFIGURATION_WALK,
                Icon = "loop_configuration_walk"
            });
        }

        FinishCommand = new(FinishCommandAction);
        AbortCommand = new(AbortCommandAction);

        LoopProcessInPositionCommand = new(LoopProcessInPositionCommandAction);
        LoopProcessAbortCommand = new(LoopProcessAbortCommandAction);

        TeachInRestartCommand = new(TeachInRestartCommandAction);

        // InitUI turns loop selection on, so it is switched off again right after. The panel stays
        // hidden until ShowSelectedLoopStackLayout shows it, and it never appears when the loop
        // came from the viewer popup.
        InitUI();
        
        LoopSelectionVisible = false;
    }

    /// <summary>
    /// Marks the first teach-in after setup. When set, FinishCommandAction navigates forward
    /// instead of returning to the connected page.
    /// </summary>
    public bool InitialTeachIn
    {
        get => _initialTeachIn;
        set
        {
            SetProperty(ref _initialTeachIn, value);
        }
    }
    
    /// <summary>
    /// Chooses the argument 2 instead of 1 that FinishCommandAction passes to
    /// ReturnToMainConnectedPage.
    /// </summary>
    public bool FromTeachIn
    {
        get => _fromTeachIn;
        set
        {
            SetProperty(ref _fromTeachIn, value);
        }
    }
    
    /// <summary>
    /// When true, the loop was already chosen in the viewer popup. In that case Load starts the
    /// device steps at once, the selection panel stays hidden, Abort goes back a page, Restart
    /// reruns loop setup and the edit page uses the back path "../..".
    /// </summary>
    public bool FromViewerPopup
    {
        get => _fromViewerPopup;
        set => SetProperty(ref _fromViewerPopup, value);
    }

    public string TitleIcon
    {
        get => _titleIcon;
        set => SetProperty(ref _titleIcon, value);
    }

    public string TitleText
    {
        get => _titleText;
        set => SetProperty(ref _titleText, value);
    }

    public bool IsViewerVisible
    {
        get => _isViewerVisible;
        set => SetProperty(ref _isViewerVisible, value);
    }
    
    public bool IsGifVisible
    {
        get => _isGifVisible;
        set => SetProperty(ref _isGifVisible, value);
    }
    
    public string GifSourceName
    {
        get => _gifSourceName;
        set => SetProperty(ref _gifSourceName, value);
    }

    /// <summary>
    /// When non-empty during an initial teach-in, Finish leads to ShareExperiencePage carrying this
    /// URL.
    /// </summary>
    public string FormUrl
    {
        get => _formUrl;
        set => SetProperty(ref _formUrl, value);
    }
    
    #region LOOP SELECTION
    
    public ObservableRangeCollection<LoopSelectionListItem> LoopSelectionDataSource { get; set; }
    
    public bool LoopSelectionVisible
    {
        get => _loopSelectionVisible;
        set => SetProperty(ref _loopSelectionVisible, value);
    }

    /// <summary>
    /// Must be set before ProcessSelectedLoopActions runs. Its Identification is sent to the
    /// device, and its DetectionType drives the title icon and the edit page colour.
    /// </summary>
    public LoopData SelectedLoop
    {
        get => _selectedLoop;
        set => SetProperty(ref _selectedLoop, value);
    }

    #endregion
    
    #region LOOP CONFIGURATION TYPE
    
    public ObservableRangeCollection<LoopConfigurationTypeListItem> LoopConfigurationTypeDataSource { get; set; }
    
    public bool LoopConfigurationTypeSelectionVisible
    {
        get => _loopConfigurationTypeSelectionVisible;
        set => SetProperty(ref _loopConfigurationTypeSelectionVisible, value);
    }
    
    /// <summary>
    /// Read by ProcessSelectedTypeLoopActions; while it is null, that method does nothing.
    /// </summary>
    public LoopConfigurationTypeListItem SelectedLoopConfigurationType
    {
        get => _selectedLoopConfigurationType;
        set => SetProperty(ref _selectedLoopConfigurationType, value);
    }
    
    #endregion

    #region LOOP PROCESS

    public string LoopBeforeInPositionText
    {
        get => _loopBeforeInPositionText;
        set => SetProperty(ref _loopBeforeInPositionText, value);
    }

    public string LoopProcessInProgressText
    {
        get => _loopProcessInProgressText;
        set => SetProperty(ref _loopProcessInProgressText, value);
    }
    
    public bool LoopProcessVisible
    {
        get => _loopProcessVisible;
        set => SetProperty(ref _loopProcessVisible, value);
    }

    public bool LoopProcessInProgressVisible
    {
        get => _loopProcessInProgressVisible;
        set => SetProperty(ref _loopProcessInProgressVisible, value);
    }

    /// <summary>
    /// True only while WaitUntilDifferentStatusWithProgressBar is running.
    /// </summary>
    public bool ProgressBarIsIndeterminate
    {
        get => _progressBarIsIndeterminate;
        set => SetProperty(ref _progressBarIsIndeterminate, value);
    }

    public bool IsTeachInErrorVisible
    {
        get => _isTeachInErrorVisible;
        set => SetProperty(ref _isTeachInErrorVisible, value);
    }

    public bool SuccessCheckMarkVisible
    {
        get => _successCheckMarkVisible;
        set => SetProperty(ref _successCheckMarkVisible, value);
    }
    
    /// <summary>
    /// InitUI shows all three loops in the viewer; HandleTitle then keeps only the selected one.
    /// </summary>
    public bool Loop1VisibleInViewer
    {
        get => _loop1VisibleInViewer;
        set => SetProperty(ref _loop1VisibleInViewer, value);
    }
    
    public string Loop1ColorInViewer
    {
        get => _loop1ColorInViewer;
        set => SetProperty(ref _loop1ColorInViewer, value);
    }

    public bool Loop2VisibleInViewer
    {
        get => _loop2VisibleInViewer;
        set => SetProperty(ref _loop2VisibleInViewer, value);
    }
    
    public string Loop2ColorInViewer
    {
        get => _loop2ColorInViewer;
        set => SetProperty(ref _loop2ColorInViewer, value);
    }

    public bool Loop3VisibleInViewer
    {
        get => _loop3VisibleInViewer;
        set => SetProperty(ref _loop3VisibleInViewer, value);
    }
    
    public string Loop3ColorInViewer
    {
        get => _loop3ColorInViewer;
        set => SetProperty(ref _loop3ColorInViewer, value);
    }
    
    #endregion

    public Command FinishCommand { get; set; }

    public Command AbortCommand { get; set; }
    
    public AsyncCommand LoopProcessInPositionCommand { get; set; }
    
    public AsyncCommand LoopProcessAbortCommand { get; set; }
    
    public AsyncCommand TeachInRestartCommand { get; set; }
    
    /// <summary>
    /// Puts the page back into its starting state: no chosen loop, generic title, all loops shown,
    /// and only the selection panel visible. It does not talk to the device or touch the token
    /// source, so callers abort the teach-in first when one is running.
    /// </summary>
    public void InitUI()
    {
        _selectedLoopIdentification = null;
        
        TitleIcon = null;
        TitleText = AppResources.TITLE_TEACH_IN;

        _teachInInProgress = false;

        Loop1VisibleInViewer = true;
        Loop2VisibleInViewer = true;
        Loop3VisibleInViewer = true;
        
        // Tells the viewer component, through the messenger, to reset its display.
        WeakReferenceMessenger.Default.Send(new ResetViewerMessage(true));

        LoopSelectionVisible = true;
        LoopConfigurationTypeSelectionVisible = false;
        LoopProcessVisible = false;
        LoopProcessInProgressVisible = false;
        SuccessCheckMarkVisible = false;
        IsTeachInErrorVisible = false;
        IsGifVisible = false;
    }
    
    /// <summary>
    /// Outside the viewer-popup case the user picks the loop on this page, so nothing starts here.
    /// </summary>
    public async Task Load()
    {
        if (!FromViewerPopup) return;

        await ProcessSelectedLoopActions();
    }

    /// <summary>
    /// Fire-and-forget: it returns before the queries finish. The loop items are queried one at a
    /// time on the main thread because their IsActive values are bound to the UI.
    /// </summary>
    public void GetAndSetLoopsActivation()
    {
        Task.Factory.StartNew(() =>
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                foreach (var loopItem in LoopSelectionDataSource)
                {
                    var active = await _teachInProcessor.IsActive(loopItem.LoopIdentification);
                    loopItem.IsActive = active;
                }
            });
        });
    }
    
    /// <summary>
    /// Only TeachInError events matter here. The false argument skips the abort, since the error
    /// was raised outside this page's own step sequence.
    /// </summary>
    private void GlobalErrorNotifierOnOnError(object source, GlobalErrorEventArgs e)
    {
        if (e.ErrorType != GlobalErrorType.TeachInError)
        {
            return;
        }
        HandleTeachInError(false);
    }
    
    /// <summary>
    /// Clears the in-progress flag before aborting so the monitor does not read the resulting
    /// inactive status as an error.
    /// </summary>
    private void FinishCommandAction()
    {
        _teachInInProgress = false;
        _teachInProcessor.AbortTeachIn();

        if (InitialTeachIn)
        {
            if (!string.IsNullOrEmpty(_formUrl))
            {
                // Feedback counts as done for admins or when the stored preference is set. For
                // example, a non-admin with the preference false gets Initial = true, because
                // InitialTeachIn is already true in this branch.
                var completedUserfeedbackToShare = AppSessionContext.AdminUser ||
                                               Preferences.Default.Get("userfeedback_already_completed", false);
                var dic = new Dictionary<string, object>
                {
                    { "Initial", !completedUserfeedbackToShare && InitialTeachIn }, 
                    { "FormUrl", _formUrl}
                };
                GoToPage("ShareExperiencePage", dic, true);
                return;
            }
            
            GoToPage("MainTabbedPage", true);
            return;
        }

        // A non-initial finish returns to the connected page, passing 2 when arriving from the
        // teach-in flow and 1 otherwise.
        ReturnToMainConnectedPage(FromTeachIn ? 2 : 1);
    }
    
    /// <summary>
    /// In the viewer-popup case the loop is already fixed, so the selection panel is never shown.
    /// </summary>
    public void ShowSelectedLoopStackLayout()
    {
        if (FromViewerPopup) return;

        LoopSelectionVisible = true;
    }
    
    /// <summary>
    /// Starts teach-in and waits for InactiveTeachInStop, then selects the loop and waits for
    /// InactiveSelectedLoopStop; the first failed report ends in the error panel. Only after both
    /// confirmations does it mark teach-in as running, start monitoring, set the title and move on
    /// to the configuration-type panel.
    /// </summary>
    public async Task ProcessSelectedLoopActions()
    {
        // A fresh source per attempt keeps a cancellation left over from an earlier error from
        // failing the new waits at once.
        _cancellationTokenSource = new CancellationTokenSource();
        
        var startTeachInReport = await _teachInProcessor.StartTeachIn();
        if (!startTeachInReport.Success)
        {
            HandleTeachInError();
            return;
        }
            
        var waitStatusReport = await _teachInProcessor.WaitStatus(TeachInStatus.InactiveTeachInStop, 5000, _cancellationTokenSource);
        if (!waitStatusReport.Success)
        {
            HandleTeachInError();
            return;
        }
        
        var selectLoopReport = await _teachInProcessor.SelectLoop(SelectedLoop.Identification);
        if (!selectLoopReport.Success)
        {
            HandleTeachInError();
            return;
        }
        
        waitStatusReport = await _teachInProcessor.WaitStatus(TeachInStatus.InactiveSelectedLoopStop, 5000, _cancellationTokenSource);
        if (!waitStatusReport.Success)
        {
            HandleTeachInError();
            return;
        }
        
        // Has to be true before StartTeachInMonitoring, or its while loop would exit without
        // polling.
        _teachInInProgress = true;
        
        StartTeachInMonitoring();
        
        _selectedLoopIdentification = SelectedLoop.Identification;
        HandleTitle(SelectedLoop.Identification);
        
        LoopSelectionVisible = false;
        LoopConfigurationTypeSelectionVisible = true;
    }
    
    /// <summary>
    /// Hides every loop in the viewer, then shows only the matching one and sets the title to its
    /// name with an icon from SelectedLoop's detection type. An identification outside the three
    /// cases leaves all loops hidden and the title unchanged.
    /// </summary>
    private void HandleTitle(LoopIdentification loop)
    {
        Loop1VisibleInViewer = false;
        Loop2VisibleInViewer = false;
        Loop3VisibleInViewer = false;
        
        var icon = DetectionTypeDataExtractor.GetIcon(SelectedLoop.DetectionType);
        switch (loop)
        {
            case LoopIdentification.Loop1:
                TitleIcon = icon;
                TitleText = AppResources.LOOP_1_NAME ?? "";
                Loop1VisibleInViewer = true;
                break;
            case LoopIdentification.Loop2:
                TitleIcon = icon;
                TitleText = AppResources.LOOP_2_NAME ?? "";
                Loop2VisibleInViewer = true;
                break;
            case LoopIdentification.Loop3:
                TitleIcon = icon;
                TitleText = AppResources.LOOP_3_NAME ?? "";
                Loop3VisibleInViewer = true;
                break;
        }
    }
    
    /// <summary>
    /// Polls the device status every 1500 while the flag is true. None, InactiveTeachIn or Unknown
    /// means the device left teach-in; the flag is checked again after the await because an
    /// intended finish may have cleared it in the meantime. The token passed to StartNew only
    /// prevents a start if it is already cancelled; the loop itself stops on the flag.
    /// </summary>
    private void StartTeachInMonitoring()
    {
        Task.Factory.StartNew(async() =>
        {
            while (_teachInInProgress)
            {
                var status = await _teachInProcessor.GetTeachInStatus();
                if (status is TeachInStatus.None or TeachInStatus.InactiveTeachIn or TeachInStatus.Unknown)
                {
                    if (_teachInInProgress)
                    {
                        HandleTeachInError();
                        break;
                    }
                }

                Thread.Sleep(1500);
            }
        }, _cancellationTokenSource.Token);
    }
    
    /// <summary>
    /// After aborting on the device, the popup case returns to the previous page, and the in-page
    /// case resets to loop selection.
    /// </summary>
    private async void AbortCommandAction()
    {
        await _teachInProcessor.AbortTeachIn();
        if (FromViewerPopup)
        {
            GoToPreviousPage(false);
            return;
        }

        InitUI();
    }

    /// <summary>
    /// Shows a loader popup while the device steps run; the finally block closes it on every return
    /// path, including errors and the manual branch.
    /// </summary>
    public async Task ProcessSelectedTypeLoopActions()
    {
        if (SelectedLoopConfigurationType != null)
        {
            var popup = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            Shell.Current.ShowPopupAsync(popup);
            
            try
            {
                TeachInLoopType? selectedTeachInConfigurationType = null;
                
                // Static and Walk map to a device loop type and set their instruction texts and
                // GIF; Manual leaves the type null.
                switch (SelectedLoopConfigurationType.Type)
                {
                    case LoopConfigurationType.Static:
                        selectedTeachInConfigurationType = TeachInLoopType.Static;
                        LoopBeforeInPositionText = AppResources.LOOP_TEACH_IN_STATIC_TEXT;
                        LoopProcessInProgressText = AppResources.LOOP_TEACH_IN_STATIC_IN_PROGRESS;
                        GifSourceName = STATIC_LOOP_GIF_NAME;
                        break;
                    
                    case LoopConfigurationType.Walk:
                        selectedTeachInConfigurationType = TeachInLoopType.Walk;
                        LoopBeforeInPositionText = AppResources.LOOP_TEACH_IN_WALK_TEXT;
                        LoopProcessInProgressText = AppResources.LOOP_TEACH_IN_WALK_IN_PROGRESS;
                        GifSourceName = WALK_LOO_GIF_NAME;
                        break;
                }
                
                // Manual needs no device learning, so the editor opens with manualEdit true, which
                // aborts the device teach-in and hides the direct apply button.
                if (selectedTeachInConfigurationType == null || SelectedLoopConfigurationType.Type == LoopConfigurationType.Manual)
                {
                    await ShowEditLoop(true);
                    return;
                }
                
                // Sends the type, continues the teach-in, then waits for
                // ActiveTeachInLoopInPosition before showing the GIF and the in-position
                // instructions.
                var selectTeachInLoopTypeReport = await _teachInProcessor.SelectLoopType(selectedTeachInConfigurationType.Value);
                if (!selectTeachInLoopTypeReport.Success)
                {
                    HandleTeachInError();
                    return;
                }
                
                var continueReport = await _teachInProcessor.ContinueTeachIn();
                if (!continueReport.Success)
                {
                    HandleTeachInError();
                    return;
                }
                
                var waitStatusReport = await _teachInProcessor.WaitStatus(TeachInStatus.ActiveTeachInLoopInPosition, 5000, _cancellationTokenSource);
                if (!waitStatusReport.Success)
                {
                    HandleTeachInError();
                    return;
                }

                IsGifVisible = true;
                LoopConfigurationTypeSelectionVisible = false;
                LoopProcessVisible = true;
            }
            finally
            {
                popup.Close();
            }
        }
    }
    
    /// <summary>
    /// Runs when the user confirms they are in position. It continues the teach-in, waits while the
    /// device keeps reporting the detection-executing status, shows the check mark, waits for the
    /// success status, then completes the teach-in and opens the editor. Any failed step shows the
    /// error panel instead.
    /// </summary>
    private async Task LoopProcessInPositionCommandAction()
    {
        LoopProcessVisible = false;
        LoopProcessInProgressVisible = true;
        
        var teachInContinueReport = await _teachInProcessor.ContinueTeachIn();
        if (!teachInContinueReport.Success)
        {
            HandleTeachInError();
            return;
        }
        
        var waitStatusChangeReport = await WaitUntilDifferentStatusWithProgressBar(TeachInStatus.ActiveTeachInLoopQuiteDetectedExecuting);
        if (!waitStatusChangeReport.Success)
        {
            HandleTeachInError();
            return;
        }

        SuccessCheckMarkVisible = true;
        var waitStatusReport = await _teachInProcessor.WaitStatus(TeachInStatus.ActiveTeachInLoopCompleteSuccessExecuted, 5000, _cancellationTokenSource);
        if (!waitStatusReport.Success)
        {
            HandleTeachInError();
            return;
        }
        
        if (!await CompleteTeachIn()) return;
        
        // Waits 150 after completion before navigating to the editor.
        await Task.Delay(150);
        ShowEditLoop();
    }
    
    /// <summary>
    /// Returns to loop selection only if the device accepts the abort; a failed abort ends in the
    /// error panel.
    /// </summary>
    private async Task LoopProcessAbortCommandAction()
    {
        var abortReport = await _teachInProcessor.AbortTeachIn();
        if (!abortReport.Success)
        {
            HandleTeachInError();
            return;
        }
        
        InitUI();
    }
    
    /// <summary>
    /// Polls every 25 on a pool thread until the status is neither blockingStatus nor
    /// ActiveTeachIn, with WaitAsync capping the wait at 45 seconds. For example, with
    /// blockingStatus ActiveTeachInLoopQuiteDetectedExecuting, the sequence ActiveTeachIn, that
    /// status, then ActiveTeachInLoopCompleteSuccessExecuted exits on the third read. Any other
    /// status also ends the wait, and the caller's next WaitStatus decides whether it was success.
    /// </summary>
    public async Task<TeachInStepReport> WaitUntilDifferentStatusWithProgressBar(TeachInStatus blockingStatus)
    {
        var report = new TeachInStepReport();
        
        ProgressBarIsIndeterminate = true;
        
        try
        {
            const int maxDurationSeconds = 45;
            await Task.Run(async () =>
            {
                var exit = false;
                do
                {
                    var status = await _teachInProcessor.GetTeachInStatus();
                    if (status != blockingStatus && status != TeachInStatus.ActiveTeachIn)
                    {
                        exit = true;
                        break;
                    }

                    Thread.Sleep(25);
                } while (!exit);

                // Reached only after the poll has seen a different status; timeout and
                // cancellation leave this line unreached and are mapped to failure reports below.
                report.Success = true;
            }, _cancellationTokenSource.Token).WaitAsync(TimeSpan.FromSeconds(maxDurationSeconds));
        }
        catch (TaskCanceledException e)
        {
            report.Success = false;
            report.ErrorMessage = "Task cancelled";
        }
        catch (TimeoutException e)
        {
            report.Success = false;
            report.ErrorMessage = "A timeout occurred";
        }
        catch (Exception e)
        {
            report.Success = false;
            report.ErrorMessage = e.Message;
        }
        finally
        {
            // Resets the progress bar whatever the outcome.
            ProgressBarIsIndeterminate = false;
        }
        
        return report;
    }
    
    /// <summary>
    /// Clears the in-progress flag first so the monitor ignores the coming abort. In the manual
    /// case the device is still in teach-in and is aborted here. The editor gets the title, loop,
    /// detection type and a colour from the extractor; its back path skips the popup page as well
    /// when the flow started there, and the apply button shows directly only after an automatic
    /// teach-in.
    /// </summary>
    private async Task ShowEditLoop(bool manualEdit = false)
    {
        _teachInInProgress = false;
        
        if (manualEdit)
        {
            await _teachInProcessor.AbortTeachIn();
        }
        
        await GoToPage("ViewerEditLoopPage",
            new Dictionary<string, object>
            {
                { "Parameters", new ViewerEditLoopPageParameters
                {
                    PageTitleIcon = TitleIcon, 
                    PageTitle = TitleText,
                    Loop = _selectedLoopIdentification.GetValueOrDefault(),
                    LoopDetectionType = _selectedLoop.DetectionType,
                    LoopColor = LoopColorExtractor.GetStringColorFromDetectionType(_selectedLoop.DetectionType, "66"),
                    BackPath = FromViewerPopup ? "../.." : "..",
                    ApplyButtonDirectlyVisible = !manualEdit
                } }
            },
            true);
        
        // Resets the page after the navigation call so a later return starts from loop selection.
        InitUI();
    }
    
    /// <summary>
    /// Clears the flag first so the monitor ignores the device leaving teach-in. It confirms with a
    /// continue, logs a "Done" breadcrumb, aborts to leave teach-in mode and refreshes each loop's
    /// active state. It returns false after a failed continue, and the caller then stops.
    /// </summary>
    private async Task<bool> CompleteTeachIn()
    {
        _teachInInProgress = false;
        
        var continueReport = await _teachInProcessor.ContinueTeachIn();
        if (!continueReport.Success)
        {
            HandleTeachInError();
            return false;
        }
        _ecosystemDataCollector.Collect("LoopTeachIn", $"{_selectedLoopIdentification} - {SelectedLoopConfigurationType?.Type} - Done", DataCollectingType.TraceBreadcrumb);

        await _teachInProcessor.AbortTeachIn();
        
        GetAndSetLoopsActivation();
        
        return true;
    }
    
    /// <summary>
    /// Aborts and resets. In the popup case there is no selection panel, so loop setup is rerun
    /// straight away with the same SelectedLoop.
    /// </summary>
    public async Task TeachInRestartCommandAction()
    {
        await _teachInProcessor.AbortTeachIn();
        
        InitUI();
        
        if (FromViewerPopup)
        {
            await ProcessSelectedLoopActions();
        }
    }

    /// <summary>
    /// async void, so callers carry on without waiting for the abort. Cancelling the shared source
    /// reaches the waits and tasks that were given its token. The step panels are hidden and the
    /// error panel shown; the breadcrumb reads, for example, "Loop1 - Walk - Error", with an empty
    /// loop part while no loop has been confirmed.
    /// </summary>
    private async void HandleTeachInError(bool sendAbortCommand = true)
    {
        if (sendAbortCommand)
        {
            await _teachInProcessor.AbortTeachIn();
        }
        
        _teachInInProgress = false;
        _cancellationTokenSource?.Cancel();
        
        LoopSelectionVisible = false;
        LoopConfigurationTypeSelectionVisible = false;
        LoopProcessVisible = false;
        LoopProcessInProgressVisible = false;
        
        IsTeachInErrorVisible = true;
        
        _ecosystemDataCollector.Collect("LoopTeachIn", $"{_selectedLoopIdentification} - {SelectedLoopConfigurationType?.Type} - Error", DataCollectingType.TraceBreadcrumb);
        DigitalLogger.LogError(DigitalError.TeachInProcessFailed);
    }
    
    #region FIELDS
    
    private bool _initialTeachIn;
    private bool _fromTeachIn;
    private bool _fromViewerPopup;

    private string _titleIcon;
    private string _titleText;

    private bool _isViewerVisible;
    private bool _isGifVisible;
    private string _gifSourceName;
    
    private string _formUrl;
    
    private bool _loopSelectionVisible;
    /// <summary>
    /// Backs SelectedLoop; ShowEditLoop reads it directly for the detection type and colour.
    /// </summary>
    private LoopData _selectedLoop;
    
    private bool _loopConfigurationTypeSelectionVisible;
    private LoopConfigurationTypeListItem _selectedLoopConfigurationType;
    
    private string _loopBeforeInPositionText;
    private string _loopProcessInProgressText;
    private bool _loopProcessVisible;
    private bool _loopProcessInProgressVisible;
    private bool _progressBarIsIndeterminate;
    private bool _isTeachInErrorVisible;

    private bool _successCheckMarkVisible;

    private bool _loop1VisibleInViewer;
    private string _loop1ColorInViewer;
    private bool _loop2VisibleInViewer;
    private string _loop2ColorInViewer;
    private bool _loop3VisibleInViewer;
    private string _loop3ColorInViewer;

    #endregion
}
