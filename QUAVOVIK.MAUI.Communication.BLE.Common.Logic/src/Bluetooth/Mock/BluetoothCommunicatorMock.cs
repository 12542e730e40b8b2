using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report;
using MetroLog;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Mock
{
    /// <summary>
    /// A mock version of BluetoothCommunicator use this version when develop a new feature to prevent device connectivity loss
    /// </summary>
    public class BluetoothCommunicatorMock : IBluetoothCommunicator
    {
        private readonly ILogger _logger = LoggerFactory.GetLogger("BluetoothCommunicatorMock");
        /// <summary>
        /// Init method
        /// </summary>
        public void Initialize()
        {
            CommonBluetoothInitializer.Initialize();
        }

        /// <summary>
        /// Fake Find device operation, returns an array of fake devices
        /// </summary>
        /// <param name="deviceIdentifier">Existing IDs of the nimble object</param>
        /// <returns>Fake list with 4 found devices</returns>
        public Task<FindDevicesReport> FindDevices(short deviceIdentifier, int scanTimeoutInMs = 5000)
        {
            return FindDevices(new List<short> { deviceIdentifier }, scanTimeoutInMs);
        }

        /// <summary>
        /// Fake Find device operation, returns an array of fake devices
        /// </summary>
        /// <param name="deviceIdentifiers">Existing IDs of the nimble object</param>
        /// <returns>Fake list with 4 found devices</returns>
        public async Task<FindDevicesReport> FindDevices(List<short> deviceIdentifiers, int scanTimeoutInMs = 5000)
        {
            _logger.Debug("Fake FindDevices done");

            await Task.Delay(2500);

            return new FindDevicesReport
            {
                FoundDevices = new()
                            {
                                new() { Id = Guid.NewGuid(), Name = $"Fake_Device_very_close_1", Rssi = -25 },
                                new() { Id = Guid.NewGuid(), Name = $"Fake_Device_medium_close_2", Rssi = -60 },
                                new() { Id = Guid.NewGuid(), Name = $"Fake_Device_far_away_3", Rssi = -76 },
                                new() { Id = Guid.NewGuid(), Name = $"Fake_Device_far_far_away_4", Rssi = -85 }
                            },
                Logs = new()
            };
        }

        /// <summary>
        /// Fake connection device operation
        /// </summary>
        /// <param name="deviceId">Existing ID of the nimble object</param>
        /// <returns> Fake succcess true</returns>
        Task<ConnectionReport> IBluetoothCommunicator.ConnectToDevice(Guid deviceId, int timeoutInMs)
        {
            _logger.Debug("Fake connection done");
            return Task.FromResult(new ConnectionReport
            {
                Success = true
            });
        }

        /// <summary>
        /// Return True everytime, this is a mock
        /// </summary>
        /// <returns>Alway return True</returns>
        public bool IsDeviceConnected() => true;

        /// <summary>
        /// Fake send data operation
        /// </summary>
        /// <param name="data">Byte array of data send</param>
        public Task SendData(byte[] data)
        {
            _logger.Debug("Fake send data done");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fake disconnection operation from device
        /// </summary>
        /// <returns>Alway return True</returns>
        public Task<bool> DisconnectFromDevice()
        {
            _logger.Debug("Fake disconnection done");
            return Task.FromResult(true);
        }

        /// <summary>
        /// Fake Check Bluetooth Status (on/off), allow to set if bluetooth is activate
        /// </summary>
        /// <returns>Return True</returns>
        public BluetoothStateReport IsBluetoothStateValid()
        {
            return new BluetoothStateReport
            {
                Success = true
            };
        }

        /// <summary>
        /// Fake Check Bluetooth Status (on/off), allow to set if bluetooth is activate
        /// </summary>
        /// <returns>Return True</returns>
        public bool CheckBluetoothStatus() => true;
    }
}
