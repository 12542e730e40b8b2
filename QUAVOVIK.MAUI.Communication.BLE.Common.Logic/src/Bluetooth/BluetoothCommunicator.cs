using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report;
using MetroLog;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Devices;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth
{
    /// <summary>
    /// Class allow to interact with a nimble device
    /// </summary>
    public class BluetoothCommunicator : BaseBluetoothCommunication, IBluetoothCommunicator
    {
        private readonly ILogger _logger = LoggerFactory.GetLogger("BluetoothCommunicator");
        private const string RxCharacteristic = "6e400002-b5a3-f393-e0a9-e50e24dcca9e";
        private const string TxCharacteristic = "6e400003-b5a3-f393-e0a9-e50e24dcca9e";
        private IDevice _connectedDevice;
        private ICharacteristic _receiver;
        private ICharacteristic _transmitter;

        /// <summary>
        /// Execute a full scan
        /// </summary>
        /// <param name="deviceIdentifier">Device ID to detect</param>
        /// <param name="scanTimeoutInMs">Time during search will be executed</param>
        /// <returns>List of detected elements</returns>
        public async Task<FindDevicesReport> FindDevices(short deviceIdentifier, int scanTimeoutInMs = 5000)
        {
            return await FindDevices(new List<short> { deviceIdentifier }, scanTimeoutInMs);
        }

        /// <summary>
        /// Execute a full scan
        /// </summary>
        /// <param name="deviceIdentifiers">Device ID to detect</param>
        /// <param name="scanTimeoutInMs">Time during search will be executed</param>
        /// <returns>List of detected elements</returns>
        public async Task<FindDevicesReport> FindDevices(List<short> deviceIdentifiers, int scanTimeoutInMs = 5000)
        {
            var state = IsBluetoothStateValid();
            if(!state.Success)
            {
                return new FindDevicesReport();
            }

            DeviceDetector.UpdateScanTimeout(scanTimeoutInMs);
            var report = await DeviceDetector.LookForDevices(
                                                deviceIdentifiers.Select((x) => GetManufacturerData(x)).ToList(),
                                                null
                                            );
            var result = new FindDevicesReport
            {
                FoundDevices = report
                                    .Select((x) =>
                                    {
                                        return new BluetoothDevice
                                        {
                                            Id = x.Device.Id,
                                            Name = x.Device.Name,
                                            Rssi = x.Device.Rssi,
                                            BleIdentifier = GetIdentifierFromManufacturerData(x, deviceIdentifiers)
                                        };
                                    })
                                    .OrderByDescending((x) => x.SignalStrength)
                                    .ToList(),
                Logs = DeviceDetector.GetDeviceDetectorReport()
            };

            return result;
        }

        /// <summary>
        /// Connect to a device
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <param name="timeoutInMs">Time during the connection will be executed</param>
        /// <returns>See in code : The connection state</returns>
        public async Task<ConnectionReport> ConnectToDevice(Guid deviceId, int timeoutInMs = 30000)
        {
            var state = IsBluetoothStateValid();
            if(!state.Success)
            {
                return new ConnectionReport
                {
                    Success = false,
                    ErrorMessage = state.ErrorMessage
                };
            }

            try
            {
                ClearCharacteristics();

                _connectedDevice = await DeviceConnector.ConnectToDevice(deviceId, timeoutInMs);

                if(_connectedDevice.State != DeviceState.Connected)
                {
                    return new ConnectionReport
                    {
                        Success = false,
                        ErrorMessage = "Device not correctly connected"
                    };
                }

                await GetAndSetCharacteristics(_connectedDevice);

                if (DeviceInfo.Current.Platform != DevicePlatform.Android)
                {
                    _logger.Info("Device " + _connectedDevice.Name + " successfully connected and ready to interact");
                    return new ConnectionReport
                    {
                        Success = true
                    };
                }

                bool isBonded = _connectedDevice is not null && _connectedDevice.State == DeviceState.Connected && (_connectedDevice.BondState is DeviceBondState.NotSupported or DeviceBondState.Bonded);

                if (isBonded)
                {
                    _logger.Info("Device (Android) " + _connectedDevice.Name + " successfully connected and ready to interact");
                }
                else
                {
                    await DisconnectAfterFailedSetup();
                }

                return new ConnectionReport
                {
                    Success = isBonded,
                    ErrorMessage = isBonded ? null : "Device not bonded"
                };
            }
            catch(System.Exception ex)
            {
                _logger.Error("Error when ConnectToDevice : " + ex.Message, ex);
                await DisconnectAfterFailedSetup();
                return new ConnectionReport
                {
                    Success = false,
                    ErrorMessage = "Error when ConnectToDevice : " + ex.Message
                };
            }
        }

        /// <summary>
        /// Retrieve the current BLE connection state.
        /// </summary>
        /// <returns>
        /// True if the device is connected; otherwise, false.
        /// </returns>
        public bool IsDeviceConnected() => _connectedDevice?.State == DeviceState.Connected;

        /// <summary>
        /// Send data to a Receiver of a device
        /// </summary>
        /// <param name="data">Data to send</param>
        /// <returns>Task</returns>
        /// <exception cref="System.Exception">When we try to write to the sensor but the device is disconnected</exception>
        public async Task SendData(byte[] data)
        {
            var state = IsBluetoothStateValid();
            if(!state.Success)
            {
                return;
            }

            if(_connectedDevice?.State != DeviceState.Connected)
            {
                throw new System.Exception($"Device {_connectedDevice} not connected");
            }

            await DeviceDataManager.WriteCharacteristic(_receiver, data, false);
        }

        /// <summary>
        /// Function to disconnect form a device
        /// </summary>
        /// <returns>
        /// True if device is disconnected; False when an error occured 
        /// </returns>
        public async Task<bool> DisconnectFromDevice()
        {
            var state = IsBluetoothStateValid();
            if(!state.Success)
            {
                return false;
            }

            try
            {
                await DeviceConnector.DisconnectDevice(_connectedDevice);
                return true;
            }
            catch(System.Exception ex)
            {
                _logger.Error("Error when DisconnectFromDevice : " + ex.Message);
                return false;
            }
        }

        #region Private methods

        private byte[] GetManufacturerData(short identifier)
        {
            List<byte> test = new() { 0x0F, 0x0B };
            test.AddRange(BitConverter.GetBytes(identifier));
            return test.ToArray();
        }

        private short GetIdentifierFromManufacturerData(
                                    DetectedDevice device,
                                    List<short> identifiers)
        {
            foreach (var item in identifiers)
            {
                var manData = GetManufacturerData(item);

                if (device.MatchedManufacturerDataFilter.AsSpan().SequenceEqual(manData))
                {
                    return item;
                }
            }

            return -1;
        }

        /// <summary>
        /// Retrieve every services and characteristics from a BLE device
        /// </summary>
        /// <param name="device">the devise to retrieve services from</param>
        /// <returns>Void</returns>
        /// <exception cref="System.Exception">Raised when the receiver or the transmitter is not correctly configure</exception>
        private async Task GetAndSetCharacteristics(IDevice device)
        {
            var services = await DeviceDataManager.GetServices(device);
            foreach(var service in services)
            {
                var characteristics = await DeviceDataManager.GetCharacteristic(service);
                foreach(var characteristic in characteristics)
                {
                    if(characteristic.Id == System.Guid.Parse(RxCharacteristic))
                    {
                        _receiver = characteristic;
                        _logger.Info("Receiver detected");
                    }
                    else if(characteristic.Id == System.Guid.Parse(TxCharacteristic))
                    {
                        _transmitter = characteristic;
                        _transmitter.ValueUpdated += QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.MessageReceiver.Instance.MessageReceivedFromTransmitter;
                        await _transmitter.StartUpdatesAsync();
                        _logger.Info("Transmitter detected, set and listening");
                    }
                }
            }

            if(_receiver is null || _transmitter is null)
            {
                throw new System.Exception("Receiver or Transmitter is not correctly set, need to retry");
            }
        }

        private async Task DisconnectAfterFailedSetup()
        {
            try
            {
                if(_connectedDevice is not null)
                    await DeviceConnector.DisconnectDevice(_connectedDevice);
            }
            catch(System.Exception ex)
            {
                _logger.Error("Error when disconnecting after failed connection setup : " + ex.Message);
            }
        }

        private void ClearCharacteristics()
        {
            _receiver = null;
            if(_transmitter is not null)
                _transmitter.ValueUpdated -= QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.MessageReceiver.Instance.MessageReceivedFromTransmitter;
            _transmitter = null;
            _logger.Info("Receiver & Transmitter are cleared");
        }

        #endregion
    }

    /// <summary>
    /// Class to represent a BLE device
    /// </summary>
    public class BluetoothDevice
    {
        /// <summary>
        /// Unique BLE device identifier (in real is HA)
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Visible name of BLR device
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Received Signal Strength Indication
        /// </summary>
        public int Rssi { get; set; }

        /// <summary>
        /// BLE specify identifier
        /// </summary>
        public short BleIdentifier { get; set; }

        /// <summary>
        /// Signal strength define from RSSI value
        /// </summary>
        public SignalStrength SignalStrength
        {
            get => DeviceDataManager.GetSignalStrength(Rssi);
        }

        /// <summary>
        /// To string, return Name
        /// </summary>
        /// <returns>Name</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
