/*
 * Drives a Bluetooth device picker: Refresh disconnects any current sensor, scans with the
 * Bluetooth communicator and fills Devices with one list item per found device, showing a "no
 * device" layout when none are found. Picking an item through SelectedDevice starts Connect, which
 * connects to the device, reads its teach-in status, checks the sensor's software version and runs
 * Initialization before navigating away. Initialization batch-reads sensor values to set up unit
 * conversion, session context, logging and data collection. The _connectionInProgress flag is
 * shared by Connect and HandleError to block overlapping connection attempts, and IsBusy keeps
 * Refresh and the password help popup from running during a scan.
 */
using System;
using System.Collections.Generic;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.CommonItems.UserAccount;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.ApplicationModel;
using MauiPopup.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using System.Threading.Tasks;
using System.Linq;
using QUAVOVIK.MAUI.CommonItems.Notifications;
using QUAVOVIK.Barracuda.Logic.Logger;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers.Geolocation;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Barracuda.App.Dto;
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.Communication.BLE.Bluetooth;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.App.Helpers;
using QUAVOVIK.Barracuda.Logic.ServiceMode;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.Barracuda.Logic.User;
using Microsoft.Maui.Controls.Shapes;

namespace QUAVOVIK.Barracuda.App.ViewModels;

public class DeviceListViewModel : BleCommonBaseViewModel
{
    #region Fields

    private readonly IBluetoothCommunicator _bluetoothCommunicator;
    private readonly IEventLogsProcessor _eventLogsProcessor;
    private readonly IEcosystemDataCollector _ecosystemDataCollector;
    private readonly IDumpDataCache _dumpDataCache;
    /// <summary>
    /// Set to true when Connect starts and cleared on the success path, by HandleError, and before
    /// the generic failure popup, so a second selection made while connecting is ignored.
    /// </summary>
    private bool _connectionInProgress;
    private ConfigurationListItem _selectedDevice;
    private bool _noDeviceFoundLayoutVisible;

    #endregion

    #region Properties

    /// <summary>
    /// Bound to the list selection; selecting an item is what starts a connection attempt.
    /// </summary>
    public ConfigurationListItem SelectedDevice
    {
        get => _selectedDevice;
        set
        {
            // Null values are ignored, so clearing the selection neither resets the stored item
            // nor connects; Connect runs on every non-null set, even when SetProperty reports no
            // change because the same item was chosen again.
            if (value != null)
            {
                this.SetProperty(ref _selectedDevice, value);
                Connect();
            }
        }

    }

    public bool NoDeviceFoundLayoutVisible
    {
        get { return _noDeviceFoundLayoutVisible; }
        set { this.SetProperty(ref _noDeviceFoundLayoutVisible, value); }
    }

    #endregion

    #region Fields

    /// <summary>
    /// Public backing field of Devices; the constructor assigns it through the Devices setter.
    /// </summary>
    public ObservableRangeCollection<ConfigurationListItem> _devices;

    #endregion

    #region Properties

    public ObservableRangeCollection<ConfigurationListItem> Devices
    {
        get { return _devices; }
        set { this.SetProperty(ref _devices, value); }
    }

    public AsyncCommand SearchSensorCommand { get; set; }

    public AsyncCommand SensorPasswordFinderInfoCommand { get; set; }

    #endregion

    #region Constructors

    public DeviceListViewModel(
        ICommandFetcher commandFetcher,
        ICommandWriter commandWriter,
        IBluetoothCommunicator bluetoothCommunicator,
        IEcosystemDataCollector dataCollector,
        IEventLogsProcessor eventLogsProcessor, 
        IDumpDataCache dumpDataCache) : base(commandFetcher, commandWriter)
    {
        _bluetoothCommunicator = bluetoothCommunicator;
        _eventLogsProcessor = eventLogsProcessor;
        _ecosystemDataCollector = dataCollector;
        _dumpDataCache = dumpDataCache;
            // Devices starts empty but never null, so Refresh can call Clear and Add on it
            // directly.
            Devices = new ObservableRangeCollection<ConfigurationListItem>();
            SearchSensorCommand = new AsyncCommand(Refresh);
            SensorPasswordFinderInfoCommand = new AsyncCommand(ShowDeviceBluetoothPassword);
    }

    #endregion

    #region Methods

    public async Task ShowDeviceBluetoothPassword()
    {
        // Skipped while a scan is running so the help popup never appears on top of the search.
        if (IsBusy) return;

         await PopupGenerator.Show(new MessagePopup(CommonResources.BLUETOOTH_FIND_PASSWORD,
                                                    EnumAlertLevel.Info.ToString(),
                                                    true,
                                                    CommonResources.GENERAL_UNDERSTAND,
                                                    "",
                                                    CommonResources.BLUETOOTH_INFO,
                                                    "",
                                                    null));
    }

    public async Task Refresh()
    {
        // IsBusy is only set to true later, inside the main-thread callback, which is what stops a
        // second overlapping scan.
        if (IsBusy) return;

        ClearDeviceList();
        NoDeviceFoundLayoutVisible = false;

        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            IsBusy = true;

            Devices.Clear();

            // An existing connection is dropped before scanning so the list can be rebuilt from
            // scratch.
            if (_bluetoothCommunicator.IsDeviceConnected())
                await SensorDisconnector.DisconnectFromSensor();

            // The returned report supplies both the found devices and the log lines written out
            // when the list ends up empty.
            FindDevicesReport findDevicesReport = await _bluetoothCommunicator.FindDevices(2);

            foreach (BluetoothDevice device in findDevicesReport.FoundDevices)
            {
                var deviceDto = new DeviceDto
                {
                    Id = device.Id,
                    Name = device.Name,
                };

                // Five strengths map onto three icons: None and Low share the low icon, High and
                // VeryHigh share the high icon; any other value leaves SignalImage unset.
                switch (device.SignalStrength)
                {
                    case QUAVOVIK.MAUI.Communication.BLE.Common.SignalStrength.None:
                    case QUAVOVIK.MAUI.Communication.BLE.Common.SignalStrength.Low:
                        deviceDto.SignalImage = "signal_low.png";
                        break;
                    case QUAVOVIK.MAUI.Communication.BLE.Common.SignalStrength.Medium:
                        deviceDto.SignalImage = "signal_medium.png";
                        break;
                    case QUAVOVIK.MAUI.Communication.BLE.Common.SignalStrength.High:
                    case QUAVOVIK.MAUI.Communication.BLE.Common.SignalStrength.VeryHigh:
                        deviceDto.SignalImage = "signal_high.png";
                        break;
                }


                // Parameter holds the device Id, which Connect later unboxes as a Guid for
                // ConnectToDevice.
                Devices.Add(new ConfigurationListItem
                {
                    Icon = deviceDto.SignalImage,
                    Text = device.Name,
                    Parameter = device.Id
                });
            }

            // Cleared before the empty check so the "no device" layout and logging happen with the
            // screen no longer busy.
            IsBusy = false;

            if (!Devices.Any())
            {
                NoDeviceFoundLayoutVisible = true;

                // The report's log lines are joined with newlines under one header, e.g. two logs
                // become three lines, and the same text goes to both loggers.
                string errorMessage = $"BLE - No device found\n{string.Join('\n', findDevicesReport.Logs)}";

                CommonLogger.Info(errorMessage);

                DigitalLogger.Log(errorMessage);
            }
        });
    }

    /// <summary>
    /// Called from the SelectedDevice setter without being awaited, so the setter returns while the
    /// connection is still in progress.
    /// </summary>
    private async void Connect()
    {
        if(SelectedDevice == null)
            return;
        
        if(_connectionInProgress)
            return;

        _connectionInProgress = true;
        
        var loader = new LoaderPopupPage(CommonResources.POPUP_MESSAGE_CONNECTING);
        // The loader popup is shown without awaiting and is closed later by loader.Close on each
        // outcome.
        Shell.Current.ShowPopupAsync(loader);

        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            // A null report or one without Success skips the bonding and initialization steps and
            // goes straight to the shared failure handling below.
            ConnectionReport connectionReport = await _bluetoothCommunicator.ConnectToDevice((Guid)SelectedDevice.Parameter, 30000);

            if (connectionReport != null && connectionReport.Success)
            {
                //Ensure bonding to get password
                TeachInStatus? teachInStatus = null;
                // Android reads the teach-in status once, iOS retries; on any other platform
                // teachInStatus stays null and the attempt is treated as a failure.
                if (DevicePlatform.Android == DeviceInfo.Current.Platform)
                {
                    teachInStatus = await GetStatusFromAndroid();
                }
                if (DevicePlatform.iOS == DeviceInfo.Current.Platform)
                {
                    teachInStatus = await GetStatusFromIos();
                }

                // teach in status hadle above used to ensure boning (force password popup if not already paired)
                if (teachInStatus != null)
                {
                    // Marked connected only once the teach-in status is read.
                    BluetoothDeviceCurrentState.Connected = true;

                    _ecosystemDataCollector.Collect(key: $"BLE management [{DeviceInfo.Current.Platform}]", value: "Connection succeeded", DataCollectingType.EvolutionOut);

                    //Get sensor's software prototype to check valid app version
                    ushort sensorMinVersionToUse = 39;
                    (bool sensorSoftwareValid, ushort? sensorSoftwarePrototype) = await SensorVersionValid(minExpectedVersion: sensorMinVersionToUse);

                    // With a minimum of 39, a sensor reporting 38 is rejected and 39 or more
                    // passes; if the version cannot be read, the value is null and the message
                    // shows an empty version.
                    if (!sensorSoftwareValid)
                    {
                        DigitalLogger.LogError(DigitalError.CANNOT_RETRIEVE_VERSION);
                        await HandleError(loader, errorMessage: $"Sorry, app can't work with a sensor's version lower than {sensorMinVersionToUse}. \n\n" +
                                                                $"Sensor's current version is {sensorSoftwarePrototype}, please upgrade your sensor.",
                                                                CommonResources.GENERAL_UNDERSTAND);
                        return;
                    }

                    //Start initialization
                    if (!await Initialization())
                    {
                        DigitalLogger.LogError(DigitalError.CLOUD_INITIALIZATION_FAILED);
                        await HandleError(loader,CommonResources.POPUP_MESSAGE_APP_INITIALIZATION_ERROR);
                        return;
                    }
    
                    // A locked teach-in status (AppAuthentNoTeachTeachInLocked) opens the
                    // no-teach-in page with the device name URL-escaped, or an empty name if Text
                    // is null; every other status opens the main tabbed page.
                    await GoToPage(teachInStatus == TeachInStatus.AppAuthentNoTeachTeachInLocked
                                                ? "../DeviceConnectedNoTeachInPage?DeviceName=" + Uri.EscapeDataString(SelectedDevice.Text ?? string.Empty)
                                                : "../MainTabbedPage", true);
                    
                    // The loader is closed 500 ms after navigation is awaited, and only then is
                    // the flag cleared for the next attempt.
                    await Task.Delay(500);
                    loader.Close();

                    _connectionInProgress = false;

                    return;
                }

                // Reached when the connection succeeded but no teach-in status could be read: the
                // sensor is disconnected and the attempt then falls through to the shared failure
                // popup.
                await SensorDisconnector.DisconnectFromSensor();

                DigitalLogger.LogError(DigitalError.CANNOT_GET_TEACHIN_STATUS);

                _ecosystemDataCollector.Collect($"BLE management [{DeviceInfo.Current.Platform}]", "Connection error - Cannot ensure bonding state", DataCollectingType.EvolutionOut);
            }

            // Shared failure path for a failed connection and for a missing teach-in status.
            _connectionInProgress = false;
            loader.Close();

            // The go-to-settings button is only offered when the settings service reports
            // Bluetooth settings can be opened.
            bool canGoToSettings = DependencyService.Get<ISettingsService>().IsBluetoothSettingsEnabled();
            
            // A false result from the popup opens the device's Bluetooth settings.
            if (!await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_MESSAGE_CONNECT_DEVICE_FAILED,
                EnumAlertLevel.Error.ToString(),
                true,
                "",
                canGoToSettings ? CommonResources.GENERAL_GO_SETTINGS : null,
                CommonResources.GENERAL_WARNING,
                "",
                null
            )))
            {
                DependencyService.Get<ISettingsService>().OpenBluetoothSettings();
            }

            // The report's error message is recorded; it is null when no report came back.
            _ecosystemDataCollector.Collect($"BLE management [{DeviceInfo.Current.Platform}]", connectionReport?.ErrorMessage, DataCollectingType.EvolutionOut);
            
        });
    }

    /// <summary>
    /// Single attempt: returns the status on success and null on any other report status.
    /// </summary>
    private async Task<TeachInStatus?> GetStatusFromAndroid()
    {
        MessageReportWithData<TeachInStatus> getTeachInStatusReport = await CommandFetcher.GetTeachInStatus();

        if (getTeachInStatusReport.Status == MessageReportStatus.Success)
        {
            return getTeachInStatusReport.Result.Value;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Up to five reads of the teach-in status, waiting one second after each failure, including
    /// the last, before giving up with null.
    /// </summary>
    private async Task<TeachInStatus?> GetStatusFromIos()
    {
        //Hard layer in Ios will close automatically the connexion after few time,
        //It is needed to try to connect several times to have a connexion alive
        int tryToConnect = 0;
        do
        {
            MessageReportWithData<TeachInStatus> getTeachInStatusReport = await CommandFetcher.GetTeachInStatus();

            if (getTeachInStatusReport.Status == MessageReportStatus.Success)
            {
                return getTeachInStatusReport.Result.Value;
            }
            await Task.Delay(TimeSpan.FromSeconds(1));
            tryToConnect++;
        } while (tryToConnect < 5);

        return null;
    }

    /// <summary>
    /// Safe to call before Devices is assigned; does nothing when the list is null or already
    /// empty.
    /// </summary>
    public void ClearDeviceList()
    {
        if (Devices != null && Devices.Count > 0)
            Devices.Clear();
    }

    /// <summary>
    /// Returns the version together with the result so the caller can show it in the error message;
    /// a failed read shows an error snack bar and returns (false, null).
    /// </summary>
    private async Task<(bool valid, ushort? sensorSoftwarePrototype)> SensorVersionValid(ushort minExpectedVersion)
    {
        MessageReportWithData<ushort> swPrototypeRequest = await CommandFetcher.GetSoftwarePrototype();

        if (swPrototypeRequest.Status != MessageReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
            return (valid: false, sensorSoftwarePrototype: null);
        }

        return (valid: swPrototypeRequest.Result.Value >= minExpectedVersion, sensorSoftwarePrototype: swPrototypeRequest.Result.Value);
    }

    /// <summary>
    /// Returns false instead of throwing: a null result, a failed read, a missing key in the batch
    /// result, a failed dump cache initialization and any exception all end in false.
    /// </summary>
    private async Task<bool> Initialization()
    {
        try
        {
            // All seven values are requested in one batch call and looked up by command type
            // below.
            Dictionary<CommandType, IMessageReportWithData> batchDataDico = await CommandFetcher.GetMultiData(new List<CommandType>
            {
                CommandType.CommandCanNumber,
                CommandType.CommandSoftwarePrototype,
                CommandType.CommandSiPLWeightSet,
                CommandType.CommandSiPLVolumeSet,
                CommandType.CommandSiPLInjectionSet,
                CommandType.CommandViewerRunningTargetStatus,
                CommandType.CommandSensorTemperature
            });

            // Every command except the viewer running target status must succeed; that one is
            // optional and falls back to NoTarget below.
            if (batchDataDico is null || batchDataDico.Where(x=>x.Key != CommandType.CommandViewerRunningTargetStatus).Any(x => x.Value.Status != MessageReportStatus.Success))
                return false;

            uint sensorCanId = MessageReportWithDataCaster.GetCanNumber(batchDataDico[CommandType.CommandCanNumber]).Result.Value;
            ushort sensofwareVersion = MessageReportWithDataCaster.GetSoftwarePrototype(batchDataDico[CommandType.CommandSoftwarePrototype]).Result.Value;

            ushort siPlWeight = MessageReportWithDataCaster
                .GetUnit(batchDataDico[CommandType.CommandSiPLWeightSet]).Result.Value;

            // The volume unit is multiplied by 10 before it is passed on, e.g. a reported 5
            // becomes 50, while the weight and injection units are passed through unchanged.
            int siPlVolume = MessageReportWithDataCaster
                .GetUnit(batchDataDico[CommandType.CommandSiPLVolumeSet]).Result.Value * 10;

            ushort siPlInjection = MessageReportWithDataCaster
                .GetUnit(batchDataDico[CommandType.CommandSiPLInjectionSet]).Result.Value;

            // The three unit values are converted to decimal to initialize the shared unit
            // converter.
            UnitsConverter.Init(Convert.ToDecimal(siPlWeight), Convert.ToDecimal(siPlVolume),
                Convert.ToDecimal(siPlInjection));

            AppSessionContext.CurrentFirmwareVersion = sensofwareVersion;

            AppSessionContext.ViewerTargetStatus =
                batchDataDico[CommandType.CommandViewerRunningTargetStatus].Status == MessageReportStatus.Success
                    ? MessageReportWithDataCaster
                        .GetViewerTargetStatus(batchDataDico[CommandType.CommandViewerRunningTargetStatus]).Result.Value
                    : ViewerTargetStatus.NoTarget;

            // The sensor CAN id and software version are added as Sentry tags.
            DefaultSentryInitializer.AddTag(new SentryTag(key: "DIGIT-SensorCanId", value: sensorCanId.ToString()));
            DefaultSentryInitializer.AddTag(new SentryTag(key: "DIGIT-SensorPrototype", value: sensofwareVersion.ToString()));

            // Event logs are collected and the service mode watcher is started before the data
            // collector gets the session and CAN id.
            await _eventLogsProcessor.Collect();
            ServiceModeWatcher.Start();

            // Session id and CAN id are set before the Collect calls that follow.
            _ecosystemDataCollector.SetAppSessionId(AppSessionContext.SessionId);
            _ecosystemDataCollector.SetDeviceCanId(sensorCanId);

            _ecosystemDataCollector.Collect(key: "Mobile", value: DeviceInfo.Model ?? "",dataType: DataCollectingType.EvolutionOut);
            _ecosystemDataCollector.Collect(key: "OS", value: $"{DeviceInfo.Platform} {DeviceInfo.VersionString}",dataType: DataCollectingType.EvolutionOut);
            _ecosystemDataCollector.Collect(key: "App", value: "Evoloop", dataType: DataCollectingType.EvolutionOut);
            _ecosystemDataCollector.Collect(key: "AppVersion", value: AppInfo.Current.VersionString, dataType: DataCollectingType.EvolutionOut);
            _ecosystemDataCollector.Collect(key: "AppBuild", value: AppInfo.Current.BuildString, dataType: DataCollectingType.EvolutionOut);

            _ecosystemDataCollector.Collect(key: "SensorTemperature",
                value: MessageReportWithDataCaster
                    .GetSensorTemperature(batchDataDico[CommandType.CommandSensorTemperature]).Result.Value, dataType: DataCollectingType.EvolutionOut);

            // Location is recorded only when the lookup succeeded and returned a location;
            // otherwise the step is skipped without failing initialization.
            GeolocationReport geolocationReport = await GeolocationHelper.GetLastKnownLocation();
            if (geolocationReport.Status == GeolocationStatus.Success && geolocationReport.Location != null)
            {
                _ecosystemDataCollector.Collect(key: "UserLocation", value: $"Latitude: {geolocationReport.Location.Latitude}, Longitude: {geolocationReport.Location.Longitude}, Altitude: {geolocationReport.Location.Altitude}", dataType: DataCollectingType.EvolutionOut);
            }

            // The dump data cache is initialized last, and its failure alone makes initialization
            // return false.
            if (!await _dumpDataCache.Initialize())
            {
                return false;
            }
        }
        catch (Exception e)
        {
            // Any exception is logged and sent to Sentry with its message under an initialization
            // tag, and the connection flow then treats it like any other initialization failure.
            DigitalLogger.LogError(DigitalError.CLOUD_INITIALIZATION_FAILED);
            SentryLogger.Error(message: "Error during app initialization : " + e.Message, new SentryTag(key: "Global_app_monitoring", value: "Initialization"));
            return false;
        }

        return true;
    }

    /// <summary>
    /// Error exit used by Connect after a connection: it closes the loader, clears the connection
    /// flag, shows the message, then disconnects.
    /// </summary>
    private async Task HandleError(LoaderPopupPage loader, string errorMessage, string buttonText = "")
    {
        loader.Close();
        _connectionInProgress = false;

        // A short 50 ms pause after closing the loader before the error popup is shown.
        await Task.Delay(50);
        
        await PopupGenerator.Show(new MessagePopup(
            errorMessage,
            EnumAlertLevel.Error.ToString(),
            true,
            buttonText,
            "",
            "",
            "",
            null));
        
        // Disconnection runs only after the popup call has completed, so the sensor is still
        // connected while the message is shown.
        await SensorDisconnector.DisconnectFromSensor();
    }

    #endregion
}
