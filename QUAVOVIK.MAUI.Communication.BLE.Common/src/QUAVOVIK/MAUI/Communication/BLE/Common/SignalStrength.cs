/*
 * Five RSSI bands from VeryLow to VeryHigh, plus None and four alias names.
 */
namespace QUAVOVIK.MAUI.Communication.BLE.Common
{
    public enum SignalStrength
    {
        None,
        VeryLow,
        Low,
        Medium,
        High,
        VeryHigh,
        Bad = Low,
        Weak = Medium,
        Good = High,
        Excellent = VeryHigh
    }
}
