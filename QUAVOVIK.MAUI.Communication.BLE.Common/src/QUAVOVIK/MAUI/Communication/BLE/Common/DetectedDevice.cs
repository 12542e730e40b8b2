/*
 * Pairs a discovered device with the manufacturer-data prefix that selected it.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.MAUI.Communication.BLE.Common
{
    public class DetectedDevice
    {
        public IDevice Device { get; set; }
        public byte[] MatchedManufacturerDataFilter { get; set; }
    }
}
