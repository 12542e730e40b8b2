using QUAVOVIK.Teldabex.Domain.Commands;
using System;

namespace QUAVOVIK.Teldabex.App.Models
{
    /// <summary>
    /// Represents a Bluetooth (BLE) device with identifying information and metadata.
    /// </summary>
    public class BleDevice
    {
        /// <summary>
        /// Gets or sets the unique identifier of the BLE device.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the BLE device (optional).
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the path or identifier for the signal image associated with the device.
        /// </summary>
        public string SignalImage { get; set; }
    }
}
