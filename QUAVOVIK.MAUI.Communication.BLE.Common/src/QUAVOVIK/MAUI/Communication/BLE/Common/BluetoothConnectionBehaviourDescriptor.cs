using QUAVOVIK.MAUI.Communication.BLE.Common;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace QUAVOVIK.MAUI.Communication.BLE.Common
{
    public abstract class BluetoothConnectionBehaviourDescriptor
    {
        public void Initialize()
        {
            var adapter = CrossBluetoothLE.Current.Adapter;
            adapter.DeviceConnected += OnDeviceConnected;
            adapter.DeviceDisconnected += OnDeviceDisconnected;
            adapter.DeviceConnectionLost += OnDeviceConnectionLost;
        }
        
        // These will be called by the OS when connected and when disconnected from a device. Handle it however you want.
        public virtual void OnDeviceConnected(object sender, DeviceEventArgs e) {}

        public virtual void OnDeviceDisconnected(object sender, DeviceEventArgs e) {}

        public virtual void OnDeviceConnectionLost(object sender, DeviceErrorEventArgs e) {}
    }
}
