/*
 * Drives the screen that shows the sensor's detection field as sliders next to a 3D preview.
 * InitUI reads service-mode support, a DIP switch, the door data and per-side limits from the
 * sensor. It converts widths into the user's unit, fills each slider's minimum, maximum and value,
 * and records every starting value in _initialValues before restarting target acquisition. Each
 * slider change goes straight to the viewer manager as a preview. Apply stops acquisition,
 * validates only the values that differ from _initialValues, writes them in a fixed order, and
 * reloads through InitUI so the recorded values match the sensor again.
 */
using System.Collections.ObjectModel;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic;
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using QUAVOVIK.Teldabex.Logic.Viewer;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.ServiceMode;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.DipSwitch;
using QUAVOVIK.Teldabex.Logic.Settings;
using QUAVOVIK.Teldabex.Logic.Units;
using QUAVOVIK.Teldabex.Logic.User;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.ViewModels
{
    [ObservableObject]
    public partial class ViewerViewModel
    {
        /// <summary>
        /// Issues the read commands for service-mode support, area activation and the side data
        /// used as width limits.
        /// </summary>
        private readonly ICommandFetcher _commandFetcher;
        /// <summary>
        /// Supplies the door data list (minimum, maximum and current value per DoorDataType) and
        /// takes the writes made in TryUpdate. It also maps a DoorDataType to the command used as
        /// the key for safety validation.
        /// </summary>
        private readonly IDoorDataProcessor _doorDataProcessor;
        /// <summary>
        /// Owns the 3D scene: it is cleared and rebuilt on every full load, receives slider changes
        /// as shape widths, and has its target acquisition stopped before reads and writes.
        /// </summary>
        private readonly IViewerManager _viewerManager;
        /// <summary>
        /// Apply hides it only after every changed value has been written and the screen reloaded.
        /// </summary>
        public StickyButton ApplyStickyButton;
        /// <summary>
        /// Replaced by a fresh source each time acquisition starts, so the token handed to
        /// StartTargetAcquisitionAsync belongs to the latest run.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Set when DIP 3 is on or the sensor reports Left or Right area activation.
        /// </summary>
        [ObservableProperty]
        private bool _isSideScreenConfigVisible;

        /// <summary>
        /// Each field has a Min/Max/Value triple bound to one slider. The opening field size keeps
        /// the sensor's own values with no unit conversion, unlike the width sliders below.
        /// </summary>
        [ObservableProperty]
        private double _openingFieldSizeMinSliderValue;

        [ObservableProperty]
        private double _openingFieldSizeMaxSliderValue;

        [ObservableProperty]
        private double _openingFieldSizeSliderValue;

        /// <summary>
        /// Width triples hold values in the user's unit system. Their maxima are the smaller of the
        /// door data maximum and the per-side limit found in InitUI.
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

        /// <summary>
        /// Unit label for the width sliders, also appended to width values passed to safety
        /// validation; it is empty for any unit system other than metric or imperial.
        /// </summary>
        [ObservableProperty]
        private string _sliderDataType;

        /// <summary>
        /// True while InitUI runs; it is cleared on every early return as well as after a full
        /// load.
        /// </summary>
        [ObservableProperty]
        private bool _initializing;

        /// <summary>
        /// Set both by InitUI's own query and by ServiceModeActivationMessage broadcasts, whichever
        /// comes last.
        /// </summary>
        [ObservableProperty]
        private bool _serviceModeVisible;

        /// <summary>
        /// Rebuilt on every load with the two shapes. SelectedRadarFieldShape must be one of these
        /// instances because InitUI finds it by value with Single.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ListPickerItemModel> _availableRadarFieldShapes;

        [ObservableProperty]
        private ListPickerItemModel _selectedRadarFieldShape;

        /// <summary>
        /// Bound to the apply button and runs Apply.
        /// </summary>
        public AsyncCommand ApplyCommand { get; set; }

        /// <summary>
        /// Starting value of each door data type as InitUI read it: slider units for widths, raw
        /// values for size and shape. HasBeenUpdated compares the current sliders against it, so
        /// only changed values are validated and written. TryUpdate overwrites an entry after a
        /// successful write. Add throws on a duplicate key, which is why InitUI clears the
        /// dictionary first.
        /// </summary>
        private readonly Dictionary<DoorDataType, object> _initialValues = new();

        /// <summary>
        /// Wires the dependencies, the apply command and two messenger subscriptions. The screen
        /// data itself is loaded later by InitUI, not here.
        /// </summary>
        public ViewerViewModel(ICommandFetcher commandFetcher, IDoorDataProcessor doorDataProcessor,
            IViewerManager viewerManager, WebViewHolder webViewHolder)
        {
            _commandFetcher = commandFetcher;
            _doorDataProcessor = doorDataProcessor;
            _viewerManager = viewerManager;
            _cancellationTokenSource = new CancellationTokenSource();

            ApplyCommand = new AsyncCommand(Apply);

            // Messages may arrive off the UI thread, so the bound property is set on the main
            // thread.
            WeakReferenceMessenger.Default.Register<ServiceModeActivationMessage>(this, (m, e) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    ServiceModeVisible = e.Value == BiStateActivation.Supported;
                });
            });
            
            // A successful teach-in changes the sensor's field, so the screen reloads its data; a
            // false result leaves the screen as it is.
            WeakReferenceMessenger.Default.Register<TeachInResultMessage>(this, (r, message) =>
            {
                if (message.Value)
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await InitUI();
                        }
                        catch (Exception)
                        {
                            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Loads all screen state from the sensor. Any missing piece ends the load early with
        /// Initializing reset and the sliders left at zero from CleanSliderValues: an unknown DIP 3
        /// state, empty door data, or a failed required response.
        /// </summary>
        public async Task InitUI()
        {
            Initializing = true;
            
            // Clearing first lets InitUI run again after Apply or teach-in without Add throwing on
            // existing keys.
            _initialValues.Clear();
            CleanSliderValues();
            // Acquisition is stopped before the sensor is queried and restarted only at the end of
            // a complete load.
            _viewerManager.StopTargetAcquisition();

            var serviceModeSupport = (await _commandFetcher.Get<BiStateActivation>(CommandType.GetServiceModeSupport));
            // Service mode shows only for a successful response whose value is Supported; a null
            // or failed response hides it.
            ServiceModeVisible = serviceModeSupport != null && serviceModeSupport.Status == MessageReportStatus.Success
                                                            && serviceModeSupport.Result != null && serviceModeSupport.Result.Value == BiStateActivation.Supported;

            // A null result means the DIP switch state could not be read, which aborts the load.
            var dip3Enabled = await DipSwitchFetcher.IsEnabled(DipSwitchStatus.Dip3);
            if (dip3Enabled == null)
            {
                Initializing = false;
                return;
            }

            var doorData = await _doorDataProcessor.GetDoorData();
            if (doorData == null || doorData.Count == 0)
            {
                Initializing = false;
                return;
            }

            SliderDataType = UnitsConverter.GetUserUnitsSystem() switch
            {
                UnitsSystem.Metric => CommonResources.GENERAL_CENTIMETERS_SHORT,
                UnitsSystem.Imperial => CommonResources.GENERAL_UNITS_INCH_SHORT,
                _ => string.Empty
            };

            var commands = new List<CommandType>()
            {
                CommandType.GetAreaActivation, CommandType.GetDataLeft, CommandType.GetDataRight
            };

            // Failures of the two side-data reads pass this check. Only a failed area-activation
            // read, or a null result, aborts the load here.
            var responses = await _commandFetcher.GetMultiData(commands);
            if (responses == null || responses.Any(x => x.Value.Status != MessageReportStatus.Success && x.Key != CommandType.GetDataLeft && x.Key != CommandType.GetDataRight))
            {
                Initializing = false;
                return;
            }

            // Per-side upper limits applied to every width slider on that side. From the firmware
            // version threshold on, they come from the side-data responses as the absolute value
            // divided by 10 with integer division, so -1234 becomes 123. Below the threshold they
            // fall back to the width maximum in the door data, which makes the Math.Min below
            // change nothing for the LeftWidth and RightWidth sliders.
            short maxDist_left, maxDist_right;
            if (AppSessionContext.CurrentFirmwareVersion >= 96)
            {
                if (responses[CommandType.GetDataLeft].Status != MessageReportStatus.Success
                    || responses[CommandType.GetDataRight].Status != MessageReportStatus.Success)
                {
                    Initializing = false;
                    return;
                }
                maxDist_left = (short) (Math.Abs(responses[CommandType.GetDataLeft].DataAs<short>().Result.Value) / 10);
                maxDist_right = (short) (Math.Abs(responses[CommandType.GetDataRight].DataAs<short>().Result.Value) / 10);
            }
            else
            {
                maxDist_left = doorData.Single(x => x.Type == DoorDataType.LeftWidth).MaxValue;
                maxDist_right = doorData.Single(x => x.Type == DoorDataType.RightWidth).MaxValue;
            }

            var activeOption = responses[CommandType.GetAreaActivation].DataAs<AreaActivation>().Result.Value;
            // With DIP 3 off, any activation option other than Left or Right hides the side
            // configuration.
            IsSideScreenConfigVisible = dip3Enabled.Value || activeOption is AreaActivation.Left or AreaActivation.Right;

            // Single throws if a type is missing or repeated in the door data, and the exception
            // reaches the caller.
            var data = doorData.Single(x => x.Type == DoorDataType.OpeningFieldSize);
            OpeningFieldSizeMinSliderValue = data.MinValue;
            OpeningFieldSizeMaxSliderValue = data.MaxValue;
            OpeningFieldSizeSliderValue = data.Value;
            _initialValues.Add(DoorDataType.OpeningFieldSize, OpeningFieldSizeSliderValue);

            // Each maximum is capped by the side limit before conversion. With a door maximum of
            // 300 and a side limit of 250, the slider stops at 250 converted to the user's unit.
            data = doorData.Single(x => x.Type == DoorDataType.LeftWidth);
            LeftWidthMinSliderValue = GetConvertedSliderRelatedValue(data.MinValue);
            LeftWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(data.MaxValue, maxDist_left));
            LeftWidthSliderValue = GetConvertedSliderRelatedValue(data.Value);
            _initialValues.Add(DoorDataType.LeftWidth, LeftWidthSliderValue);

            data = doorData.Single(x => x.Type == DoorDataType.LeftStartWidth);
            LeftStartWidthMinSliderValue = GetConvertedSliderRelatedValue(data.MinValue);
            LeftStartWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(data.MaxValue, maxDist_left));
            LeftStartWidthSliderValue = GetConvertedSliderRelatedValue(data.Value);
            _initialValues.Add(DoorDataType.LeftStartWidth, LeftStartWidthSliderValue);

            data = doorData.Single(x => x.Type == DoorDataType.LeftEndWidth);
            LeftEndWidthMinSliderValue = GetConvertedSliderRelatedValue(data.MinValue);
            LeftEndWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(data.MaxValue, maxDist_left));
            LeftEndWidthSliderValue = GetConvertedSliderRelatedValue(data.Value);
            _initialValues.Add(DoorDataType.LeftEndWidth, LeftEndWidthSliderValue);

            data = doorData.Single(x => x.Type == DoorDataType.RightWidth);
            RightWidthMinSliderValue = GetConvertedSliderRelatedValue(data.MinValue);
            RightWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(data.MaxValue, maxDist_right));
            RightWidthSliderValue = GetConvertedSliderRelatedValue(data.Value);
            _initialValues.Add(DoorDataType.RightWidth, RightWidthSliderValue);

            data = doorData.Single(x => x.Type == DoorDataType.RightStartWidth);
            RightStartWidthMinSliderValue = GetConvertedSliderRelatedValue(data.MinValue);
            RightStartWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(data.MaxValue, maxDist_right));
            RightStartWidthSliderValue = GetConvertedSliderRelatedValue(data.Value);
            _initialValues.Add(DoorDataType.RightStartWidth, RightStartWidthSliderValue);

            data = doorData.Single(x => x.Type == DoorDataType.RightEndWidth);
            RightEndWidthMinSliderValue = GetConvertedSliderRelatedValue(data.MinValue);
            RightEndWidthMaxSliderValue = GetConvertedSliderRelatedValue(Math.Min(data.MaxValue, maxDist_right));
            RightEndWidthSliderValue = GetConvertedSliderRelatedValue(data.Value);
            _initialValues.Add(DoorDataType.RightEndWidth, RightEndWidthSliderValue);

            // Value holds the RFieldShape, so the sensor value can be matched to a choice and cast
            // back when written.
            AvailableRadarFieldShapes = new ObservableCollection<ListPickerItemModel>()
            {
                new()
                {
                    Name = AppResources.VIEWER_RADAR_FIELD_SHAPE_NARROW,
                    Value = RFieldShape.Narrow,
                    Image = "narrow_field_shape_icon"
                },
                new()
                {
                    Name = AppResources.VIEWER_RADAR_FIELD_SHAPE_WIDE,
                    Value = RFieldShape.Wide,
                    Image = "wide_field_shape_icon"
                },
            };

            // The raw shape value is cast to RFieldShape and matched with Equals. A value that
            // matches neither choice makes Single throw.
            data = doorData.Single(x => x.Type == DoorDataType.RadarFieldShape);
            SelectedRadarFieldShape =
                AvailableRadarFieldShapes.Single(x => x.Value.Equals((RFieldShape)data.Value));
            _initialValues.Add(DoorDataType.RadarFieldShape, SelectedRadarFieldShape.Value);
            
            // Runs only after every slider holds sensor values, so the restarted preview starts
            // from the loaded field.
            await StartTargetAcquisition();
            
            // Reset at the end of a complete load, as Apply does after a successful write.
            SettingsUpdateTracker.ViewerDataUpdating = false;
            Initializing = false;
        }
        
        /// <summary>
        /// Get the correct width value based on the user's unit system (Real sensor unit -> UserUnit)
        /// </summary>
        /// <param name="sliderRelatedValue"></param>
        /// <returns></returns>
        private double GetConvertedSliderRelatedValue(short sliderRelatedValue)
        {
            // Both sides use centimeters, so the number changes only through the move from the
            // metric system to the default system.
            return (double) UnitsConverter.Convert(sliderRelatedValue, UnitsSystem.Metric, UnitsSystem.Default, MetricUnits.Centimeters, MetricUnits.Centimeters);
        }
        
        /// <summary>
        /// Get the correct width value based on the user's unit system (UserUnit -> Real sensor unit)
        /// </summary>
        /// <param name="sliderValue"></param>
        /// <returns></returns>
        private double GetConvertedSliderValueForViewer(double sliderValue)
        {
            // Also changes centimeters to meters for the viewer. If the default system is metric,
            // a slider value of 150 reaches the viewer as 1.5.
            return (double) UnitsConverter.Convert((decimal) sliderValue, UnitsSystem.Default, UnitsSystem.Metric, MetricUnits.Centimeters, MetricUnits.Meters);
        }

        /// <summary>
        /// Order matters here: clear the scene, build its static part, then start acquisition with
        /// the new token.
        /// </summary>
        private async Task StartTargetAcquisition()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            
            await _viewerManager.ClearScene();
            
            await _viewerManager.InitializeStaticSceneAsync();
            await _viewerManager.StartTargetAcquisitionAsync(_cancellationTokenSource.Token);
        }

        /// <summary>
        /// Validates and writes the changed values. A rejected validation or a failed write returns
        /// early, so the success snackbar, hiding the sticky button and the tracker reset happen
        /// only when every write and the reload succeed. An exception shows the failure snackbar
        /// instead, and finally closes the loader on every path.
        /// </summary>
        private async Task Apply()
        {
            var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            var acquisitionRestarted = false;
            try
            {
                // Immediately stop the target acquisition
                _viewerManager.StopTargetAcquisition();

                // Only changed values are passed in; Item1 false ends Apply with nothing written.
                var safetyParameterValidation =await SafetyParametersManager.ValidateParameters(ExtractParametersToSafetyValidation());
                if (!safetyParameterValidation.Item1)
                    return;

                Shell.Current.ShowPopupAsync(loader);
                
                // Writes go in a fixed order, shape and size first, then the side widths. The
                // first failure stops the rest: values already written stay on the sensor, and
                // _initialValues is updated only for those writes.
                if (!await TryUpdate(DoorDataType.RadarFieldShape)) return;
                if (!await TryUpdate(DoorDataType.OpeningFieldSize)) return;
                if (!await TryUpdate(DoorDataType.LeftWidth)) return;
                if (!await TryUpdate(DoorDataType.RightWidth)) return;
                if (!await TryUpdate(DoorDataType.LeftStartWidth)) return;
                if (!await TryUpdate(DoorDataType.LeftEndWidth)) return;
                if (!await TryUpdate(DoorDataType.RightStartWidth)) return;
                if (!await TryUpdate(DoorDataType.RightEndWidth)) return;

                // The reload reads back what the sensor now holds and rebuilds _initialValues, so
                // the next Apply compares against it.
                await InitUI();
                acquisitionRestarted = true;
                if (!_initialValues.ContainsKey(DoorDataType.RadarFieldShape))
                {
                    SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
                    return;
                }
            }
            catch (Exception)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
                return;
            }
            finally
            {
                loader.Close();
                if (!acquisitionRestarted)
                    await StartTargetAcquisition();
            }

            SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);

            ApplyStickyButton.Hide();
            
            SettingsUpdateTracker.ViewerDataUpdating = false;
        }
        
        /// <summary>
        /// Builds one validation entry per changed value, keyed by the command for that type. Shape
        /// and size are passed as their enum values. Widths are passed as text made of the
        /// whole-number part of the slider value and the unit label, so 120.7 becomes 120 followed
        /// by SliderDataType.
        /// </summary>
        private Dictionary<CommandType, ParameterValidation> ExtractParametersToSafetyValidation()
        {
            var parametersToValidation = new Dictionary<CommandType, ParameterValidation>();

            foreach (var (dataType, value) in _initialValues)
            {
                // Unchanged values are left out of validation entirely.
                if (!HasBeenUpdated(dataType))
                    continue;

                switch (dataType)
                {
                    case DoorDataType.RadarFieldShape:
                        parametersToValidation.Add(_doorDataProcessor.GetCommand(DoorDataType.RadarFieldShape),
                            new ParameterValidation() { 
                                Name = AppResources.VIEWER_RADAR_FIELD_SHAPE,
                                CurrentValue = (RFieldShape) SelectedRadarFieldShape.Value });
                        break;
                    case DoorDataType.OpeningFieldSize:
                        parametersToValidation.Add(_doorDataProcessor.GetCommand(DoorDataType.OpeningFieldSize),
                            new ParameterValidation() { 
                                Name = AppResources.VIEWER_RADAR_FIELD_SIZE,
                                CurrentValue = (RFieldSize) OpeningFieldSizeSliderValue });

                        break;
                    case DoorDataType.LeftWidth:
                        parametersToValidation.Add(_doorDataProcessor.GetCommand(DoorDataType.LeftWidth),
                            new ParameterValidation() { 
                                Name = AppResources.VIEWER_LEFT_WIDTH,
                                CurrentValue = $"{(short)LeftWidthSliderValue} {SliderDataType}" });

                        break;
                    case DoorDataType.RightWidth:
                        parametersToValidation.Add(_doorDataProcessor.GetCommand(DoorDataType.RightWidth),
                            new ParameterValidation() { 
                                Name = AppResources.VIEWER_RIGHT_WIDTH,
                                CurrentValue = $"{(short)RightWidthSliderValue} {SliderDataType}" });

                        break;
                    case DoorDataType.LeftStartWidth:
                        parametersToValidation.Add(_doorDataProcessor.GetCommand(DoorDataType.LeftStartWidth),
                            new ParameterValidation() { 
                                Name = AppResources.VIEWER_LEFT_START_WIDTH,
                                CurrentValue = $"{(short)LeftStartWidthSliderValue} {SliderDataType}" });
                        break;
                    case DoorDataType.LeftEndWidth:
                        parametersToValidation.Add(_doorDataProcessor.GetCommand(DoorDataType.LeftEndWidth),
                            new ParameterValidation() { 
                                Name = AppResources.VIEWER_LEFT_END_WIDTH,
                                CurrentValue = $"{(short)LeftEndWidthSliderValue} {SliderDataType}" });
                        break;
                    case DoorDataType.RightStartWidth:
                        parametersToValidation.Add(_doorDataProcessor.GetCommand(DoorDataType.RightStartWidth),
                            new ParameterValidation() { 
                                Name = AppResources.VIEWER_RIGHT_START_WIDTH,
                                CurrentValue = $"{(short)RightStartWidthSliderValue} {SliderDataType}" });
                        break;
                    case DoorDataType.RightEndWidth:
                        parametersToValidation.Add(_doorDataProcessor.GetCommand(DoorDataType.RightEndWidth),
                            new ParameterValidation() { 
                                Name = AppResources.VIEWER_RIGHT_END_WIDTH,
                                CurrentValue = $"{(short)RightEndWidthSliderValue} {SliderDataType}" });
                        break;
                }
            }

            return parametersToValidation;
        }

        private bool HasBeenUpdated(DoorDataType dataType)
        {
            return dataType switch
            {
                DoorDataType.OpeningFieldSize => OpeningFieldSizeSliderValue.ToString() != _initialValues[dataType].ToString(),
                DoorDataType.RadarFieldShape => SelectedRadarFieldShape.Value.ToString() != _initialValues[dataType].ToString(),
                DoorDataType.LeftWidth => LeftWidthSliderValue != Convert.ToDouble(_initialValues[dataType]),
                DoorDataType.RightWidth => RightWidthSliderValue != Convert.ToDouble(_initialValues[dataType]),
                DoorDataType.LeftStartWidth => LeftStartWidthSliderValue != Convert.ToDouble(_initialValues[dataType]),
                DoorDataType.LeftEndWidth => LeftEndWidthSliderValue != Convert.ToDouble(_initialValues[dataType]),
                DoorDataType.RightStartWidth => RightStartWidthSliderValue != Convert.ToDouble(_initialValues[dataType]),
                DoorDataType.RightEndWidth => RightEndWidthSliderValue != Convert.ToDouble(_initialValues[dataType]),
                _ => false
            };
        }


        /// <summary>
        /// Writes one value if it changed; an unchanged value counts as success. When the processor
        /// reports failure, it shows the failure snackbar and returns false.
        /// </summary>
        private async Task<bool> TryUpdate(DoorDataType doorDataType)
        {
            if (!HasBeenUpdated(doorDataType)) return true;
            
            // Widths are cast to short, which drops any fraction, so 120.9 becomes 120. Size and
            // shape become their enum types. Any other type throws, and Apply turns that into the
            // failure snackbar.
            object configValue = doorDataType switch
            {
                DoorDataType.OpeningFieldSize => (RFieldSize)OpeningFieldSizeSliderValue,
                DoorDataType.RadarFieldShape => (RFieldShape)SelectedRadarFieldShape.Value,
                DoorDataType.LeftWidth => (short)LeftWidthSliderValue,
                DoorDataType.RightWidth => (short)RightWidthSliderValue,
                DoorDataType.LeftStartWidth => (short)LeftStartWidthSliderValue,
                DoorDataType.LeftEndWidth => (short)LeftEndWidthSliderValue,
                DoorDataType.RightStartWidth => (short)RightStartWidthSliderValue,
                DoorDataType.RightEndWidth => (short)RightEndWidthSliderValue,
                _ => throw new ArgumentOutOfRangeException(nameof(doorDataType), doorDataType, null)
            };

            // Only widths are shorts, so only they are converted from the user's unit back to
            // sensor centimeters; enum values pass through unchanged.
            if (configValue is short configShortValue)
            {
                configValue = (short) UnitsConverter.Convert(configShortValue, UnitsSystem.Default, UnitsSystem.Metric, MetricUnits.Centimeters, MetricUnits.Centimeters);
            }

            var response = await _doorDataProcessor.UpdateDoorData(doorDataType, configValue);
            if (!response.Item1)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
                return false;
            }

            // Recording the slider value that was written means this change counts as applied
            // even if a later write in Apply fails.
            _initialValues[doorDataType] = doorDataType switch
            {
                DoorDataType.OpeningFieldSize => OpeningFieldSizeSliderValue,
                DoorDataType.RadarFieldShape => SelectedRadarFieldShape.Value,
                DoorDataType.LeftWidth => LeftWidthSliderValue,
                DoorDataType.RightWidth => RightWidthSliderValue,
                DoorDataType.LeftStartWidth => LeftStartWidthSliderValue,
                DoorDataType.LeftEndWidth => LeftEndWidthSliderValue,
                DoorDataType.RightStartWidth => RightStartWidthSliderValue,
                DoorDataType.RightEndWidth => RightEndWidthSliderValue,
                _ => configValue
            };
            return true;
        }

        /// <summary>
        /// Only the slider values are zeroed; min and max keep their old limits until the next load
        /// sets them. Each assignment also fires the change handlers, so the preview receives zero
        /// widths.
        /// </summary>
        private void CleanSliderValues()
        {
            OpeningFieldSizeSliderValue = 0;

            LeftWidthSliderValue = 0;
            LeftStartWidthSliderValue = 0;
            LeftEndWidthSliderValue = 0;

            RightWidthSliderValue = 0;
            RightStartWidthSliderValue = 0;
            RightEndWidthSliderValue = 0;
        }

        partial void OnOpeningFieldSizeSliderValueChanged(double oldValue, double newValue)
        {
            // Size goes to the viewer without unit conversion, matching how InitUI loads it.
            _viewerManager.UpdateShapeWidth(DoorDataType.OpeningFieldSize, newValue);
        }

        /// <summary>
        /// Every width change, including those made by InitUI and CleanSliderValues, is converted
        /// to the viewer's unit and sent straight to the preview. Nothing reaches the sensor until
        /// Apply.
        /// </summary>
        partial void OnLeftWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.LeftWidth, GetConvertedSliderValueForViewer(newValue));
        }

        partial void OnLeftStartWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.LeftStartWidth, GetConvertedSliderValueForViewer(newValue));
        }

        partial void OnLeftEndWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.LeftEndWidth, GetConvertedSliderValueForViewer(newValue));
        }

        partial void OnRightWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.RightWidth, GetConvertedSliderValueForViewer(newValue));
        }

        partial void OnRightStartWidthSliderValueChanged(double oldValue, double newValue)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.RightStartWidth, GetConvertedSliderValueForViewer(newValue));
        }

        /// <summary>
        /// Uses the single-argument hook, with the same effect as the other width handlers.
        /// </summary>
        partial void OnRightEndWidthSliderValueChanged(double value)
        {
            _viewerManager.UpdateShapeWidth(DoorDataType.RightEndWidth, GetConvertedSliderValueForViewer(value));
        }

        /// <summary>
        /// The value is null when the selection is cleared. Otherwise the shape's numeric enum
        /// value goes to the viewer in place of a width.
        /// </summary>
        partial void OnSelectedRadarFieldShapeChanged(ListPickerItemModel value)
        {
            if (value != null)
            {
                var fieldShape = (RFieldShape)value.Value;
                _viewerManager.UpdateShapeWidth(DoorDataType.RadarFieldShape, (int)fieldShape);
            }
        }
    }
}
