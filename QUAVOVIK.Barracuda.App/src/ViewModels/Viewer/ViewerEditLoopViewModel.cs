/*
 * Lets the user view and edit the depth, width, X offset and Y offset of one loop, then writes
 * them to the device. Navigation parameters pick the loop and back path, Init loads the dimension
 * rules and reads the current values, and DoneCommand writes them back and returns. Each display
 * value setter also updates its matching *InViewer value in meters, which the viewer binds to and
 * the write path sends. A snapshot taken on read is broadcast to the viewer and used to restore
 * the values when a reset message arrives.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Logger;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Barracuda.App.ViewModels.Viewer
{
    public class ViewerEditLoopViewModel : BleCommonBaseViewModel, IQueryAttributable
    {
        /// <summary>
        /// Runs the per-dimension update steps used by the write path.
        /// </summary>
        private readonly ILoopTeachInProcessor _loopProcessor;
        private readonly IDumpDataCache _dumpDataCache;
        private readonly ILoopDimensionRulesFetcher _dimensionRulesFetcher;
        /// <summary>
        /// Loop that every read and write targets; while Undefined, HandleLoopValues does nothing
        /// and reports success.
        /// </summary>
        private LoopIdentification _targetedLoop;
        private LoopDetectionType _loopDetectionType;
        /// <summary>
        /// Activation state from the last successful read; the write path turns the loop on only
        /// when this is false.
        /// </summary>
        private bool _isLoopActive;
        /// <summary>
        /// Meter values captured right after a successful read; stays null until one succeeds, and
        /// ResetLoopData ignores resets until then.
        /// </summary>
        private LoopData _updatingLoopInitialData;

        /// <summary>
        /// Route used by every way of leaving the page.
        /// </summary>
        private string _backPath;

        /// <summary>
        /// Set from outside this class; ApplyQueryAttributes (when ApplyButtonDirectlyVisible is
        /// set) and Previous both read it, so it must be assigned before either runs.
        /// </summary>
        public StickyButton ApplyStickyButton;

        private string _titleIcon;
        private string _titleText;
        private string _loopColor;
        private double _loopDepthValue;
        private double _loopWidthValue;
        private double _loopXOffsetValue;
        private double _loopYOffsetValue;

        private double _loopDepthInViewer;
        private double _loopWidthInViewer;
        private double _loopXOffsetInViewer;
        private double _loopYOffsetInViewer;

        private LoopLimitations _loopLimitations;

        public ViewerEditLoopViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, ILoopTeachInProcessor loopProcessor, IDumpDataCache dumpDataCache, ILoopDimensionRulesFetcher dimensionRulesFetcher) : base(commandFetcher, commandWriter)
        {
            _loopProcessor = loopProcessor;
            _dumpDataCache = dumpDataCache;
            _dimensionRulesFetcher = dimensionRulesFetcher;
            CancelCommand = new Command(CancelCommandAction);
            DoneCommand = new AsyncCommand(DoneCommandAction);
            PreviousCommand = new AsyncCommand(Previous);

            // Registered for the whole lifetime of the instance, so a reset sent from the viewer
            // restores the values read when the page opened.
            WeakReferenceMessenger.Default.Register<ResetLoopToInitialDataMessage>(this, (x, message) =>
            {
                ResetLoopData(message);
            });
        }

        /// <summary>
        /// Fills in the loop, detection type, title, color and back path from the "Parameters"
        /// entry; it reads no device data, so Init has to run afterwards.
        /// </summary>
        public void ApplyQueryAttributes(IDictionary<string, object> query)
        {
              // The as cast gives null for an entry of another type, and the method then returns,
              // leaving every field unchanged.
              ViewerEditLoopPageParameters parameters = query["Parameters"] as ViewerEditLoopPageParameters;
              if (parameters == null)
              {
                  return;
              }
              _targetedLoop = parameters.Loop;
              _loopDetectionType = parameters.LoopDetectionType;
              if (parameters.ApplyButtonDirectlyVisible)
              {
                  ApplyStickyButton.Show();
              }

              TitleIcon = parameters.PageTitleIcon;
              TitleText = parameters.PageTitle;
              LoopColor = parameters.LoopColor;
              _backPath = parameters.BackPath;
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

        public string LoopColor
        {
            get => _loopColor;
            set => SetProperty(ref _loopColor, value);
        }

        /// <summary>
        /// Display value in the user's unit system; each set also recomputes LoopDepthInViewer in
        /// meters, and the three setters below follow the same pattern.
        /// </summary>
        public double LoopDepthValue
        {
            get => _loopDepthValue;
            set
            {
                SetProperty(ref _loopDepthValue, value);
                LoopDepthInViewer = Convert.ToDouble(UnitsConverter.ConvertToMeters(Convert.ToDecimal(value)));
            }
        }

        public double LoopWidthValue
        {
            get => _loopWidthValue;
            set
            {
                SetProperty(ref _loopWidthValue, value);
                LoopWidthInViewer = Convert.ToDouble(UnitsConverter.ConvertToMeters(Convert.ToDecimal(value)));
            }
        }

        public double LoopXOffsetValue
        {
            get => _loopXOffsetValue;
            set
            {
                SetProperty(ref _loopXOffsetValue, value);
                LoopXOffsetInViewer = Convert.ToDouble(UnitsConverter.ConvertToMeters(Convert.ToDecimal(value)));
            }
        }

        public double LoopYOffsetValue
        {
            get => _loopYOffsetValue;
            set
            {
                SetProperty(ref _loopYOffsetValue, value);
                LoopYOffsetInViewer = Convert.ToDouble(UnitsConverter.ConvertToMeters(Convert.ToDecimal(value)));
            }
        }

        /// <summary>
        /// Meter value that the viewer draws and that the write path sends after multiplying by
        /// 1000.
        /// </summary>
        public double LoopDepthInViewer
        {
            get => _loopDepthInViewer;
            set => SetProperty(ref _loopDepthInViewer, value);
        }

        public double LoopWidthInViewer
        {
            get => _loopWidthInViewer;
            set => SetProperty(ref _loopWidthInViewer, value);
        }

        public double LoopXOffsetInViewer
        {
            get => _loopXOffsetInViewer;
            set => SetProperty(ref _loopXOffsetInViewer, value);
        }

        public double LoopYOffsetInViewer
        {
            get => _loopYOffsetInViewer;
            set => SetProperty(ref _loopYOffsetInViewer, value);
        }

        public LoopLimitations LoopLimitations
        {
            get => _loopLimitations;
            set => SetProperty(ref _loopLimitations, value);
        }

        public Command CancelCommand { get; set; }
        public AsyncCommand DoneCommand { get; set; }
        public AsyncCommand PreviousCommand { get; set; }

        /// <summary>
        /// Loads the limitations before reading the values, so the rules are already set when the
        /// read values are assigned.
        /// </summary>
        public async Task Init()
        {
            await InitLoopLimitations();
            await HandleLoopValues(Operation.Read);
        }

        private async Task InitLoopLimitations()
        {
            LoopLimitations = await _dimensionRulesFetcher.GetRules(_targetedLoop, _loopDetectionType);
        }

        /// <summary>
        /// Returns false only when a device request fails, after showing an error snackbar; an
        /// Undefined loop or operation returns true without doing anything.
        /// </summary>
        private async Task<bool> HandleLoopValues(Operation operation)
        {
            if (_targetedLoop == LoopIdentification.Undefined || operation == Operation.Undefined)
            {
                return true;
            }

            switch (operation)
            {
                case Operation.Read:
                    // Asks for activation and all four dimensions in one request, so the page is
                    // filled only when every answer arrives.
                    Dictionary<CommandType, IMessageReportWithData> multiLoopData = await CommandFetcher.GetMultiData(new List<CommandType> {
                        CommandTypeHelper.GetLoopActivation(_targetedLoop),
                        CommandTypeHelper.GetLoopDepth(_targetedLoop),
                        CommandTypeHelper.GetLoopWidth(_targetedLoop),
                        CommandTypeHelper.GetLoopXOffset(_targetedLoop),
                        CommandTypeHelper.GetLoopYOffset(_targetedLoop)
                    });
                    // A null result or any status other than Success aborts the whole read; the
                    // snackbar's retry button starts the read again.
                    if (multiLoopData == null || multiLoopData.Any(x => x.Value.Status != MessageReportStatus.Success))
                    {
                        DigitalLogger.LogError(DigitalError.RequestFailed);
                        SnackBarNotifier.Notify(SnackBarType.Error,
                            CommonResources.GENERAL_COMMAND_INCOMPLETE,
                            action: () =>
                            {
                                Retry(Operation.Read);
                            },
                            actionButtonText: CommonResources.GENERAL_RETRY);
                        return false;
                    }

                    // Any activation value other than On counts as inactive.
                    _isLoopActive = MessageReportWithDataCaster.GetLoopActivation(multiLoopData[CommandTypeHelper.GetLoopActivation(_targetedLoop)]).Result.Value == Activation.On;

                    ushort depth = MessageReportWithDataCaster.GetLoopDepth(multiLoopData[CommandTypeHelper.GetLoopDepth(_targetedLoop)]).Result.Value;
                    ushort width = MessageReportWithDataCaster.GetLoopWidth(multiLoopData[CommandTypeHelper.GetLoopWidth(_targetedLoop)]).Result.Value;
                    short xOffset = MessageReportWithDataCaster.GetLoopBoomOffset(multiLoopData[CommandTypeHelper.GetLoopXOffset(_targetedLoop)]).Result.Value;
                    short yOffset = MessageReportWithDataCaster.GetLoopOffsetY(multiLoopData[CommandTypeHelper.GetLoopYOffset(_targetedLoop)]).Result.Value;

                    // The device sends depth and width as unsigned values and the offsets as
                    // signed ones; each is converted from the technical unit for display, and the
                    // setters then fill in the meter values.
                    LoopDepthValue = Convert.ToDouble(UnitsConverter.Convert(depth, ConversionDirection.FromTechnicalUnit, metricValueInMeters: true));
                    LoopWidthValue = Convert.ToDouble(UnitsConverter.Convert(width, ConversionDirection.FromTechnicalUnit, metricValueInMeters: true));
                    LoopXOffsetValue = Convert.ToDouble(UnitsConverter.Convert(xOffset, ConversionDirection.FromTechnicalUnit, metricValueInMeters: true));
                    LoopYOffsetValue = Convert.ToDouble(UnitsConverter.Convert(yOffset, ConversionDirection.FromTechnicalUnit, metricValueInMeters: true));

                    // Built from the *InViewer values, so it has to come after the four setters
                    // above have run.
                    _updatingLoopInitialData = new LoopData
                    {
                        Identification = _targetedLoop,
                        XOffset = (float)LoopXOffsetInViewer,
                        YOffset = (float)LoopYOffsetInViewer,
                        Width = (float)LoopWidthInViewer,
                        Depth = (float)LoopDepthInViewer
                    };

                    WeakReferenceMessenger.Default.Send(new SingleLoopViewerInitialLoopMessage(_updatingLoopInitialData));
                    break;
                case Operation.Write:
                    // The meter value times 1000 is sent, e.g. 1.25 → 1250; Convert.ToUInt16
                    // rounds to the nearest integer and throws OverflowException for negative
                    // values or values above 65535, and Convert.ToInt16 does the same outside
                    // −32768..32767.
                    TeachInStepReport depthReport = await _loopProcessor.UpdateDepth(_targetedLoop, System.Convert.ToUInt16(LoopDepthInViewer * 1000));
                    TeachInStepReport widthReport = await _loopProcessor.UpdateWidth(_targetedLoop, System.Convert.ToUInt16(LoopWidthInViewer * 1000));
                    TeachInStepReport xOffsetReport = await _loopProcessor.UpdateBoomOffset(_targetedLoop, System.Convert.ToInt16(LoopXOffsetInViewer * 1000));
                    TeachInStepReport yOffsetReport = await _loopProcessor.UpdateYOffset(_targetedLoop, System.Convert.ToInt16(LoopYOffsetInViewer * 1000));
                    // All four updates have already been sent by this point, so a failure here can
                    // leave some dimensions changed on the device.
                    if (!depthReport.Success || !widthReport.Success || !xOffsetReport.Success || !yOffsetReport.Success)
                    {
                        DigitalLogger.LogError(DigitalError.RequestFailed);
                        SnackBarNotifier.Notify(SnackBarType.Error,
                        CommonResources.GENERAL_CANNOT_UPDATE,
                        durationInSeconds: 3);
                        return false;
                    }
                    // Loop activation status
                    if (!_isLoopActive)
                    {
                        if ((await CommandWriter.Write(_targetedLoop, LoopCommandType.Activation, Activation.On)).Status != MessageReportStatus.Success)
                        {
                            DigitalLogger.LogError(DigitalError.RequestFailed);
                            SnackBarNotifier.Notify(SnackBarType.Error,
                                CommonResources.GENERAL_CANNOT_UPDATE,
                                durationInSeconds: 3);
                            return false;
                        }
                        // Update combo button state
                        WeakReferenceMessenger.Default.Send(new RefreshLoopSettingsMessage(_targetedLoop));
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Lets the snackbar's synchronous retry action start a new attempt; the result of that
        /// attempt is discarded.
        /// </summary>
        private async void Retry(Operation operation)
        {
            await HandleLoopValues(operation);
        }

        /// <summary>
        /// On a failed write the page stays open so the user can try again; only on success are the
        /// viewers told to refresh the loop dimensions before navigating back.
        /// </summary>
        private async Task DoneCommandAction()
        {
            if (!await HandleLoopValues(Operation.Write)) return;

            MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.LoopDimensions, _targetedLoop);
            await GoToPage(_backPath);
            return;
        }

        /// <summary>
        /// Leaves without writing anything, so the device keeps its current values.
        /// </summary>
        private void CancelCommandAction()
        {
            _ = GoToPage(_backPath);
        }

        /// <summary>
        /// Acts only on a true message and only after a successful read; the snapshot's meter
        /// values are converted back to display values through the setters, which also reset the
        /// *InViewer values.
        /// </summary>
        private void ResetLoopData(ResetLoopToInitialDataMessage message)
        {
            if (!message.Value || _updatingLoopInitialData == null) return;

            LoopDepthValue = Convert.ToDouble(UnitsConverter.Convert((decimal)_updatingLoopInitialData.Depth * 1000, UnitsSystem.Meter, UnitsSystem.Centimeter, getMetricValueInMeters: true));
            LoopWidthValue = Convert.ToDouble(UnitsConverter.Convert((decimal)_updatingLoopInitialData.Width * 1000, UnitsSystem.Meter, UnitsSystem.Centimeter, getMetricValueInMeters: true));
            LoopXOffsetValue = Convert.ToDouble(UnitsConverter.Convert((decimal)_updatingLoopInitialData.XOffset * 1000, UnitsSystem.Meter, UnitsSystem.Centimeter, getMetricValueInMeters: true));
            LoopYOffsetValue = Convert.ToDouble(UnitsConverter.Convert((decimal)_updatingLoopInitialData.YOffset * 1000, UnitsSystem.Meter, UnitsSystem.Centimeter, getMetricValueInMeters: true));
        }

        /// <summary>
        /// When the apply button is showing, changes may be pending, so a confirmation popup comes
        /// first; a true result keeps the user on the page, otherwise the page navigates back
        /// without writing.
        /// </summary>
        private async Task Previous()
        {
            if (ApplyStickyButton.IsVisible)
            {
                if (await PopupGenerator.Show(new MessagePopup(AppResources.LOOP_EDIT_CHANGE_TAB_MESSAGE, EnumAlertLevel.Request.ToString(), false, CommonResources.GENERAL_GO_BACK, CommonResources.GENERAL_DISCARD, AppResources.LOOP_EDIT_CHANGE_TAB_MESSAGE_TITLE, "")))
                {
                    return;
                }
            }

            _ = GoToPage(_backPath);
        }
    }
}
