/*
 * Watches for lost Bluetooth connections and offers a bounded retry to reconnect a device. The
 * constructor subscribes LostDeviceDetected to the disconnection notifier. That handler turns a
 * drop of a connected device into a global DeviceConnectionLost error carrying the device id and
 * name, and Dispose removes the subscription. Reconnection is a separate public call: it retries
 * the connection up to three times and records the start, success or failure with the data
 * collector.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using QUAVOVIK.Teldabex.Communication.BLE.Interfaces;
using QUAVOVIK.Teldabex.Communication.BLE.Logic;
using MetroLog;

namespace QUAVOVIK.Teldabex.Communication.BLE.DisconnectionManagement;

public class BluetoothReconnector : IBluetoothReconnector, IDisposable
{

    #region ATTRIBUTES

    private readonly IBluetoothCommunicator _communicator;

    private readonly IDisconnectionNotifier _disconnectionNotifier;

    private readonly IEcosystemDataCollector _dataCollector;
    
    private readonly IGlobalErrorNotifier _globalErrorNotifier;
    
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(BluetoothReconnector));

    #endregion

    #region CONSTRUCTORS

    public BluetoothReconnector(IBluetoothCommunicator communicator, IDisconnectionNotifier disconnectionNotifier, IEcosystemDataCollector dataCollector, IGlobalErrorNotifier globalErrorNotifier)
    {
        _communicator = communicator;
        _disconnectionNotifier = disconnectionNotifier;
        _dataCollector = dataCollector;
        _globalErrorNotifier = globalErrorNotifier;

        // Subscribing here rather than in StartListening means disconnections are handled from
        // construction until Dispose.
        _disconnectionNotifier.OnDeviceLostConnection += LostDeviceDetected;
    }

    #endregion

    #region METHODS PUBLIC

    public void StartListening()
    {
        // Only logs; handling of lost connections already began in the constructor.
        _logger.Info("Reconnector is listening");
    }

    public void Dispose()
    {
        _disconnectionNotifier.OnDeviceLostConnection -= LostDeviceDetected;
    }
    #endregion

    #region TOOLS METHODS

    private void LostDeviceDetected(object source, LostConnectionEventArgs e)
    {
        _logger.Warn($"Received disconnection for {e.DisconnectedDevice.Name}");

        // Drops are ignored when the shared state says no device is connected or a reconnection is
        // running, so no second error is raised while Reconnection is retrying.
        if (!BluetoothDeviceCurrentState.Connected)
        { return; }
        
        if (BluetoothDeviceCurrentState.ReconnectionProcessInProgress)
        {
            return;
        }
        
        _globalErrorNotifier.Notify(GlobalErrorType.DeviceConnectionLost, additionalData: new Dictionary<string, object>
        {
            { "DeviceId", e.DisconnectedDevice.Id },
            { "DeviceName", e.DisconnectedDevice.Name }
        });
    }
    
    public async Task<bool> Reconnection(Guid deviceId, string deviceName)
    {
        // Attempts are counted from 1 and the loop ends after attempt 3, so at most three
        // connection calls are made.
        var tryCount = 1;

        _dataCollector.Collect($"BLE management [{DeviceInfo.Current.Platform}]",
            "Reconnection process started", DataCollectingType.Other);

        do
        {
            _logger.Debug($"Try to reconnect {deviceName} : {tryCount}/3");
            var connectionReport = await _communicator.ConnectToDevice(deviceId, 3000);

            if (connectionReport.Success)
            {
                _dataCollector.Collect($"BLE management [{DeviceInfo.Current.Platform}]",
                    "Reconnection process succeeded", DataCollectingType.Other);

                return true;
            }

            tryCount++;

            // This 1500 ms pause also follows the third failed attempt, so a full failure costs
            // three connection attempts plus 4.5 s of waiting before false is returned.
            await Task.Delay(1500);
        }
        while (tryCount <= 3);

        
        _logger.Debug($"Not able to reconnect device {deviceName} automatically");

        _dataCollector.Collect($"BLE management [{DeviceInfo.Current.Platform}]",
            "Reconnection process failed", DataCollectingType.Other);

        return false;
    }
    
    #endregion
}
