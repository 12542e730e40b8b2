using System.Collections.Generic;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report
{
    /// <summary>
    /// Report when try to find devices
    /// </summary>
    public class FindDevicesReport
    {
        /// <summary>
        /// List of found devices
        /// </summary>
        public List<BluetoothDevice> FoundDevices { get; set; } = new();

        /// <summary>
        /// Log return by native Find devices function
        /// </summary>
        public List<string> Logs { get; set; }
    }
}
