/*
 * Starts listening; reconnects a device by id and name, reporting success.
 */
namespace QUAVOVIK.Teldabex.Communication.BLE.Interfaces;

public interface IBluetoothReconnector
{
    void StartListening();
    
    Task<bool> Reconnection(Guid deviceId, string deviceName);
}
