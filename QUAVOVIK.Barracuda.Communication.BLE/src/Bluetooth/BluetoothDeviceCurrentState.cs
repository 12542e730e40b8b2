namespace QUAVOVIK.Barracuda.Communication.BLE.Bluetooth
{
    public static class BluetoothDeviceCurrentState
    {
        /// <summary>
        /// Connected is set to false at first boot or after a disconnection.
        /// It is only set to true after a first data received.
        /// Shouldn't be set at ConnectToDevice step via bleDevice.State, because it doesn't seem to
        /// tell if the device is really receiving or sending data.
        /// </summary>
        public static bool Connected { get; set; } = false;
        public static bool ReconnectionProcessInProgress { get; set; }
    }
}
