/*
 * Backs a page where the user enters a boom length and yaw angle by hand, shows them converted for
 * display, and writes them to the device as two commands. Shell navigation fills the starting
 * values, and the setters keep the viewer copies in step. Apply opens a loader popup and sends the
 * boom length and then the yaw angle. Any failed write closes the loader, shows a warning and
 * keeps the page open. After success it records a data-collection entry and triggers a viewer
 * update, and the page closes only when a messenger handler registered in Init responds;
 * ClearEvents removes those handlers.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Tools.Utilities;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;
using System;
using System.Threading.Tasks;

namespace QUAVOVIK.Barracuda.App.ViewModels.TeachIn
{
    /// <summary>
    /// Shell navigation sets the three properties from query parameters of the same names, so the
    /// setters below run with the incoming values.
    /// </summary>
    [QueryProperty(nameof(BoomReference), nameof(BoomReference))]
    [QueryProperty(nameof(YawAngle), nameof(YawAngle))]
    [QueryProperty(nameof(BypassingAutomaticEdgeLearning), nameof(BypassingAutomaticEdgeLearning))]
    public class TeachInManuallyUpdateValuesViewModel : BleCommonBaseViewModel
    {
        private readonly IEcosystemDataCollector _ecosystemDataCollector;

        private bool _bypassingAutomaticEdgeLearning;
        private float _boomReference;
        private short _yawAngle;

        private float _boomReferenceInViewer;
        private short _yawAngleInViewer;
        private string _dataType;
        private string _dataStringFormat;
        private double _minBoomLength;
        private double _maxBoomLength;
        private double _boomLengthStep;

        /// <summary>
        /// Kept in a field so the messenger handlers can close the popup that Apply opened; it is
        /// null until the first Apply, which the handlers allow for with the null-conditional call.
        /// </summary>
        private LoaderPopupPage _loaderPopup;

        public TeachInManuallyUpdateValuesViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, IEcosystemDataCollector ecosystemDataCollector) : base(commandFetcher, commandWriter)
        {
            _ecosystemDataCollector = ecosystemDataCollector;

            CancelCommand = new Command(CancelCommandAction);
            ApplyCommand = new AsyncCommand(ApplyCommandAction);

            Init();
        }

        /// <summary>
        /// True only after both writes succeed, and reset to false when a failed teach-in result
        /// arrives.
        /// </summary>
        public bool ReferenceValuesUpdated { get; set; }

        public bool BypassingAutomaticEdgeLearning
        {
            get { return _bypassingAutomaticEdgeLearning; }
            set { SetProperty(ref _bypassingAutomaticEdgeLearning, value); }
        }

        public float BoomReference
        {
            get { return _boomReference; }
            set
            {
                SetProperty(ref _boomReference, value);
                // Uses the same ConvertToMeters step that ApplyCommandAction applies before
                // scaling, so display and sent value start from one number.
                this.BoomReferenceInViewer = (float)UnitsConverter.ConvertToMeters(Convert.ToDecimal(value));
            }
        }

        public short YawAngle
        {
            get { return _yawAngle; }
            set 
            {
                SetProperty(ref _yawAngle, value);
                // The viewer angle carries a +90 offset, for example YawAngle -30 shows as 60, and
                // ApplyCommandAction sends the same offset value.
                this.YawAngleInViewer =  (short)(value + 90);
            }
        }

        public float BoomReferenceInViewer
        {
            get { return _boomReferenceInViewer; }
            set { SetProperty(ref _boomReferenceInViewer, value); }
        }

        public short YawAngleInViewer
        {
            get { return _yawAngleInViewer; }
            set { SetProperty(ref _yawAngleInViewer, value); }
        }

        public string DataType
        {
            get { return _dataType; }
            set { SetProperty(ref _dataType, value); }
        }
        public string DataStringFormat
        {
            get { return _dataStringFormat; }
            set { SetProperty(ref _dataStringFormat, value); }
        }

        public double MinBoomLength
        {
            get { return _minBoomLength; }
            set { SetProperty(ref _minBoomLength, value); }
        }

        public double MaxBoomLength
        {
            get { return _maxBoomLength; }
            set { SetProperty(ref _maxBoomLength, value); }
        }

        public double BoomLengthStep
        {
            get { return _boomLengthStep; }
            set { SetProperty(ref _boomLengthStep, value); }
        }

        public Command CancelCommand { get; set; }

        public AsyncCommand ApplyCommand { get; set; }

        /// <summary>
        /// Until this runs, both Init registrations stay active, so a later message could still
        /// close a loader and navigate back from this instance.
        /// </summary>
        public void ClearEvents()
        {
            WeakReferenceMessenger.Default.Unregister<TeachInResultMessage>(this);
            WeakReferenceMessenger.Default.Unregister<UpdateViewerMessage>(this);
        }

        private void Init()
        {
            UnitsSystem unitsSystem = UnitsConverter.GetUserUnitsSystem();
            this.DataType = unitsSystem == UnitsSystem.metric ? CommonResources.GENERAL_UNITS_METER_SHORT : CommonResources.GENERAL_UNITS_INCH_SHORT;
            // Metric values show two decimals; other units show whole numbers with group
            // separators.
            this.DataStringFormat = unitsSystem == UnitsSystem.metric ? "0.00" : "N0";
            this.BoomLengthStep = (double)UnitsConverter.GetUnitsStep(true);
            // The fixed metric limits are converted to the user's unit system, with the same true
            // flag passed to GetUnitsStep.
            this.MinBoomLength = (double)UnitsConverter.Convert(1500, UnitsSystem.metric, UnitsSystem.Default, true);
            this.MaxBoomLength = (double)UnitsConverter.Convert(7000, UnitsSystem.metric, UnitsSystem.Default, true); ;

            WeakReferenceMessenger.Default.Register<TeachInResultMessage>(this, (m, e) =>
            {
                // A true result is ignored here; only a false one resets the flag, closes the
                // loader and goes back.
                if (e.Value) return;
                // Closing a popup and navigating are UI work, so the handler marshals them to the
                // main thread.
                MainThread.BeginInvokeOnMainThread(() => 
                { 
                    this.ReferenceValuesUpdated = false;
                    _loaderPopup?.Close();
                    GoToPreviousPage();
                });
            });

            WeakReferenceMessenger.Default.Register<UpdateViewerMessage>(this, (m, e) =>
            {
                // Any other reason is ignored, so only a references update closes this page.
                if (e.Value.Reason != UpdateViewerReason.references_updated) return;
                MainThread.BeginInvokeOnMainThread(() => 
                {
                    _loaderPopup?.Close();
                    GoToPreviousPage();
                });
            });
        }

        private void CancelCommandAction()
        {
            GoToPreviousPage();
        }

        private async Task ApplyCommandAction()
        {
            _loaderPopup = new LoaderPopupPage(CommonResources.GENERAL_APPLYING_CONFIGURATION);
            // The popup task is not awaited, so the writes start while it is shown; it is closed
            // later by a failure branch or a messenger handler.
            Shell.Current.ShowPopupAsync(_loaderPopup);

            // For example, a value of 2.35 meters becomes 2350; the explicit ushort cast drops any
            // fraction and throws OverflowException outside 0 to 65535.
            decimal boomLength = UnitsConverter.ConvertToMeters(Convert.ToDecimal(this.BoomReference)) * 1000;
            if ((await CommandWriter.Write(Domain.Command.CommandType.SetBoomLength, (ushort)boomLength)).Status != MessageReportStatus.Success)
            {
                _loaderPopup.Close();
                SnackBarNotifier.Notify(SnackBarType.warning, CommonResources.GENERAL_OPERATION_FAILED, 2);
                return;
            }

            // Reached only after the boom length write succeeded; the angle gets the same +90
            // offset shown in YawAngleInViewer.
            if ((await CommandWriter.Write(Domain.Command.CommandType.SetPrecisionBoomYawAngle, (short)(this.YawAngle + 90))).Status != MessageReportStatus.Success)
            {
                _loaderPopup.Close();
                SnackBarNotifier.Notify(SnackBarType.warning, CommonResources.GENERAL_OPERATION_FAILED, 2);
                return;
            }

            // The loader stays open on this path; it closes when the resulting viewer or teach-in
            // message is handled.
            this.ReferenceValuesUpdated = true;
            _ecosystemDataCollector.Collect("ManualReferenceValues", $"Bypassing automatic edge learning [{this.BypassingAutomaticEdgeLearning}]", DataCollectingType.SettingValue);
            Views.Components.Viewer.MessengerMessage.MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.references_updated);
        }
    }
}
