/*
 * Loads six learned door-width settings and shows each as a slider with a minimum and a maximum in
 * the user's unit system, then writes back only the settings the user changed. InitData reads a
 * DIP switch state, the door data and three device reports, fills the slider properties and stores
 * each starting value in _initialValues. ConfirmCommandAction later compares the sliders with that
 * dictionary and sends only the differences through CompareAndUpdate. Every slider value change,
 * including those InitData makes, reaches the viewer manager through the generated change
 * handlers, so the 3D preview follows the sliders. A failed load shows the error state, and
 * RetryCommand runs InitData again.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.DipSwitch;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using QUAVOVIK.Teldabex.Logic.Units;
using QUAVOVIK.Teldabex.Logic.User;
using QUAVOVIK.Teldabex.Logic.Viewer;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QUAVOVIK.Teldabex.App.ViewModels.TeachIn
{
    [ObservableObject]
    public partial class TeachInConfirmViewModel : CommonBaseViewModel
    {
        private readonly ICommandFetcher _commandFetcher;
        private readonly IEcosystemUserFeedbackManager _userFeedbackManager;
        private readonly IDoorDataProcessor _doorDataProcessor;
        private readonly IViewerManager _viewerManager;
        /// <summary>
        /// Set to true when InitData stops early because the switch state, the door data or a
        /// required report is missing. It is reset to false on each new load attempt.
        /// </summary>
        [ObservableProperty]
        private bool _isErrorVisible;
        /// <summary>
        /// Short unit label shown next to the sliders. It stays empty when the user's unit system
        /// is neither metric nor imperial.
        /// </summary>
        [ObservableProperty]
        private string _sliderDataType;
        public AsyncCommand ConfirmCommand { get; set; }
        public AsyncCommand RetryCommand { get; set; }
        [ObservableProperty]
        private bool _isSideScreenConfigVisible;

        /// <summary>
        /// Slider values at load time, keyed by setting and cut down to whole user units. Confirm
        /// compares the current sliders against these values to decide which settings need writing.
        /// </summary>
        private readonly Dictionary<DoorDataType, short> _initialValues = new();

        /// <summary>
        /// Each setting has three properties: a minimum bound, a maximum bound and a current value,
        /// all in user units. The generated property setters call the matching On...Changed handler
        /// only when the value actually differs.
        /// </summary>
        [ObservableProperty]
        private double _leftWidthMinSliderValue;
        [ObservableProperty]
        private double _leftWidthMaxSliderValue;
        [ObservableProperty]
        private double _leftWidthSliderValue;

        [ObservableProperty]
        private double _leftStartWidthMinSliderValue;
        [ObservableProperty]
        private double _leftStartWidthMaxSliderValue;
        [ObservableProperty]
        private double _leftStartWidthSliderValue;

        [ObservableProperty]
        private double _leftEndWidthMinSliderValue;
        [ObservableProperty]
        private double _leftEndWidthMaxSliderValue;
        [ObservableProperty]
        private double _leftEndWidthSliderValue;

        [ObservableProperty]
        private double _rightWidthMinSliderValue;
        [ObservableProperty]
        private double _rightWidthMaxSliderValue;
        [ObservableProperty]
        private double _rightWidthSliderValue;

        [ObservableProperty]
        private double _rightStartWidthMinSliderValue;
        [ObservableProperty]
        private double _rightStartWidthMaxSliderValue;
        [ObservableProperty]
        private double _rightStartWidthSliderValue;

        [ObservableProperty]
        private double _rightEndWidthMinSliderValue;
        [ObservableProperty]
        private double _rightEndWidthMaxSliderValue;
        [ObservableProperty]
        private double _rightEndWidthSliderValue;

        public TeachInConfirmViewModel(ICommandFetcher commandFetcher, IDoorDataProcessor doorDataProcessor,
            IEcosystemUserFeedbackManager userFeedbackManager, IViewerManager viewerManager)
        {
            _commandFetcher = commandFetcher;
            _doorDataProcessor = doorDataProcessor;
            _viewerManager = viewerManager;
            _userFeedbackManager = userFeedbackManager;

            ConfirmCommand = new AsyncCommand(ConfirmCommandAction);
            RetryCommand = new AsyncCommand(RetryCommandAction);

        }
        /// <summary>
        /// Runs the full load sequence behind a wait popup. Every early exit and the finally block
        /// close that popup. Exceptions are not passed on to the caller; they end in an error
        /// snackbar instead.
        /// </summary>
        public async Task InitData()
        {
            LoaderPopupPage loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            // The popup task is discarded rather than awaited, so the load continues while the
            // popup stays open.
            _ = Shell.Current.ShowPopupAsync(loader);

            try
            {
                await Task.Delay(100);
                // Setting the sliders to zero fires their change handlers and resets the preview
                // shapes. The min and max bounds keep their old values until they are loaded
                // again.
                ClearSliderValues();
                _initialValues.Clear();

                await _viewerManager.ClearScene();
                await _viewerManager.InitializeStaticSceneAsync();

                IsErrorVisible = false;
                // A null result means the switch state could not be read. This counts as a load
                // failure, the same as empty door data.
                bool? dip3Enabled = await DipSwitchFetcher.IsEnabled(DipSwitchStatus.DCU_RX_PROTOCOL_B_ENABLE);
                if (dip3Enabled is null)
                {
                    loader.Close();
                    IsErrorVisible = true;
                    return;
                }

                List<DoorData> doorData = await _doorDataProcessor.GetDoorData();
                if (doorData is null || doorData.Count == 0)
                {
                    loader.Close();
                    IsErrorVisible = true;
                    return;
                }

                // Three requests are sent in one batch and come back as a dictionary of reports
                // keyed by command type.
                var reports = await _commandFetcher.GetMultiData(
                    new List<CommandType> {
                        CommandType.ACTIVATED_AREA_REQUEST,
                        CommandType.MAX_REQUEST_LEFT_DOOR,
                        CommandType.MAX_REQUEST_RIGHT_DOOR
                    });

                // Only the area report must succeed at this point. A failed report for either
                // maximum request does not stop the load here.
                if (reports is null || reports.Any(x => x.Value.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.SUCCESS &&
                        x.Key != CommandType.MAX_REQUEST_LEFT_DOOR &&
                        x.Key != CommandType.MAX_REQUEST_RIGHT_DOOR
                    ))
                {
                    loader.Close();
                    IsErrorVisible = true;
                    return;
                }

                // The activated area decides, together with the switch state, whether the
                // side-screen configuration is shown.
                AreaActivation workArea = reports[CommandType.ACTIVATED_AREA_REQUEST].DataAs<AreaActivation>().Result.Value;

                Int16 maxLeftValue, maxRightValue;
                // On firmware version 96 or later, each side's upper limit comes from the device
                // report. On earlier firmware it comes from the MaxValue of that side's
                // LEFT_MAX_WIDTH or RIGHT_MAX_WIDTH entry.
                if (AppSessionContext.CurrentFirmwareVersion >= 96)
                {
                    // The raw reading is made positive and then divided by ten with integer
                    // division. For example, -2505 becomes 2505 and then 250.
                    maxLeftValue = (Int16)(Math.Abs(reports[CommandType.MAX_REQUEST_LEFT_DOOR].DataAs<Int16>().Result.Value) / 10);
                    maxRightValue = (Int16)(Math.Abs(reports[CommandType.MAX_REQUEST_RIGHT_DOOR].DataAs<Int16>().Result.Value) / 10);
                }
                else
                {
                    maxLeftValue = doorData.Single(x => x.Type == DoorDataType.LEFT_MAX_WIDTH).MaxValue;
                    maxRightValue = doorData.Single(x => x.Type == DoorDataType.RIGHT_MAX_WIDTH).MaxValue;
                }

                // The panel is shown when the switch is on, or when exactly the Left or the Right
                // area is active. Any other area with the switch off hides it.
                IsSideScreenConfigVisible = dip3Enabled.Value || workArea == AreaActivation.Left || workArea == AreaActivation.Right;

                SliderDataType = UnitsConverter.GetUserUnitsSystem() switch
                {
                    UnitsSystem.METRIC => CommonResources.GENERAL_CENTIMETERS_SHORT,
                    UnitsSystem.IMPERIAL => CommonResources.GENERAL_UNITS_INCH_SHORT,
                    _ => string.Empty
                };

                // Single throws if a setting is missing or appears twice, and the catch block then
                // reports the failure. The same pattern repeats for all six settings.
                DoorData doorDataValue = doorData.Single(x => x.Type == DoorDataType.LEFT_MAX_WIDTH);
                LeftWidthMinSliderValue = GetConvertedSliderRelatedValue(doorDataValue.MinValue);
                // The slider maximum is the smaller of the setting's own maximum and the side
                // limit. For example, a MaxValue of 300 with a side limit of 250 gives a slider
                // capped at 250, before conversion to user units.
                LeftWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(doorDataValue.MaxValue, maxLeftValue));
                LeftWidthSliderValue = GetConvertedSliderRelatedValue(doorDataValue.Value);
                // The cast to short truncates toward zero, so a slider at 120.7 is stored as 120.
                _initialValues.Add(DoorDataType.LEFT_MAX_WIDTH, (short)LeftWidthSliderValue);

                doorDataValue = doorData.Single(x => x.Type == DoorDataType.LEFT_XFW_BEGIN_OFFSET);
                LeftStartWidthMinSliderValue = GetConvertedSliderRelatedValue(doorDataValue.MinValue);
                LeftStartWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(doorDataValue.MaxValue, maxLeftValue));
                LeftStartWidthSliderValue = GetConvertedSliderRelatedValue(doorDataValue.Value);
                _initialValues.Add(DoorDataType.LEFT_XFW_BEGIN_OFFSET, (short)LeftStartWidthSliderValue);

                doorDataValue = doorData.Single(x => x.Type == DoorDataType.LEFT_XFW_END_OFFSET);
                LeftEndWidthMinSliderValue = GetConvertedSliderRelatedValue(doorDataValue.MinValue);
                LeftEndWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(doorDataValue.MaxValue, maxLeftValue));
                LeftEndWidthSliderValue = GetConvertedSliderRelatedValue(doorDataValue.Value);
                _initialValues.Add(DoorDataType.LEFT_XFW_END_OFFSET, (short)LeftEndWidthSliderValue);

                doorDataValue = doorData.Single(x => x.Type == DoorDataType.RIGHT_MAX_WIDTH);
                RightWidthMinSliderValue = GetConvertedSliderRelatedValue(doorDataValue.MinValue);
                RightWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(doorDataValue.MaxValue, maxRightValue));
                RightWidthSliderValue = GetConvertedSliderRelatedValue(doorDataValue.Value);
                _initialValues.Add(DoorDataType.RIGHT_MAX_WIDTH, (short)RightWidthSliderValue);

                doorDataValue = doorData.Single(x => x.Type == DoorDataType.RIGHT_XFW_BEGIN_OFFSET);
                RightStartWidthMinSliderValue = GetConvertedSliderRelatedValue(doorDataValue.MinValue);
                RightStartWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(doorDataValue.MaxValue, maxRightValue));
                RightStartWidthSliderValue = GetConvertedSliderRelatedValue(doorDataValue.Value);
                _initialValues.Add(DoorDataType.RIGHT_XFW_BEGIN_OFFSET, (short)RightStartWidthSliderValue);

                doorDataValue = doorData.Single(x => x.Type == DoorDataType.RIGHT_XFW_END_OFFSET);
                RightEndWidthMinSliderValue = GetConvertedSliderRelatedValue(doorDataValue.MinValue);
                RightEndWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(doorDataValue.MaxValue, maxRightValue));
                RightEndWidthSliderValue = GetConvertedSliderRelatedValue(doorDataValue.Value);
                _initialValues.Add(DoorDataType.RIGHT_XFW_END_OFFSET, (short)RightEndWidthSliderValue);
            }
            catch (Exception)
            {
                // Any exception in the load, including one thrown by Single, shows a generic
                // failure snackbar. IsErrorVisible is set so the error state is shown.
                IsErrorVisible = true;
                SnackBarNotifier.Notify(SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED);
            }
            finally
            {
                loader.Close();
            }
        }

        /// <summary>
        /// Converts a stored metric value in centimeters into the user's unit system, for slider
        /// bounds and positions.
        /// </summary>
        private double GetConvertedSliderRelatedValue(Int16 sliderRelatedValue)
        {
            return (double)UnitsConverter.Convert(sliderRelatedValue, UnitsSystem.METRIC, UnitsSystem.USER,
                MetricUnits.CM, MetricUnits.CM);
        }
        /// <summary>
        /// Converts a slider position back from user units to metric, with meters as the target
        /// unit, which the viewer's shape widths use.
        /// </summary>
        private double GetConvertedSliderValueForViewer(double sliderValue)
        {
            return (double)UnitsConverter.Convert((decimal)sliderValue, UnitsSystem.USER, UnitsSystem.METRIC,
                    MetricUnits.CM, MetricUnits.METER);
        }

        private async Task RetryCommandAction()
        {
            await InitData();
        }

        /// <summary>
        /// Writes each changed setting one at a time and stops at the first failed write. Settings
        /// written before that failure stay written, and no result message is sent.
        /// </summary>
        private async Task ConfirmCommandAction()
        {
            foreach (var item in _initialValues)
            {
                bool result;
                switch (item.Key)
                {
                    case DoorDataType.LEFT_MAX_WIDTH:
                        result = await CompareAndUpdate(DoorDataType.LEFT_MAX_WIDTH, item.Value, (Int16)LeftWidthSliderValue);
                        break;
                    case DoorDataType.LEFT_XFW_BEGIN_OFFSET:
                        result = await CompareAndUpdate(DoorDataType.LEFT_XFW_BEGIN_OFFSET, item.Value, (Int16)LeftStartWidthSliderValue);
                        break;
                    case DoorDataType.LEFT_XFW_END_OFFSET:
                        result = await CompareAndUpdate(DoorDataType.LEFT_XFW_END_OFFSET, item.Value, (Int16)LeftEndWidthSliderValue);
                        break;
                    case DoorDataType.RIGHT_MAX_WIDTH:
                        result = await CompareAndUpdate(DoorDataType.RIGHT_MAX_WIDTH, item.Value, (Int16)RightWidthSliderValue);
                        break;
                    case DoorDataType.RIGHT_XFW_BEGIN_OFFSET:
                        result = await CompareAndUpdate(DoorDataType.RIGHT_XFW_BEGIN_OFFSET, item.Value, (Int16)RightStartWidthSliderValue);
                        break;
                    case DoorDataType.RIGHT_XFW_END_OFFSET:
                        result = await CompareAndUpdate(DoorDataType.RIGHT_XFW_END_OFFSET, item.Value, (Int16)RightEndWidthSliderValue);
                        break;
                    default:
                        // Keys outside the six known settings are skipped and never counted as a
                        // failure.
                        continue;
                }

                if (!result)
                {
                    SnackBarNotifier.Notify(SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED);
                    return;
                }
            }

            // The result message and the success snackbar are sent only after every write has
            // succeeded or been skipped as unchanged.
            WeakReferenceMessenger.Default.Send<TeachInResultMessage>(new TeachInResultMessage(true));
            SnackBarNotifier.Notify(SnackBarType.SUCCESS, CommonResources.GENERAL_OPERATION_SUCCEEDED);

            await Task.Delay(1500);
            // The teach-in counter only advances when internet is available. Runs without a
            // connection are therefore not counted toward the feedback schedule.
            if (ConnectivityHandler.IsInternetAvailable())
            {
                int teachInCount = Preferences.Default.Get("teach_in_count", 0);
                teachInCount += 1;
                Preferences.Default.Set("teach_in_count", teachInCount);
                // The feedback page opens on the 1st, 11th, 21st and later counted runs, because 1
                // % 10, 11 % 10 and 21 % 10 all equal 1. All other runs return to the main tabs.
                if (teachInCount % 10 == 1)
                {
                    await GoToPage("ExperienceFeedbackPage", true);
                    return;
                }
            }

            await GoDynamicallyBackTo("MainTabbedPage");
        }

        /// <summary>
        /// Returns true without writing when the whole-unit value has not changed. Because both
        /// sides of the comparison are truncated, moving a slider from 120.2 to 120.9 sends
        /// nothing.
        /// </summary>
        private async Task<bool> CompareAndUpdate(DoorDataType doorDataType, Int16 initialValue, Int16 currentValue)
        {
            if (currentValue == initialValue)
                return true;

            // The device takes centimeters, so the user-unit value is converted back to metric
            // before it is sent.
            Int16 valueInCm = (Int16)UnitsConverter.Convert(currentValue, UnitsSystem.USER, UnitsSystem.METRIC,
                MetricUnits.CM, MetricUnits.CM);

            // Only the first item of the processor's result tuple is used as the success flag.
            return (await _doorDataProcessor.UpdateDoorData(doorDataType, valueInCm)).Item1;
        }

        /// <summary>
        /// Only the current positions are reset. The bounds and _initialValues are left as they
        /// are.
        /// </summary>
        private void ClearSliderValues()
        {
            LeftWidthSliderValue = 0;
            LeftStartWidthSliderValue = 0;
            LeftEndWidthSliderValue = 0;
            RightWidthSliderValue = 0;
            RightStartWidthSliderValue = 0;
            RightEndWidthSliderValue = 0;
        }

        #region Raising Events to 3D viewer
        /// <summary>
        /// Every change handler converts the new slider position to the viewer's metric width and
        /// updates the shape for the matching setting.
        /// </summary>
        partial void OnLeftWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.LEFT_MAX_WIDTH, GetConvertedSliderValueForViewer(newValue));
        }

        partial void OnLeftStartWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.LEFT_XFW_BEGIN_OFFSET, GetConvertedSliderValueForViewer(newValue));
        }

        partial void OnLeftEndWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.LEFT_XFW_END_OFFSET, GetConvertedSliderValueForViewer(newValue));
        }

        partial void OnRightWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.RIGHT_MAX_WIDTH, GetConvertedSliderValueForViewer(newValue));
        }

        partial void OnRightStartWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.RIGHT_XFW_BEGIN_OFFSET, GetConvertedSliderValueForViewer(newValue));
        }

        /// <summary>
        /// Uses the single-argument form of the generated change hook. It receives only the new
        /// value, but it forwards it to the viewer the same way as the other handlers.
        /// </summary>
        partial void OnRightEndWidthSliderValueChanged(double value)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.RIGHT_XFW_END_OFFSET, GetConvertedSliderValueForViewer(value));
        }
        #endregion
    }
}
