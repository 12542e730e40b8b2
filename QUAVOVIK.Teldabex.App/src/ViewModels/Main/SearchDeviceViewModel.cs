/*
 * Drives a screen that scans for nearby Bluetooth sensors, lists them and connects to the one the
 * user picks. Refresh runs a scan through FindDevices, which sorts results into inside, outside
 * and global groups built by ExtractDevices and appends them to Devices. Choosing an item sets
 * SelectedDevice, whose setter calls Connect. Connect opens the link, reads the prototype version
 * per platform, checks it against a minimum, runs Initialization to load sensor data and start
 * session services, then opens the main tabs and runs VerifyDIP. IsBusy guards scanning, while
 * _connectionInProgress stops a second connection attempt from starting until the current one has
 * ended.
 */
using System.Collections.Specialized;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers.Geolocation;
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Models.Tabs;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.App.Views.Main;
using QUAVOVIK.Teldabex.Communication.BLE.Logic;
using QUAVOVIK.Teldabex.Diagnostics.EventLogs;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Dump;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Logic;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Logger;
using QUAVOVIK.Teldabex.Logic.ServiceMode;
using QUAVOVIK.Teldabex.Logic.Units;
using QUAVOVIK.Teldabex.Logic.User;
using QUAVOVIK.Teldabex.Logic.Viewer;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup.Views;
using Microsoft.Maui.ApplicationModel;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace QUAVOVIK.Teldabex.App.ViewModels.Main
{
    /// <summary>
    /// Builds on the base view model, which holds the CommandFetcher that the status, version,
    /// initialization and DIP reads below all go through.
    /// </summary>
    public class SearchDeviceViewModel : BleMvvmHelpersCommonBaseViewModel
    {
        private readonly IBluetoothCommunicator _bluetoothCommunicator;
        private readonly IEventLogsProcessor _eventLogsProcessor;
        private readonly IEcosystemDataCollector _ecosystemDataCollector;
        private readonly IDumpDataCache _dumpDataCache;
        private readonly IViewerManager _viewerManager;
        /// <summary>
        /// Receives the persistent WebView created once the Viewer3D server has started during
        /// Initialization.
        /// </summary>
        private WebViewHolder _webViewHolder;
        /// <summary>
        /// Set when Connect begins and cleared on each of its exit paths, so selections made while
        /// an attempt is running return early instead of opening a second connection.
        /// </summary>
        private bool _connectionInProgress;
        /// <summary>
        /// Backing field for Devices, which FindDevices fills and ClearDeviceList and Refresh
        /// empty.
        /// </summary>
        public ObservableRangeCollection<ConfigurationListItem> _devices;
        private ConfigurationListItem _selectedDevice;
        /// <summary>
        /// Set to true only after a search ends with an empty list, and reset to false at the start
        /// of each Refresh.
        /// </summary>
        private bool _noDeviceFoundLayoutVisible;
        public SearchDeviceViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter,
            IBluetoothCommunicator bluetoothCommunicator, IEcosystemDataCollector dataCollector,
            IEventLogsProcessor eventLogsProcessor,
            IDumpDataCache dumpDataCache,
            IViewerManager viewerManager,
            WebViewHolder webViewHolder) : base(commandFetcher, commandWriter)
        {
            _bluetoothCommunicator = bluetoothCommunicator;
            _eventLogsProcessor = eventLogsProcessor;
            _ecosystemDataCollector = dataCollector;
            _dumpDataCache = dumpDataCache;
            _viewerManager = viewerManager;
            _webViewHolder = webViewHolder;
            // Starts empty, so ClearDeviceList and Refresh can clear it before any scan has run.
            Devices = new ObservableRangeCollection<ConfigurationListItem>();
            // Both commands point at methods that return at once while IsBusy is set, so they do
            // nothing during a scan.
            SearchSensorCommand = new AsyncCommand(Refresh);
            SensorPasswordFinderInfoCommand = new AsyncCommand(ShowDeviceBluetoothPassword);
        }

        public ConfigurationListItem SelectedDevice
        {
            get => _selectedDevice;
            set
            {
                // Null values are ignored, so clearing the selection neither resets the stored
                // item nor starts a connection. Any non-null item, even the same one chosen again,
                // calls Connect, which relies on its own guard against overlapping attempts.
                if (value != null)
                {
                    SetProperty(ref _selectedDevice, value);
                    Connect();
                }
            }
        }

        public bool NoDeviceFoundLayoutVisible
        {
            get => _noDeviceFoundLayoutVisible;
            set => SetProperty(ref _noDeviceFoundLayoutVisible, value);
        }

        public ObservableRangeCollection<ConfigurationListItem> Devices
        {
            get => _devices;
            set => SetProperty(ref _devices, value);
        }

        public AsyncCommand SearchSensorCommand { get; set; }
        public AsyncCommand SensorPasswordFinderInfoCommand { get; set; }


        public async Task ShowDeviceBluetoothPassword()
        {
            // Showing the password help is skipped while a scan is running.
            if (IsBusy)
            {
                return;
            }

            await PopupGenerator.Show(new MessagePopup(CommonResources.BLUETOOTH_FIND_PASSWORD,
                            EnumAlertLevel.Info.ToString(), true, CommonResources.GENERAL_UNDERSTAND, "",
                            CommonResources.BLUETOOTH_INFO));
        }

        public async Task Refresh()
        {
            if (IsBusy)
            {
                return;
            }

            // The list is cleared twice, here and again on the main thread below, and the
            // empty-result layout is hidden before the new search begins.
            ClearDeviceList();
            NoDeviceFoundLayoutVisible = false;
            // IsBusy is set and cleared inside the main-thread block, so the busy state covers the
            // disconnect and the whole search.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                IsBusy = true;
                Devices.Clear();

                // Any sensor that is already connected is disconnected first, so the scan starts
                // from an unconnected state.
                if (_bluetoothCommunicator.IsDeviceConnected())
                {
                    await SensorDisconnector.DisconnectFromSensor();
                }

                await FindDevices(Devices);
                IsBusy = false;

                // This branch also covers a null scan report, because FindDevices then returns
                // without adding anything.
                if (!Devices.Any())
                {
                    NoDeviceFoundLayoutVisible = true;
                }
            });
        }

        private async Task FindDevices(ObservableRangeCollection<ConfigurationListItem> devices)
        {
            // Three identifiers filter the scan: a plain one for global devices and two built from
            // byte pairs that differ only in their second byte. BitConverter reads those pairs in
            // the platform's byte order.
            short teldabexGlobalIdentifier = 1;
            short teldabexInsideIdentifier = BitConverter.ToInt16(new byte[2] { 1, 16 });
            short teldabexOutsideIdentifier = BitConverter.ToInt16(new byte[2] { 1, 32 });


            // A single scan asks for all three identifiers at once, and the results are split by
            // identifier afterwards.
            var bluetoothDeviceFindReport =
                await _bluetoothCommunicator.FindDevices(
                    new List<short>
                    {
                        teldabexGlobalIdentifier, teldabexInsideIdentifier, teldabexOutsideIdentifier
                    }, 3000);

            // A null report leaves the list untouched, so Refresh will show the empty-result
            // layout.
            if (bluetoothDeviceFindReport == null)
            {
                return;
            }

            if (!bluetoothDeviceFindReport.FoundDevices.Any())
            {
                // The scan's own log lines are appended one per line after the headline, and the
                // result is written to both loggers.
                var log = "BLE - No teldabex device found\n" + string.Join('\n', bluetoothDeviceFindReport.Logs);
                CommonLogger.Info(log);
                DigitalLogger.Log(log);
                return;
            }

            // In mock mode the first four found devices are relabelled alternately as inside and
            // outside, so both typed groups get entries.
            if (App.IsMockMode)
            {
                bluetoothDeviceFindReport.FoundDevices[0].BleIdentifier = teldabexInsideIdentifier;
                bluetoothDeviceFindReport.FoundDevices[1].BleIdentifier = teldabexOutsideIdentifier;
                bluetoothDeviceFindReport.FoundDevices[2].BleIdentifier = teldabexInsideIdentifier;
                bluetoothDeviceFindReport.FoundDevices[3].BleIdentifier = teldabexOutsideIdentifier;
            }

            // Devices are appended in a fixed order: inside first, then outside, then global. Each
            // group keeps the order the scan returned it in.
            devices.AddRange(
                ExtractDevices(bluetoothDeviceFindReport.FoundDevices.Where(x => x.BleIdentifier == teldabexInsideIdentifier),
                    AppResources.BLE_TELDABEX_TYPE_INSIDE), NotifyCollectionChangedAction.Add);
            devices.AddRange(
                ExtractDevices(bluetoothDeviceFindReport.FoundDevices.Where(x => x.BleIdentifier == teldabexOutsideIdentifier),
                    AppResources.BLE_TELDABEX_TYPE_OUTSIDE), NotifyCollectionChangedAction.Add);
            // Global devices get no type label, so their BottomText stays null through the default
            // parameter of ExtractDevices.
            devices.AddRange(
                ExtractDevices(bluetoothDeviceFindReport.FoundDevices.Where(x => x.BleIdentifier == teldabexGlobalIdentifier)),
                NotifyCollectionChangedAction.Add);
        }

        private List<ConfigurationListItem> ExtractDevices(IEnumerable<BluetoothDevice> bleDevices,
            string deviceType = null)
        {
            var devicesList = new List<ConfigurationListItem>();

            foreach (var bleDevice in bleDevices)
            {
                var device = new BleDevice();
                device.Id = bleDevice.Id;
                device.Name = bleDevice.Name;

                // Signal strength maps to one of three icons: Bad and None give the low icon, Weak
                // gives the medium icon, and Good and Excellent give the high icon. Any other
                // value leaves SignalImage at its default.
                switch (bleDevice.SignalStrength)
                {
                    case SignalStrength.Bad:
                    case SignalStrength.None:
                        device.SignalImage = "signal_low.png";
                        break;
                    case SignalStrength.Weak:
                        device.SignalImage = "signal_medium.png";
                        break;
                    case SignalStrength.Good:
                    case SignalStrength.Excellent:
                        device.SignalImage = "signal_high.png";
                        break;
                }

                // Parameter carries the device Id, and Connect later unboxes it as a Guid.
                devicesList.Add(new ConfigurationListItem
                {
                    Icon = device.SignalImage,
                    Text = bleDevice.Name,
                    Parameter = bleDevice.Id,
                    BottomText = deviceType
                });
            }

            return devicesList;
        }

        private async void Connect()
        {
            // Connect is async void, so the caller cannot await it. The guards below therefore
            // work only through the fields they check.
            if (SelectedDevice == null)
            {
                return;
            }

            if (_connectionInProgress)
            {
                return;
            }

            _connectionInProgress = true;

            // The loader popup is started without awaiting it, so the connection work runs while
            // it is shown. Each exit path below closes it.
            var loader = new LoaderPopupPage(CommonResources.POPUP_MESSAGE_CONNECTING);
            Shell.Current.ShowPopupAsync(loader);

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // A null report is treated the same as a failed one and falls through to the
                // failure popup below.
                var connectionReport = await _bluetoothCommunicator.ConnectToDevice((Guid)SelectedDevice.Parameter);
                if (connectionReport != null && connectionReport.Success)
                {
                    // Android makes a single status read, while iOS retries. On any other platform
                    // the status stays null, and the flow takes the bonding-error path.
                    ushort? commandReportStatus = null;
                    if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                    {
                        commandReportStatus = await GetStatusFromAndroid();
                    }
                    if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                    {
                        commandReportStatus = await GetStatusFromIos();
                    }

                    // A successful version read here is taken as proof that the link is usable and
                    // the device is bonded.
                    if (commandReportStatus != null)
                    {
                        BluetoothDeviceCurrentState.Connected = true;

                        _ecosystemDataCollector.Collect(
                            $"BLE management [{DeviceInfo.Current.Platform}]",
                            "Connection succeeded",
                            DataCollectingType.Metric);

                        ushort sensorMinVersionToUse = 84;

                        // The version is read again here, apart from the status read above.
                        // Example: firmware 83 gives 83 >= 84 false, so the sensor is disconnected
                        // and FirmwareNotSupportedPage opens with Version=83, one below the
                        // minimum.
                        var (versionValid, version) = await SensorVersionValid(sensorMinVersionToUse);

                        if (!versionValid)
                        {
                            // A failed read returns a null version. SensorVersionValid has already
                            // shown an error snackbar, so this path only disconnects and closes
                            // the loader, with no navigation.
                            if (version == null)
                            {
                                await SensorDisconnector.DisconnectFromSensor();
                                _connectionInProgress = false;
                                loader.Close();
                                return;
                            }
                            await SensorDisconnector.DisconnectFromSensor();
                            _connectionInProgress = false;
                            loader.Close();
                            DigitalLogger.LogError(DigitalError.FirmwareIsNotSupported);

                            await GoToPage(
                                $"FirmwareNotSupportedPage?Version={sensorMinVersionToUse - 1}");
                            return;
                        }

                        // HandleError closes the loader, resets the guard, shows the error popup
                        // and only then disconnects.
                        if (!await Initialization())
                        {
                            DigitalLogger.LogError(DigitalError.InitializationError);

                            await HandleError(loader, CommonResources.POPUP_MESSAGE_APP_INITIALIZATION_ERROR);
                            return;
                        }

                        // The tab switch is sent 500 ms after navigation, giving the tabbed page
                        // time to appear before it receives the message.
                        await GoToPage("../MainTabbedPage");

                        await Task.Delay(500);
                        WeakReferenceMessenger.Default.Send(new ChangeToTabMessage(TabType.Dashboard));

                        loader.Close();

                        // The DIP check runs after the loader is closed and before the guard is
                        // cleared, so a new connection cannot start while its popup may still be
                        // showing.
                        await VerifyDIP();

                        _connectionInProgress = false;

                        return;
                    }

                    // This is reached when no status read succeeded after a good connection
                    // report. The link is dropped and recorded as a bonding-state error.
                    await SensorDisconnector.DisconnectFromSensor();
                    DigitalLogger.LogError(DigitalError.BondingStateError);

                    _ecosystemDataCollector.Collect(
                        $"BLE management [{DeviceInfo.Current.Platform}]",
                        "Connection error - Cannot ensure bonding state",
                        DataCollectingType.Metric);
                }

                // Shared failure path for a null or failed connection report and for a failed
                // status read.
                _connectionInProgress = false;
                loader.Close();

                var isBluetoothSettingsEnabled = DependencyService.Get<ISettingsService>().IsBluetoothSettingsEnabled();

                // The settings button label is passed only when the settings service reports
                // Bluetooth settings as available. A false result from the popup opens the
                // Bluetooth settings.
                if (!await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_MESSAGE_CONNECT_DEVICE_FAILED,
                        EnumAlertLevel.Danger.ToString(),
                        true, "",
                        isBluetoothSettingsEnabled ? CommonResources.GENERAL_GO_SETTINGS : null, CommonResources.BLUETOOTH_CONNECTION_FAILED)))
                {
                    DependencyService.Get<ISettingsService>().OpenBluetoothSettings();
                }

                // The report's error message is recorded when there is one. When the report itself
                // is null, a null message is passed on.
                _ecosystemDataCollector.Collect(
                    $"BLE management [{DeviceInfo.Current.Platform}]",
                    connectionReport?.ErrorMessage,
                    DataCollectingType.Metric);
            });
        }

        /// <summary>
        /// Makes one read of the prototype version and returns it on success, or null on any other
        /// status.
        /// </summary>
        private async Task<ushort?> GetStatusFromAndroid()
        {
            var softwarePrototypeVersion = await CommandFetcher.Get<ushort>(CommandType.SoftwarePrototypeVersion);

            if (softwarePrototypeVersion.Status == MessageReportStatus.Success)
            {
                return softwarePrototypeVersion.Result.Value;
            }

            return null;
        }

        /// <summary>
        /// Makes up to five reads, waiting one second after each failure, so the worst case costs
        /// five reads and about five seconds before null is returned.
        /// </summary>
        private async Task<ushort?> GetStatusFromIos()
        {
            var tryToConnect = 0;
            do
            {
                var softwarePrototypeVersion = await CommandFetcher.Get<ushort>(CommandType.SoftwarePrototypeVersion);

                if (softwarePrototypeVersion.Status == MessageReportStatus.Success)
                {
                    return softwarePrototypeVersion.Result.Value;
                }

                await Task.Delay(TimeSpan.FromSeconds(1));
                tryToConnect++;
            } while (tryToConnect < 5);

            return null;
        }

        /// <summary>
        /// The null-conditional check means a null Devices is left alone instead of throwing.
        /// </summary>
        public void ClearDeviceList()
        {
            if (Devices?.Count > 0)
            {
                Devices.Clear();
            }
        }

        /// <summary>
        /// On a failed read this shows an error snackbar and returns (false, null). Otherwise the
        /// version is compared inclusively: for example 84 passes against a minimum of 84, and 83
        /// does not.
        /// </summary>
        private async Task<(bool versionValid, ushort? version)> SensorVersionValid(ushort minExpectedVersion)
        {
            var softwarePrototypeVersion = await CommandFetcher.Get<ushort>(CommandType.SoftwarePrototypeVersion);
            if (softwarePrototypeVersion.Status != MessageReportStatus.Success)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
                return (false, null);
            }

            var validationResult = softwarePrototypeVersion.Result.Value >= minExpectedVersion;
            return (validationResult, softwarePrototypeVersion.Result.Value);
        }

        /// <summary>
        /// Returns false when any requested value cannot be read, when the dump cache fails to
        /// initialize, or when any exception is thrown. Session state, logging tags and metrics are
        /// set along the way.
        /// </summary>
        private async Task<bool> Initialization()
        {
            try
            {
                // All eight values are requested in one batch call and then looked up by command
                // type.
                var reports = await CommandFetcher.GetMultiData(new List<CommandType>
                {
                    CommandType.SensorCanNumber,
                    CommandType.SoftwarePrototypeVersion,
                    CommandType.SoftwareVersion,
                    CommandType.SoftwareRevision,
                    CommandType.ConfigurationPartNumber,
                    CommandType.ConfigurationVersion,
                    CommandType.TeachInStatus,
                    CommandType.TeldabexId,
                });

                // A single non-successful entry fails the whole initialization, which guarantees
                // that every lookup below reads a successful result.
                if (reports == null || reports.Any(x => x.Value.Status != MessageReportStatus.Success))
                {
                    return false;
                }

                var canNumber = reports[CommandType.SensorCanNumber].DataAs<uint>().Result.Value;
                var softwarePrototypeVersion = reports[CommandType.SoftwarePrototypeVersion].DataAs<ushort>().Result.Value;
                var softwareVersion = reports[CommandType.SoftwareVersion].DataAs<ushort>().Result.Value;
                var softwareRevision = reports[CommandType.SoftwareRevision].DataAs<ushort>().Result.Value;
                var configurationPartNumber = reports[CommandType.ConfigurationPartNumber].DataAs<uint>().Result.Value;
                var configurationVersion = reports[CommandType.ConfigurationVersion].DataAs<byte>().Result.Value;

                // Unit conversion and parameter-name extraction are initialized before any session
                // state is set from sensor data.
                UnitsConverter.Init();
                DependencyResolver.Resolve<ParameterNameExtractor>().Init();

                // Firmware version, teach-in state and device type are stored in the shared
                // session context for other screens to read.
                AppSessionContext.CurrentFirmwareVersion = softwarePrototypeVersion;
                AppSessionContext.TeachInDone = reports[CommandType.TeachInStatus].DataAs<TeachInStatus>().Result.Value == TeachInStatus.TeachInDone;
                AppSessionContext.TeldabexType = reports[CommandType.TeldabexId].DataAs<InterfaceIdentification>().Result.Value;

                DefaultSentryInitializer.AddTag(new SentryTag("DIGIT-SensorCanId", canNumber.ToString()));
                DefaultSentryInitializer.AddTag(new SentryTag("DIGIT-SensorPrototype", softwarePrototypeVersion.ToString()));

                // Start Viewer3D server
                Task.Run(async () =>
                {
                    // The viewer server is started on a background task that is not awaited, so
                    // initialization goes on without waiting for it. The WebView is created
                    // afterwards on the main thread, pointed at the local viewer page and handed
                    // to the viewer manager.
                    await _viewerManager.ViewerService.StartServer();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        _webViewHolder.PersistentWebView = new Microsoft.Maui.Controls.WebView
                        {
                            HeightRequest = 300,
                            Source = new UrlWebViewSource { Url = $"http://localhost:8080/html/viewer3D.html" }
                        };
                        _viewerManager.SetWebView(_webViewHolder.PersistentWebView);
                    });
                });

                // Event logs are collected before the service mode watcher starts and before
                // session metrics are recorded.
                await _eventLogsProcessor.Collect();

                ServiceModeWatcher.Start();

                // Session id and CAN id are set before the metrics below, which follow them.
                _ecosystemDataCollector.SetAppSessionId(AppSessionContext.SessionId);
                _ecosystemDataCollector.SetDeviceCanId(canNumber);
                _ecosystemDataCollector.Collect("Mobile", DeviceInfo.Model ?? "", DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("OS", $"{DeviceInfo.Platform} {DeviceInfo.VersionString}", DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("App", "Teldabex", DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("AppVersion", AppInfo.Current.VersionString, DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("SoftwarePrototype", AppSessionContext.CurrentFirmwareVersion, DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("SoftwareRevision", softwareRevision, DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("SoftwareVersion", softwareVersion, DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("ConfigurationPartNumber", configurationPartNumber, DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("ConfigurationVersion", configurationVersion, DataCollectingType.Metric);
                _ecosystemDataCollector.Collect("AppBuild", AppInfo.Current.BuildString, DataCollectingType.Metric);

                // Location is recorded only when the lookup succeeds and returns a location.
                // Otherwise it is skipped without failing initialization.
                var geolocationReport = await GeolocationHelper.GetLastKnownLocation();

                if (geolocationReport.Status == GeolocationStatus.Success && geolocationReport.Location != null)
                {
                    _ecosystemDataCollector.Collect("UserLocation", $"Latitude: {geolocationReport.Location.Latitude}, Longitude: {geolocationReport.Location.Longitude}, Altitude: {geolocationReport.Location.Altitude}", DataCollectingType.Metric);
                }

                // The outcome of the dump cache setup, keyed by the prototype version, decides the
                // final result.
                var dumpInitResult = await _dumpDataCache.Initialize(softwarePrototypeVersion);

                if (!dumpInitResult)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged with the same initialization error code and sent to
                // Sentry, and false is returned so Connect shows its error popup.
                DigitalLogger.LogError(DigitalError.InitializationError);
                SentryLogger.Error($"Error during app initialization : {ex.Message}", new SentryTag("Global_app_monitoring", "Initialization"));
                return false;
            }
        }

        /// <summary>
        /// The loader is closed and the guard reset before the popup is shown. The short delay
        /// comes before the popup, and disconnection waits until the popup's task completes.
        /// </summary>
        private async Task HandleError(LoaderPopupPage loader, string errorMessage, string buttonText = "")
        {
            loader.Close();
            _connectionInProgress = false;
            await Task.Delay(50);
            await PopupGenerator.Show(new MessagePopup(errorMessage, EnumAlertLevel.Danger.ToString(), true, buttonText));
            await SensorDisconnector.DisconnectFromSensor();
        }

        private async Task VerifyDIP()
        {
            // Reads the extended-function values and the prototype version together. The unlock
            // notice depends only on the key-locked state and the version.
            var reports = await CommandFetcher.GetMultiData(new List<CommandType>
            {
                CommandType.ExtFunPresent,
                CommandType.ExtFunKeyStatus,
                CommandType.ExtFunKeyLocked,
                CommandType.SoftwarePrototypeVersion
            });

            // A null batch result logs a DIP read error and shows a four-second error snackbar.
            if (reports == null)
            {
                DigitalLogger.LogError(DigitalError.DIPSwitchReadError);
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 4);
                return;
            }

            MessageReportWithData<BiStateActivation> keyFunLocked = reports[CommandType.ExtFunKeyLocked].DataAs<BiStateActivation>();
            MessageReportWithData<ushort> softwareVersion = reports[CommandType.SoftwarePrototypeVersion].DataAs<ushort>();

            // The notice is shown only when both reads succeed, the key-locked state is Off and
            // the version is at least 96. For example, version 100 with Off shows it, while
            // version 95 does not.
            if (softwareVersion.Status == MessageReportStatus.Success
                && keyFunLocked.Status == MessageReportStatus.Success
                && keyFunLocked.Result.Value == BiStateActivation.Off
                && softwareVersion.Result.Value >= 96
                )
            {
                // Waits 500 ms before showing the popup, then awaits it before returning to
                // Connect.
                await Task.Delay(500);
                var infoTitle = CommonResources.DIP_SWITCH_UNCONFIRMED_TITLE;
                await PopupGenerator.Show(new MessagePopup(CommonResources.DIP_SWITCH_UNCONFIRMED_MESSAGE,
                                EnumAlertLevel.None.ToString(), true, CommonResources.GENERAL_UNDERSTAND, "",
                                infoTitle));

            }

        }

    }
}
