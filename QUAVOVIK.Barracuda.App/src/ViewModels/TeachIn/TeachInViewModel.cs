/*
 * Runs the device's teach-in as a chain of panels, each shown or hidden by a visibility flag. Each
 * user action sends commands through ITeachInProcessor, waits for the next device status and then
 * switches panels. The sequence is launch, opened-barrier confirmation, environment learning, the
 * optional barrier learning (closed, then opened), edge positioning (automatic or manual bypass),
 * and finish. A background loop polls the status while _teachInInProgress is set, and
 * Bluetooth-disabled errors arrive through the global error notifier. Most failures after launch
 * go to HandleTeachInError, which aborts, cancels the shared token source and shows the error
 * panel. Finishing records data, collects diagnostics and picks the next page from the
 * user-feedback settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.App.Views.TeachIn;
using QUAVOVIK.Barracuda.Diagnostics.Domain;
using QUAVOVIK.Barracuda.Diagnostics.Extractors;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Logger;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Barracuda.App.ViewModels.TeachIn
{
    [QueryProperty(nameof(InitialTeachIn), "Initial")]
    public class TeachInViewModel : BleCommonBaseViewModel
    {
        // Teach-In Process
        private readonly ITeachInProcessor _teachInProcessor;
        private readonly IEcosystemDataCollector _ecosystemDataCollector;
        private readonly IViewerDataFetcher _viewerDataFetcher;
        private readonly IEcosystemUserFeedbackManager _ecosystemUserFeedbackManager;
        /// <summary>
        /// Shared by the status waits and the monitor loop. HandleTeachInError cancels it, and
        /// Start replaces it, so a session started after an error does not inherit a cancelled
        /// token.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new();
        /// <summary>
        /// Guards the monitor loop and keeps it from raising errors. InitUI, Finish, Cancel,
        /// AbortTeachIn and HandleTeachInError clear it; only Start sets it.
        /// </summary>
        private bool _teachInInProgress;
        /// <summary>
        /// Set by SetReferenceValues and passed, after unit conversion, to the manual values page.
        /// </summary>
        private float _boomLengthInMm;
        private short _yawAngle;

        // UI
        private bool _initialTeachIn;
        private bool _cancelButtonVisible;
        private bool _isBarrierOpenedVisible;
        private bool _barrierClosedConfirmationVisible;
        private bool _barrierOpenedConfirmationVisible;
        private bool _isLaunchTeachInVisible;
        private bool _isLearningEnvironmentTeachInVisible;
        private bool _needBarrierLearningVisible;
        private bool _isEdgePositioningTeachInVisible;
        private bool _isManualReferenceValuesBypassingEdgeVisible;
        private bool _edgePositioningInProgressVisible;
        private bool _cancelAutomaticEdgeLearningButtonVisible;
        private bool _isEndTeachInVisible;
        private bool _isTeachInErrorVisible;
        private int _currentStep;
        private bool _isStep1Enabled;
        private bool _isStep2Enabled;
        private bool _isStep3Enabled;
        private bool _isStepsVisible;
        private bool _successCheckMarkVisible;
        private bool _progressBarIsIndeterminate;
        private string _yawAngleText;
        private string _boomLengthText;

        public TeachInViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, ITeachInProcessor teachInProcessor, IEcosystemDataCollector dataCollector, IGlobalErrorNotifier globalErrorNotifier, IViewerDataFetcher viewerDataFetcher, IEcosystemUserFeedbackManager ecosystemUserFeedbackManager) : base(commandFetcher, commandWriter)
        {
            _teachInProcessor = teachInProcessor;
            _ecosystemDataCollector = dataCollector;
            _ecosystemUserFeedbackManager = ecosystemUserFeedbackManager;
            _viewerDataFetcher = viewerDataFetcher;

            // Subscribes for the lifetime of this view model; no matching unsubscribe is visible
            // here.
            globalErrorNotifier.OnError += GlobalErrorNotifierOnOnError;

            // InitUI runs before the commands exist, so the page opens on the launch panel at step
            // 1.
            InitUI();

            StartCommand = new AsyncCommand(Start);
            BarrierOpenedCommand = new AsyncCommand(BarrierOpenedAction);
            ManuallySetupCommand = new AsyncCommand(ManuallySetupCommandAction);
            NeedBarrierLearningCommand = new AsyncCommand(NeedBarrierLearningAction);
            DoNotNeedBarrierLearningCommand = new AsyncCommand(DoNotNeedBarrierLearningAction);
            BarrierTeachInClosedCommand = new AsyncCommand(BarrierLearningClosedAction);
            BarrierTeachInOpenedCommand = new AsyncCommand(BarrierLearningOpenedAction);
            BarrierTeachInCancelCommand = new AsyncCommand(BarrierLearningCancelAction);
            StartEdgePositioningCommand = new AsyncCommand(StartEdgePositioning);
            CancelEdgePositioningCommand = new AsyncCommand(CancelEdgePositioning);
            ManuallySetupBypassingEdgeCommand = new AsyncCommand(ManuallySetupBypassingEdgeCommandAction);
            FinishCommand = new AsyncCommand(Finish);
            TeachInErrorRestartCommand = new AsyncCommand(RestartTeachIn);
            TeachInErrorAbortCommand = new Command(AbortTeachIn);
            CancelCommand = new Command(Cancel);
        }

        // Error handling
        private void GlobalErrorNotifierOnOnError(object source, GlobalErrorEventArgs e)
        {
            // Only a Bluetooth-disabled error interrupts the teach-in here. It runs the error path
            // with sendAbortCommand false, so no abort command is sent to the device.
            if (e.ErrorType != GlobalErrorType.BleDisabled)
            {
                return;
            }

            HandleTeachInError(false);
        }

        #region Public properties

        public bool InitialTeachIn
        {
            get => _initialTeachIn;
            set
            {
                // In an initial teach-in the cancel button is hidden, so the user cannot leave the
                // flow before it ends.
                CancelButtonVisible = !value;
                SetProperty(ref _initialTeachIn, value);
            }
        }

        public bool CancelButtonVisible
        {
            get => _cancelButtonVisible;
            set => SetProperty(ref _cancelButtonVisible, value);
        }

        public bool IsBarrierOpenedVisible
        {
            get => _isBarrierOpenedVisible;
            set => SetProperty(ref _isBarrierOpenedVisible, value);
        }

        public bool BarrierClosedConfirmationVisible
        {
            get => _barrierClosedConfirmationVisible;
            set => SetProperty(ref _barrierClosedConfirmationVisible, value);
        }

        public bool BarrierOpenedConfirmationVisible
        {
            get => _barrierOpenedConfirmationVisible;
            set => SetProperty(ref _barrierOpenedConfirmationVisible, value);
        }

        public bool IsLaunchTeachInVisible
        {
            get => _isLaunchTeachInVisible;
            set => SetProperty(ref _isLaunchTeachInVisible, value);
        }

        public bool IsLearningEnvironmentTeachInVisible
        {
            get => _isLearningEnvironmentTeachInVisible;
            set => SetProperty(ref _isLearningEnvironmentTeachInVisible, value);
        }

        public bool NeedBarrierLearningVisible
        {
            get => _needBarrierLearningVisible;
            set => SetProperty(ref _needBarrierLearningVisible, value);
        }

        public bool IsEdgePositioningTeachInVisible
        {
            get => _isEdgePositioningTeachInVisible;
            set => SetProperty(ref _isEdgePositioningTeachInVisible, value);
        }

        public bool IsManualReferenceValuesBypassingEdgeVisible
        {
            get => _isManualReferenceValuesBypassingEdgeVisible;
            set => SetProperty(ref _isManualReferenceValuesBypassingEdgeVisible, value);
        }

        public bool EdgePositioningInProgressVisible
        {
            get => _edgePositioningInProgressVisible;
            set => SetProperty(ref _edgePositioningInProgressVisible, value);
        }

        public bool CancelAutomaticEdgeLearningButtonVisible
        {
            get => _cancelAutomaticEdgeLearningButtonVisible;
            set => SetProperty(ref _cancelAutomaticEdgeLearningButtonVisible, value);
        }

        public bool IsEndTeachInVisible
        {
            get => _isEndTeachInVisible;
            set => SetProperty(ref _isEndTeachInVisible, value);
        }

        public bool IsTeachInErrorVisible
        {
            get => _isTeachInErrorVisible;
            set => SetProperty(ref _isTeachInErrorVisible, value);
        }

        public int CurrentStep
        {
            get => _currentStep;
            set => SetProperty(ref _currentStep, value);
        }

        public bool IsStep1Enabled
        {
            get => _isStep1Enabled;
            set => SetProperty(ref _isStep1Enabled, value);
        }

        public bool IsStep2Enabled
        {
            get => _isStep2Enabled;
            set => SetProperty(ref _isStep2Enabled, value);
        }

        public bool IsStep3Enabled
        {
            get => _isStep3Enabled;
            set => SetProperty(ref _isStep3Enabled, value);
        }

        public bool IsStepsVisible
        {
            get => _isStepsVisible;
            set => SetProperty(ref _isStepsVisible, value);
        }

        public bool SuccessCheckMarkVisible
        {
            get => _successCheckMarkVisible;
            set => SetProperty(ref _successCheckMarkVisible, value);
        }

        public bool ProgressBarIsIndeterminate
        {
            get => _progressBarIsIndeterminate;
            set => SetProperty(ref _progressBarIsIndeterminate, value);
        }

        public string YawAngleText
        {
            get => _yawAngleText;
            set => SetProperty(ref _yawAngleText, value);
        }

        public string BoomLengthText
        {
            get => _boomLengthText;
            set => SetProperty(ref _boomLengthText, value);
        }

        public AsyncCommand StartCommand { get; set; }

        public AsyncCommand BarrierOpenedCommand { get; set; }

        public AsyncCommand NeedBarrierLearningCommand { get; set; }

        public AsyncCommand DoNotNeedBarrierLearningCommand { get; set; }

        public AsyncCommand BarrierTeachInClosedCommand { get; set; }

        public AsyncCommand BarrierTeachInOpenedCommand { get; set; }

        public AsyncCommand BarrierTeachInCancelCommand { get; set; }

        public Command CancelCommand { get; set; }

        public AsyncCommand StartEdgePositioningCommand { get; set; }

        public AsyncCommand CancelEdgePositioningCommand { get; set; }

        public AsyncCommand ManuallySetupBypassingEdgeCommand { get; set; }

        public AsyncCommand FinishCommand { get; set; }

        public AsyncCommand ManuallySetupCommand { get; set; }
        public AsyncCommand TeachInErrorRestartCommand { get; set; }
        public Command TeachInErrorAbortCommand { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads the stored reference values from the viewer data and prepares their display text.
        /// It also keeps the raw values for the manual page.
        /// </summary>
        public async Task SetReferenceValues()
        {
            var referenceValues = await _viewerDataFetcher.GetReferenceValues(false);

            // Item2 is shifted by 90; for example 120 gives 30 and the text "30°". When Item2 is
            // null, the text is "N/A" and _yawAngle is 0.
            _yawAngle = referenceValues.Item2 != null ? (short)(referenceValues.Item2.Value - 90) : (short)0;
            YawAngleText = referenceValues.Item2 != null ? $"{_yawAngle}°" : "N/A";

            string boomUnits = UnitsConverter.GetUserUnitsSystem() == UnitsSystem.International ? CommonResources.GENERAL_UNITS_METER_SHORT : CommonResources.GENERAL_UNITS_INCH_SHORT;
            _boomLengthInMm = referenceValues.Item1 != null ? (float)referenceValues.Item1 : 0;
            // Item1 is converted from International to the user's default system and rounded to
            // one decimal. The meter or inch suffix follows the user's units setting. A null Item1
            // gives "N/A" and 0.
            BoomLengthText = referenceValues.Item1 != null ? $"{Math.Round(UnitsConverter.Convert((decimal)referenceValues.Item1, UnitsSystem.International, UnitsSystem.Default, true), 1)} {boomUnits}" : "N/A";
        }

        #endregion

        #region Actions

        private async Task Start()
        {
            // A fresh token source is used for every run, because an earlier error may have
            // cancelled the previous one.
            _cancellationTokenSource = new CancellationTokenSource();

            // Ends any teach-in still active on the device so that StartTeachIn begins from a
            // clean state.
            await CheckTeachInStatus();
            var successStartTeachIn = await _teachInProcessor.StartTeachIn();

            // Failures at launch only show a snack bar and leave the launch panel in place.
            // HandleTeachInError is not called, so no abort is sent here.
            if (!successStartTeachIn.Success)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, AppResources.TEACH_IN_ERROR_START);
                return;
            }

            // Waits for the learning-environment status, passing 1500 as the wait limit.
            var inLearningEnvironment = await _teachInProcessor.WaitStatus(TeachInStatus.Teachin_in_learningEnv, 1500, _cancellationTokenSource);

            if (!inLearningEnvironment.Success)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, AppResources.TEACH_IN_ERROR_START);
                return;
            }

            // The flag must be set before monitoring starts, otherwise the monitor loop would exit
            // on its first check.
            _teachInInProgress = true;

            StartTeachInMonitoring();

            IsLaunchTeachInVisible = false;
            IsBarrierOpenedVisible = true;
        }

        private async Task BarrierOpenedAction()
        {
            var successContinueTeachIn = await _teachInProcessor.ContinueTeachIn(); // Continue after barrier opened confirmation

            if (!successContinueTeachIn.Success)
            {
                HandleTeachInError();
                return;
            }

            IsBarrierOpenedVisible = false;

            await ProcessLearningEnvironment();
        }

        /// <summary>
        /// Starts a detached loop that reads the status every 1500 ms until _teachInInProgress is
        /// cleared. The token only affects whether the task is started; the loop itself ends
        /// through the flag or after reporting an error.
        /// </summary>
        private void StartTeachInMonitoring()
        {
            Task.Factory.StartNew(async () =>
            {
                while (_teachInInProgress)
                {
                    var teachInStatus = await _teachInProcessor.GetTeachInStatus();

                    // The flag is checked again after the status read. If Finish, Cancel or an
                    // error cleared it during the read, a not-running status is not reported as a
                    // new error.
                    if ((teachInStatus != null && (teachInStatus == TeachInStatus.Teachin_not_running || teachInStatus == TeachInStatus.Teachin_error || teachInStatus == TeachInStatus.Teachin_unknown)) && _teachInInProgress)
                    {
                        HandleTeachInError();
                        break;
                    }

                    Thread.Sleep(1500);
                }
            }, _cancellationTokenSource.Token);

        }

        /// <summary>
        /// Step 2. The method continues the teach-in and waits with the progress bar until
        /// environment learning ends. It then shows the check mark, waits up to 5000 for the
        /// barrier-learning question status and pauses 1500 ms before swapping panels, so the check
        /// mark stays visible briefly.
        /// </summary>
        private async Task ProcessLearningEnvironment()
        {
            CurrentStep = 2;
            IsLearningEnvironmentTeachInVisible = true;

            var successContinueTeachIn = await _teachInProcessor.ContinueTeachIn();

            if (!successContinueTeachIn.Success)
            {
                HandleTeachInError();
                return;
            }

            // This wait also returns Success true for an error or null status; only a timeout,
            // cancellation or exception makes it fail.
            var isInTheEnvironmentLearning = await WaitUntilDifferentStatusWithProgressBar(TeachInStatus.Teachin_inprogress_learningEnv);

            if (!isInTheEnvironmentLearning.Success)
            {
                HandleTeachInError();
                return;
            }

            SuccessCheckMarkVisible = true;

            var waitNeedBarrierLearning = await _teachInProcessor.WaitStatus(TeachInStatus.Teachin_inprogress_learning_barrierWanted_question, 5000, _cancellationTokenSource);

            if (!waitNeedBarrierLearning.Success)
            {
                HandleTeachInError();
                return;
            }

            await Task.Delay(1500);

            GoToBarrierLearning();
        }

        private void GoToBarrierLearning()
        {
            SuccessCheckMarkVisible = false;
            IsLearningEnvironmentTeachInVisible = false;
            NeedBarrierLearningVisible = true;
        }

        /// <summary>
        /// The user asked for barrier learning. The method sets boom teach-in to yes, continues,
        /// and waits for the device to ask for the closed-barrier confirmation.
        /// </summary>
        private async Task NeedBarrierLearningAction()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            // The popup task is not awaited because it completes only when the popup closes. The
            // finally block closes it on every path, including early returns on error.
            _ = Shell.Current.ShowPopupAsync(loader);

            try
            {
                var successSetToYes = await _teachInProcessor.StartBoomTeachIn(true);

                if (!successSetToYes.Success)
                {
                    HandleTeachInError();
                    return;
                }

                var successContinueTeachIn = await _teachInProcessor.ContinueTeachIn();

                if (!successContinueTeachIn.Success)
                {
                    HandleTeachInError();
                    return;
                }

                var waitBarrierClosedConfirmation = await _teachInProcessor.WaitStatus(TeachInStatus.Teachin_inprogress_learning_barrierWanted_closeConfirmation, 5000, _cancellationTokenSource);

                if (!waitBarrierClosedConfirmation.Success)
                {
                    HandleTeachInError();
                    return;
                }

                NeedBarrierLearningVisible = false;
                BarrierClosedConfirmationVisible = true;
            }
            finally
            {
                loader.Close();
            }
        }

        /// <summary>
        /// Confirms the barrier is closed, then waits for the device to ask for the opened-barrier
        /// confirmation.
        /// </summary>
        private async Task BarrierLearningClosedAction()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            _ = Shell.Current.ShowPopupAsync(loader);

            try
            {
                var successContinueTeachIn = await _teachInProcessor.ContinueTeachIn();

                if (!successContinueTeachIn.Success)
                {
                    HandleTeachInError();
                    return;
                }

                var waitBarrierOpenConfirmation = await _teachInProcessor.WaitStatus(TeachInStatus.Teachin_inprogress_learning_barrierWanted_openConfirmation, 5000, _cancellationTokenSource);

                if (!waitBarrierOpenConfirmation.Success)
                {
                    HandleTeachInError();
                    return;
                }

                BarrierClosedConfirmationVisible = false;
                BarrierOpenedConfirmationVisible = true;
            }
            finally
            {
                loader.Close();
            }
        }

        /// <summary>
        /// Confirms the barrier is open, then waits for the learning status before moving on to
        /// edge positioning.
        /// </summary>
        private async Task BarrierLearningOpenedAction()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            _ = Shell.Current.ShowPopupAsync(loader);

            try
            {
                var successContinueTeachIn = await _teachInProcessor.ContinueTeachIn();

                if (!successContinueTeachIn.Success)
                {
                    HandleTeachInError();
                    return;
                }

                var continueBarrierLearning = await _teachInProcessor.WaitStatus(TeachInStatus.Teachin_inprogress_learning, 5000, _cancellationTokenSource);

                if (!continueBarrierLearning.Success)
                {
                    HandleTeachInError();
                    return;
                }

                BarrierOpenedConfirmationVisible = false;

                GoToEdgePositioning();
            }
            finally
            {
                loader.Close();
            }
        }

        /// <summary>
        /// Sends the cancel command without checking its result and returns to the yes/no barrier
        /// question. _teachInInProgress stays set, so monitoring continues.
        /// </summary>
        private async Task BarrierLearningCancelAction()
        {
            await _teachInProcessor.CancelTeachIn();

            BarrierClosedConfirmationVisible = false;
            BarrierOpenedConfirmationVisible = false;
            NeedBarrierLearningVisible = true;
        }

        /// <summary>
        /// The user declined barrier learning. The method sets boom teach-in to no, continues, and
        /// waits for the learning status before edge positioning.
        /// </summary>
        private async Task DoNotNeedBarrierLearningAction()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            _ = Shell.Current.ShowPopupAsync(loader);

            try
            {
                var successSetToNo = await _teachInProcessor.StartBoomTeachIn(false);

                if (!successSetToNo.Success)
                {
                    HandleTeachInError();
                    return;
                }

                var successContinueTeachIn = await _teachInProcessor.ContinueTeachIn();

                if (!successContinueTeachIn.Success)
                {
                    HandleTeachInError();
                    return;
                }

                var continueAutoLearning = await _teachInProcessor.WaitStatus(TeachInStatus.Teachin_inprogress_learning, 5000, _cancellationTokenSource);

                if (!continueAutoLearning.Success)
                {
                    HandleTeachInError();
                    return;
                }

                NeedBarrierLearningVisible = false;

                GoToEdgePositioning();
            }
            finally
            {
                loader.Close();
            }
        }

        /// <summary>
        /// Step 3. Hides the check mark and the environment panel, then shows the edge-positioning
        /// choice.
        /// </summary>
        private void GoToEdgePositioning()
        {
            CurrentStep = 3;
            SuccessCheckMarkVisible = false;
            IsLearningEnvironmentTeachInVisible = false;
            IsEdgePositioningTeachInVisible = true;
        }

        /// <summary>
        /// Automatic edge positioning. It clears the bypass, continues, waits with the progress bar
        /// while the edge-positioning status lasts, then checks where the device went. Completion
        /// shows the check mark and waits up to 5000 for the user-confirmation status before
        /// finishing.
        /// </summary>
        private async Task StartEdgePositioning()
        {
            IsEdgePositioningTeachInVisible = false;
            EdgePositioningInProgressVisible = true;

            var successBypass = await _teachInProcessor.BypassAutomaticEdgeLearning(false);

            if (!successBypass.Success)
            {
                HandleTeachInError();
                return;
            }

            var successContinuation = await _teachInProcessor.ContinueTeachIn();

            if (!successContinuation.Success)
            {
                HandleTeachInError();
                return;
            }

            var waitLearningInProgress = await WaitUntilDifferentStatusWithProgressBar(TeachInStatus.Teachin_inprogress_learning_edgePositioning);

            if (!waitLearningInProgress.Success)
            {
                HandleTeachInError();
                return;
            }

            // The status is read once more after the wait, because leaving edge positioning can
            // mean either a result or a return to learning.
            var waitLearningInProgressEdgePositioning = await _teachInProcessor.GetTeachInStatus();

            // A return to the learning status leaves the panels as they are.
            if (waitLearningInProgressEdgePositioning == TeachInStatus.Teachin_inprogress_learning)
            {
                return;
            }

            SuccessCheckMarkVisible = true;

            // The cancel button is hidden once results exist, so RestartCurrentPart cannot run
            // during the final wait.
            CancelAutomaticEdgeLearningButtonVisible = false;

            var waitResults = await _teachInProcessor.WaitStatus(TeachInStatus.Teachin_waiting_user_confirm, 5000, _cancellationTokenSource);

            if (!waitResults.Success)
            {
                HandleTeachInError();
                return;
            }

            await FinishEdgePositioning();
        }

        /// <summary>
        /// Restarts only the current part on the device. After a 1000 ms pause it goes back to the
        /// edge-positioning choice with the manual bypass option now shown, even for non-admin
        /// users.
        /// </summary>
        private async Task CancelEdgePositioning()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_CANCELLING);
            _ = Shell.Current.ShowPopupAsync(loader);

            var successRestart = await _teachInProcessor.RestartCurrentPart();

            if (!successRestart.Success)
            {
                // Without a try/finally, the loader is closed explicitly on both the failure and
                // success paths.
                loader.Close();
                HandleTeachInError();
                return;
            }

            await Task.Delay(1000);

            IsManualReferenceValuesBypassingEdgeVisible = true;
            EdgePositioningInProgressVisible = false;
            IsEdgePositioningTeachInVisible = true;
            loader.Close();
        }

        /// <summary>
        /// Forces a viewer refresh and reloads the reference values so the end panel shows the
        /// newly learned values. It then hides the stepper and shows the end panel; the short
        /// delays space out these calls.
        /// </summary>
        private async Task FinishEdgePositioning()
        {
            MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.ForceRefresh);
            await Task.Delay(200);

            await SetReferenceValues();
            await Task.Delay(150);

            EdgePositioningInProgressVisible = false;
            IsStepsVisible = false;
            IsEndTeachInVisible = true;
        }

        /// <summary>
        /// Manual bypass of automatic edge learning. The method sets the bypass, continues, reads
        /// the current values and opens the manual values page. It then waits for that page to
        /// close and either finishes or restarts the current part.
        /// </summary>
        private async Task ManuallySetupBypassingEdgeCommandAction()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            _ = Shell.Current.ShowPopupAsync(loader);

            try
            {
                var successBypass = await _teachInProcessor.BypassAutomaticEdgeLearning(true);

                if (!successBypass.Success)
                {
                    HandleTeachInError();
                    return;
                }

                var successContinuation = await _teachInProcessor.ContinueTeachIn();

                if (!successContinuation.Success)
                {
                    HandleTeachInError();
                    return;
                }

                await SetReferenceValues();

                // The boom value is converted from millimetres in International units to the
                // user's system. The BypassingAutomaticEdgeLearning flag tells the page it is part
                // of this flow.
                await this.GoToPage("TeachInManuallyUpdateValuesPage", new Dictionary<string, object>
                {
                    { "BypassingAutomaticEdgeLearning", true },
                    { "BoomReference", UnitsConverter.Convert((decimal)_boomLengthInMm, UnitsSystem.International, UnitsSystem.Default, true) },
                    { "YawAngle", _yawAngle }
                }, true);
            }
            finally
            {
                // The loader is closed before waiting on the page, so it does not cover the page
                // the user must fill in.
                loader.Close();
            }

            // The page is looked up after navigation. If it cannot be found, the flow ends in the
            // error path, because there is no result to wait for.
            var page = this.GetCurrentPage<TeachInManuallyUpdateValuesPage>();

            if (page is null)
            {
                HandleTeachInError();
                return;
            }

            var result = await page.WaitForPageToCloseAsync();

            // A true result completes the teach-in through the same end panel as the automatic
            // path. Any other result restarts the current part and leaves the edge-positioning
            // panel.
            if (result)
            {
                var completingTeachInLoader = new LoaderPopupPage(AppResources.TEACH_IN_COMPLETING_TEACH_IN);
                _ = Shell.Current.ShowPopupAsync(completingTeachInLoader);

                await FinishEdgePositioning();
                IsEdgePositioningTeachInVisible = false;
                completingTeachInLoader.Close();

                return;
            }

            await _teachInProcessor.RestartCurrentPart();
        }

        /// <summary>
        /// Ends the session and records it. The order is: stop monitoring, continue, abort, record
        /// "TeachIn"/"Done", collect diagnostics when online, refresh viewers, and broadcast
        /// success. It then navigates to the feedback page or back to the main page.
        /// </summary>
        private async Task Finish()
        {
            // The flag is cleared first so the monitor loop stops and does not treat the statuses
            // produced by the closing commands as an error.
            _teachInInProgress = false;

            var successContinueTeachIn = await _teachInProcessor.ContinueTeachIn();

            // A failed continue only shows a snack bar. The session is not aborted, and the end
            // panel stays so the user can retry.
            if (!successContinueTeachIn.Success)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, AppResources.TEACH_IN_ERROR_GLOBAL);
                return;
            }

            await _teachInProcessor.AbortTeachIn();

            _ecosystemDataCollector.Collect(
                new List<DataToCollect>
                {
                    new()
                    {
                        Name = "TeachIn",
                        Value = "Done",
                        CollectingType = DataCollectingType.Part
                    }
                });

            // Diagnostics are extracted and sent only with internet access; a null extraction
            // result sends nothing.
            if (ConnectivityHandler.IsInternetAvailable())
            {
                LoaderPopupPage loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
                _ = Shell.Current.ShowPopupAsync(loader);

                ExtractedDataToReport extractedDataToReport = await DiagnosticsInfoExtractor.Extract();
                if (extractedDataToReport is not null)
                {
                    List<DiagnosticData> allData = extractedDataToReport.ExtractAllData();

                    CollectData(allData);
                }

                loader.Close();
            }

            MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.DefaultRefresh);

            WeakReferenceMessenger.Default.Send(new TeachInResultMessage(true));

            // A true result means HandleUserFeedback already navigated, so the main-page
            // navigation is skipped.
            bool result = await HandleUserFeedback();

            if (result)
            {
                return;
            }

            GoToMainConnectedPage();
        }

        private async Task CheckTeachInStatus()
        {
            var teachInStatus = await _teachInProcessor.GetTeachInStatus();

            // An abort is sent only if the device reports a status other than not running, error
            // or unknown.
            if (teachInStatus == TeachInStatus.Teachin_not_running || teachInStatus == TeachInStatus.Teachin_error || teachInStatus == TeachInStatus.Teachin_unknown)
            {
                return;
            }

            await _teachInProcessor.AbortTeachIn();
        }

        /// <summary>
        /// Leaves without sending any command to the device; the monitor loop stops because the
        /// flag is cleared.
        /// </summary>
        private void Cancel()
        {
            _teachInInProgress = false;

            GoToMainConnectedPage();
        }

        /// <summary>
        /// Aborts on the device and resets the panels to the launch step. The next Start creates a
        /// new token source.
        /// </summary>
        private async Task RestartTeachIn()
        {
            await _teachInProcessor.AbortTeachIn();
            InitUI();
        }

        private void AbortTeachIn()
        {
            _teachInInProgress = false;

            GoToMainConnectedPage();
        }

        /// <summary>
        /// Opens the manual values page with the last read values. Unlike the bypass flow, it does
        /// not wait for the page or act on its result.
        /// </summary>
        private async Task ManuallySetupCommandAction()
        {
            this.GoToPage("TeachInManuallyUpdateValuesPage", new Dictionary<string, object>
                {
                    { "BoomReference", UnitsConverter.Convert((decimal)_boomLengthInMm, UnitsSystem.International, UnitsSystem.Default, true) },
                    { "YawAngle", _yawAngle }
                }, true);
        }

        /// <summary>
        /// Polls the status every 25 ms until it is neither blockingStatus nor Teachin_running,
        /// with a 180 s limit. Any other status, including an error or null, ends the wait with
        /// Success true. A timeout, cancellation or exception gives Success false with a message
        /// instead of throwing.
        /// </summary>
        public async Task<TeachInStepReport> WaitUntilDifferentStatusWithProgressBar(TeachInStatus blockingStatus)
        {
            TeachInStepReport report = new();
            ProgressBarIsIndeterminate = true;
            try
            {
                await Task.Run(async () =>
                {
                    var exit = false;

                    do
                    {
                        var status = await _teachInProcessor.GetTeachInStatus();
                        if (status == blockingStatus || status == TeachInStatus.Teachin_running)
                        {
                            Thread.Sleep(25);
                            continue;
                        }

                        exit = true;
                    } while (!exit);

                    report.Success = true;
                }, _cancellationTokenSource.Token).WaitAsync(TimeSpan.FromSeconds(180));
            }
            catch (TaskCanceledException)
            {
                report.Success = false;
                report.ErrorMessage = "Task cancelled";
            }
            catch (TimeoutException)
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
                // The indeterminate progress bar is turned off on every path, so it never stays
                // spinning after a failure.
                ProgressBarIsIndeterminate = false;
            }

            return report;
        }

        #endregion

        #region UI control

        /// <summary>
        /// Puts every panel back to the launch state at step 1 and stops monitoring. The
        /// constructor calls it, and so does RestartTeachIn.
        /// </summary>
        public void InitUI()
        {
            _teachInInProgress = false;
            IsLaunchTeachInVisible = true;
            IsBarrierOpenedVisible = false;
            NeedBarrierLearningVisible = false;
            BarrierClosedConfirmationVisible = false;
            BarrierOpenedConfirmationVisible = false;
            IsLearningEnvironmentTeachInVisible = false;
            IsEdgePositioningTeachInVisible = false;
            // At launch the manual bypass option is offered only to admin users;
            // CancelEdgePositioning shows it to everyone.
            IsManualReferenceValuesBypassingEdgeVisible = AppSessionContext.AdminUser;
            CancelAutomaticEdgeLearningButtonVisible = true;
            IsEndTeachInVisible = false;
            IsTeachInErrorVisible = false;

            IsStepsVisible = true;
            SuccessCheckMarkVisible = false;
            CurrentStep = 1;
        }

        /// <summary>
        /// Shared failure path. The abort command is sent only when sendAbortCommand is true. It
        /// then cancels the shared token source, stops monitoring, hides every step panel and shows
        /// the error panel. Finally it records "TeachIn"/"Error", broadcasts a failed result and
        /// logs the error.
        /// </summary>
        private async void HandleTeachInError(bool sendAbortCommand = true)
        {
            if (sendAbortCommand)
            {
                await _teachInProcessor.AbortTeachIn();
            }

            _cancellationTokenSource?.Cancel();
            _teachInInProgress = false;

            IsLaunchTeachInVisible = false;
            IsBarrierOpenedVisible = false;
            NeedBarrierLearningVisible = false;
            BarrierClosedConfirmationVisible = false;
            BarrierOpenedConfirmationVisible = false;
            IsLearningEnvironmentTeachInVisible = false;
            IsEdgePositioningTeachInVisible = false;
            EdgePositioningInProgressVisible = false;
            CancelAutomaticEdgeLearningButtonVisible = false;
            IsStepsVisible = false;
            IsEndTeachInVisible = false;
            IsTeachInErrorVisible = true;

            _ecosystemDataCollector.Collect("TeachIn", "Error", DataCollectingType.Part);

            WeakReferenceMessenger.Default.Send(new TeachInResultMessage(false));

            DigitalLogger.LogError(DigitalError.TeachInError);
        }

        /// <summary>
        /// Decides where to go after a successful teach-in and returns true whenever it navigated.
        /// An initial teach-in always goes to the loop teach-in page, with the feedback form URL
        /// when one is available. Otherwise the share-experience page opens only when a form is
        /// available.
        /// </summary>
        private async Task<bool> HandleUserFeedback()
        {
            var result = await _ecosystemUserFeedbackManager.GetUserFeedback();

            // A form counts as available only when the feedback status is OK, the form URL is not
            // empty and the form is enabled.
            if (InitialTeachIn)
            {
                if (result.Status == QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.OK && !string.IsNullOrEmpty(result.Data.FormUrl) && result.Data.IsEnable)
                {
                    Dictionary<string, object> parameters = new()
                {
                    { "FormUrl", result.Data.FormUrl },
                    { "Initial", InitialTeachIn },
                    { "FromTeachIn", true },
                };

                    await GoToPage("LoopTeachInPage", parameters, true);

                    return true;
                }

                // Without an available form, the initial flow still continues to the loop teach-in
                // page, passing its flags in the query string.
                await GoToPage($"LoopTeachInPage?Initial={InitialTeachIn}&FromTeachIn=true", true);

                return true;
            }

            if (result.Status == QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.OK && !string.IsNullOrEmpty(result.Data.FormUrl) && result.Data.IsEnable)
            {
                Dictionary<string, object> parameters = new()
            {
                { "FormUrl", result.Data.FormUrl },
                { "Initial", InitialTeachIn },
            };

                await GoToPage("ShareExperiencePage", parameters, true);

                return true;
            }

            // False tells Finish to return to the main connected page.
            return false;
        }

        /// <summary>
        /// An initial teach-in goes to the main tabbed page; any other run goes back through
        /// ReturnToMainConnectedPage.
        /// </summary>
        private void GoToMainConnectedPage()
        {
            if (InitialTeachIn)
            {
                _ = GoToPage("MainTabbedPage", true);
                return;
            }

            ReturnToMainConnectedPage(InitialTeachIn ? 2 : 1);
        }

        #endregion

        #region Data Follow Up

        /// <summary>
        /// Maps each diagnostic entry to one batch item, named by its command type with its raw
        /// value. All entries are sent together as a single standard batch.
        /// </summary>
        private void CollectData(List<DiagnosticData> data)
        {
            _ecosystemDataCollector.CollectDataBatch(DataBatchType.Standard, null, [.. data.Select(x => new DataToCollect()
                {
                    Name = $"{x.CommandType}",
                    Value = x.RawValue,
                    CollectingType = DataCollectingType.Batch,
                })]);
        }

        #endregion

    }
}
