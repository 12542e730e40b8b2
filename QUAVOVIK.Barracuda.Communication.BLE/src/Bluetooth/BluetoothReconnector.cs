/*
 * Reacts to lost BLE connections by raising a reconnection-in-progress error that carries the
 * device id and name. Reconnection makes up to three attempts to connect again. The subscription
 * to the disconnection notifier is made in the constructor and removed in Dispose, while
 * StartListening only writes a log line. A lost-connection event is ignored when the shared device
 * state says nothing is connected or a reconnection is already running. Each Reconnection run
 * records its start and its success or failure in the data collector, tagged with the platform.
 */
using QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement;
using QUAVOVIK.Barracuda.Communication.BLE.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using Microsoft.Maui.Devices;
using MetroLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QUAVOVIK.Barracuda.Communication.BLE.Bluetooth
{
    public class BluetoothReconnector : IBluetoothReconnector, IDisposable
    {
        private readonly IBluetoothCommunicator _communicator;
        private readonly IDisconnectionNotifier _disconnectionNotifier;
        private readonly IEcosystemDataCollector _dataCollector;
        private readonly IGlobalErrorNotifier _globalErrorNotifier;
        private readonly ILogger _logger = LoggerFactory.GetLogger("BluetoothReconnector");

        public BluetoothReconnector(IBluetoothCommunicator communicator, IDisconnectionNotifier disconnectionNotifier, IEcosystemDataCollector dataCollector, IGlobalErrorNotifier globalErrorNotifier)
        {
            _communicator = communicator;
            _disconnectionNotifier = disconnectionNotifier;
            _dataCollector = dataCollector;
            _globalErrorNotifier = globalErrorNotifier;

            // Events arrive from construction onward, and the handler stays attached until Dispose
            // is called.
            _disconnectionNotifier.OnDeviceLostConnection += LostDeviceDetected;
        }

        public void StartListening()
        {
            _logger.Info("Reconnector is listening");
        }

        public void Dispose()
        {
            _disconnectionNotifier.OnDeviceLostConnection -= LostDeviceDetected;
        }

        /// <summary>
        /// Called when a device lost its connection.
        /// If the device was connected and no reconnection is already in progress,
        /// a reconnection request is notified with the device id and name.
        /// </summary>
        private void LostDeviceDetected(object source, LostConnectionEventArgs e)
        {
            _logger.Warn("Received disconnection for " + e.DisconnectedDevice.Name);

            if (!BluetoothDeviceCurrentState.Connected) {
                return;
            }

            if (BluetoothDeviceCurrentState.ReconnectionProcessInProgress) {
                return;
            }

            // The DeviceId and DeviceName entries carry the same id and name that Reconnection
            // takes as arguments.
            _globalErrorNotifier.Notify(
                GlobalErrorType.ReconnectionInProgress,
                null,
                new Dictionary<string, object> {
                    { "DeviceId", e.DisconnectedDevice.Id },
                    { "DeviceName", e.DisconnectedDevice.Name },
                });
        }

        /// <summary>
        /// Tries up to 3 times to reconnect the device.
        /// </summary>
        public async Task<bool> Reconnection(Guid deviceId, string deviceName)
        {
            // Counts attempts starting at 1, so the loop exits after the third failed attempt.
            var tryCount = 1;
            _dataCollector.Collect($"BLE management [{DeviceInfo.Current.Platform}]", "Reconnection process started", DataCollectingType.Technical);

            do
            {
                _logger.Debug($"Try to reconnect {deviceName} : {tryCount}/3");

                // Each attempt passes 3000 to ConnectToDevice, and the method returns on the first
                // success without further delay.
                var reconnectionResult = await _communicator.ConnectToDevice(deviceId, 3000);
                if (reconnectionResult.Success) {
                    _dataCollector.Collect($"BLE management [{DeviceInfo.Current.Platform}]", "Reconnection process succeeded", DataCollectingType.Technical);
                    return true;
                }

                tryCount++;
                // The wait happens only between attempts. Three failures mean two 1500 ms pauses
                // and no pause after the last one.
                if (tryCount <= 3) {
                    await Task.Delay(1500);
                }
            } while (tryCount <= 3);

            _logger.Debug("Not able to reconnect device " + deviceName + " automatically");

            // Reached only after three failed attempts, and the false result leaves the next step
            // to the caller.
            _dataCollector.Collect($"BLE management [{DeviceInfo.Current.Platform}]", "Reconnection process failed", DataCollectingType.Technical);

            return false;
        }
    }
}
