/*
 * Wraps the lost device in event args and raises OnDeviceLostConnection with a fixed string as
 * sender; with no subscribers, nothing happens.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.Teldabex.Communication.BLE.DisconnectionManagement;

public class DisconnectionNotifier : IDisconnectionNotifier
{
    public event DeviceLostConnectionHandler OnDeviceLostConnection;
    
    public void NotifyLostConnection(IDevice device)
    {
        OnDeviceLostConnection?.Invoke("DisconnectionNotifier", new LostConnectionEventArgs
        {
            DisconnectedDevice = device
        });
    }
}
