/*
 * Logs the Plugin.BLE connect, disconnect and connection-lost callbacks, using the device name
 * when there is one. Only a lost connection goes further: it is passed to the injected
 * disconnection notifier, which raises its own event for subscribers. Initialization is reachable
 * only through the interface and hands straight to the base class.
 */
using QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement;
using QUAVOVIK.Barracuda.Communication.BLE.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common;
using MetroLog;
using Plugin.BLE.Abstractions.EventArgs;

namespace QUAVOVIK.Barracuda.Communication.BLE.Bluetooth
{
    public class BluetoothConnectionBehaviour : BluetoothConnectionBehaviourDescriptor, IBluetoothConnectionBehaviour
    {
        private readonly IDisconnectionNotifier _disconnectionNotifier;
        private readonly ILogger _logger = LoggerFactory.GetLogger("BluetoothConnectionBehaviour");

        public BluetoothConnectionBehaviour(IDisconnectionNotifier disconnectionNotifier)
        {
            _disconnectionNotifier = disconnectionNotifier;
        }

        public override void OnDeviceConnected(object sender, DeviceEventArgs e)
        {
            _logger.Debug("Device connected : " + e.Device?.Name);
        }

        /// <summary>
        /// An ordinary disconnect is only logged and never reaches the notifier, so subscribers
        /// hear only about lost connections.
        /// </summary>
        public override void OnDeviceDisconnected(object sender, DeviceEventArgs e)
        {
            _logger.Debug("Device disconnected : " + e.Device?.Name);
        }

        public override void OnDeviceConnectionLost(object sender, DeviceErrorEventArgs e)
        {
            _logger.Debug("Device lost : " + e.Device?.Name);

            _disconnectionNotifier.NotifyLostConnection(e.Device);
        }

        /// <summary>
        /// Explicit implementation, so it can only be called through an
        /// IBluetoothConnectionBehaviour reference.
        /// </summary>
        void IBluetoothConnectionBehaviour.Initialize()
        {
            base.Initialize();
        }
    }
}
