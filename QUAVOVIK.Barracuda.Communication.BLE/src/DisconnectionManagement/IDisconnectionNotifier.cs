/*
 * Pairs the method that reports a lost BLE device with the event subscribers receive.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement
{
    public delegate void DeviceLostConnectionHandler(object source, LostConnectionEventArgs e);

    public interface IDisconnectionNotifier
    {
        void NotifyLostConnection(IDevice device);
        public event DeviceLostConnectionHandler OnDeviceLostConnection;
    }
}
