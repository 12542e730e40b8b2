using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth
{
    /// <summary>
    /// Interface offering different methods to interact with a BLE device.
    /// </summary>
    public interface IBluetoothCommunicator
    {
        #region Common methods

        /// <summary>
        /// Find, via BLE, device around the device
        /// </summary>
        /// <param name="deviceIdentifier">Manufacturer ID (corresponding to the device's nimble object)</param>
        /// <param name="scanTimeoutInMs">Scan timeout (default 5s)</param>
        /// <returns>List of matching BLE devices found, enriched with signal strength (Rssi)</returns>
        /// <exception cref="Exception">Raised when scanning has already started</exception>
        Task<FindDevicesReport> FindDevices(short deviceIdentifier, int scanTimeoutInMs = 5000);

        /// <summary>
        /// Find, via BLE, device around the device
        /// </summary>
        /// <param name="deviceIdentifiers">Manufacturer ID (corresponding to the device's nimble object)</param>
        /// <param name="scanTimeoutInMs">Scan timeout (default 5s)</param>
        /// <returns>Find, via BLE, device around the device</returns>
        /// <exception cref="Exception">Raised when scanning has already started</exception>
        Task<FindDevicesReport> FindDevices(List<short> deviceIdentifiers, int scanTimeoutInMs = 5000);

        /// <summary>
        /// Connect to a BLE device
        /// </summary>
        /// <param name="deviceId">Unique device ID</param>
        /// <returns>True if connection is done</returns>
        Task<ConnectionReport> ConnectToDevice(Guid deviceId, int timeoutInMs = 30000);


        /// <summary>
        /// Retrieve the current BLE connection state.
        /// </summary>
        /// <returns>
        /// True if the device is connected; otherwise, false.
        /// </returns>
        bool IsDeviceConnected();

        /// <summary>
        /// Send data to the device
        /// </summary>
        /// <param name="data">data to send</param>
        Task SendData(byte[] data);

        /// <summary>
        /// Function to disconnect form a device
        /// </summary>
        /// <returns>
        /// True if device is disconnected; False when an error occured
        /// </returns>
        Task<bool> DisconnectFromDevice();

        /// <summary>
        /// Check if OS do not have any issues with Bluetooth
        /// </summary>
        /// <returns>If valid, state of permission, Bluetooth on/off</returns>
        BluetoothStateReport IsBluetoothStateValid();

        #endregion
    }
}
