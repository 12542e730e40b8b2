/*
 * Process-wide connection flags shared through static properties, with no synchronization.
 */
namespace QUAVOVIK.Teldabex.Communication.BLE.Logic;

public static class BluetoothDeviceCurrentState
{
    public static bool Connected { get; set; }

    public static bool ReconnectionProcessInProgress { get; set; }
}
