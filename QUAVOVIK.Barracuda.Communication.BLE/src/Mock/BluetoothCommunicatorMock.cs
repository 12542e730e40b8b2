/*
 * Fake Bluetooth communicator that gives fixed results in place of real scanning and connecting.
 * Initialize hands off to the shared common initializer. Most other calls log a debug line and
 * return success or a constant. Both FindDevices overloads end in the list overload, which ignores
 * the identifiers and the timeout and always reports the same four devices.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report;
using MetroLog;
using System;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace QUAVOVIK.Barracuda.Communication.BLE.Mock
{
    public class BluetoothCommunicatorMock : IBluetoothCommunicator
    {
        private readonly ILogger _logger = LoggerFactory.GetLogger("BluetoothCommunicatorMock");

        public void Initialize()
        {
            CommonBluetoothInitializer.Initialize();
        }
        
        public Task<FindDevicesReport> FindDevices(short deviceIdentifier, int scanTimeoutInMs = 5000)
        {
            // Wraps the single identifier in a one-element list, so both overloads return the same
            // fake result.
            return FindDevices(new List<short> { deviceIdentifier }, scanTimeoutInMs);
        }

        public Task<FindDevicesReport> FindDevices(List<short> deviceIdentifiers, int scanTimeoutInMs = 5000)
        {
            _logger.Debug("Fake FindDevices done");
            return Task.FromResult(new FindDevicesReport
            {
                FoundDevices = [
                    new BluetoothDevice
                    {
                        // Ids are new on every call, so a device from one scan will not match by
                        // Id in the next. The RSSI values run from -25 down to -85 dBm, giving
                        // strengths from strongest to weakest.
                        Id = Guid.NewGuid(),
                        Name = "Barracuda_fake_very_close_1",
                        Rssi = -25
                    },
                    new BluetoothDevice
                    {
                        Id = Guid.NewGuid(),
                        Name = "Barracuda_fake_medium_close_2",
                        Rssi = -60
                    },
                    new BluetoothDevice
                    {
                        Id = Guid.NewGuid(),
                        Name = "Barracuda_fake_far_away_3",
                        Rssi = -76
                    },
                    new BluetoothDevice
                    {
                        Id = Guid.NewGuid(),
                        Name = "Barracuda_fake_far_far_away_4",
                        Rssi = -85
                    },
                ],
                Logs = [],
            });
        }

        /// <summary>
        /// Explicit implementation, reachable only through IBluetoothCommunicator. It ignores the
        /// Id and timeout and always reports success.
        /// </summary>
        Task<ConnectionReport> IBluetoothCommunicator.ConnectToDevice(Guid deviceId, int timeoutInMs)
        {
            _logger.Debug("Fake connection done");
            return Task.FromResult(new ConnectionReport { Success = true });
        }

        /// <summary>
        /// Always true, whether or not ConnectToDevice or DisconnectFromDevice was called.
        /// </summary>
        public bool IsDeviceConnected()
        {
            return true;
        }

        public Task SendData(byte[] data)
        {
            _logger.Debug("Fake send data done");
            return Task.CompletedTask;
        }

        public Task<bool> DisconnectFromDevice()
        {
            _logger.Debug("Fake disconnection done");
            return Task.FromResult(true);
        }

        /// <summary>
        /// Unlike the other status checks, this one throws NotSupportedException.
        /// CheckBluetoothStatus below always returns true.
        /// </summary>
        public BluetoothStateReport IsBluetoothStateValid()
        {
            throw new NotSupportedException();
        }

        public bool CheckBluetoothStatus()
        {
            return true;
        }
    }
}
