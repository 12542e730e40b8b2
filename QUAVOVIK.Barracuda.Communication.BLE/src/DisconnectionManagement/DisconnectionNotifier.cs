/*
 * Turns a lost-connection call into the OnDeviceLostConnection event, with the class name as
 * source and the device in the args.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement
{
    public class DisconnectionNotifier : IDisconnectionNotifier
    {
        public event DeviceLostConnectionHandler OnDeviceLostConnection;

        public void NotifyLostConnection(IDevice device)
        {
            // With no subscribers, the null-conditional call makes this a no-op.
            OnDeviceLostConnection?.Invoke(
                nameof(DisconnectionNotifier),
                new LostConnectionEventArgs { DisconnectedDevice = device });
        }
    }
}
