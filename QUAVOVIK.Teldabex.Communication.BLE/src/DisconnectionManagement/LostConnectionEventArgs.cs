/*
 * Handler signature and payload carrying the device whose connection was lost, which may be null.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.Teldabex.Communication.BLE.DisconnectionManagement;

public delegate void DeviceLostConnectionHandler(object source, LostConnectionEventArgs e);

public class LostConnectionEventArgs : EventArgs
{
    public IDevice DisconnectedDevice { get; set; }
}
