/*
 * Contract for reporting a lost device and subscribing to those reports.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.Teldabex.Communication.BLE.DisconnectionManagement;

public interface IDisconnectionNotifier
{
    void NotifyLostConnection(IDevice device);
    
    
    event DeviceLostConnectionHandler OnDeviceLostConnection;
}
