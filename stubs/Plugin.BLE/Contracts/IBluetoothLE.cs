// Stands in for Plugin.BLE.Abstractions.Contracts.IBluetoothLE and BluetoothState: the phone's Bluetooth LE stack.
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions.Contracts;

public enum BluetoothState
{
    Unknown,
    Unavailable,
    Unauthorized,
    TurningOn,
    On,
    TurningOff,
    Off
}

public interface IBluetoothLE
{
    event EventHandler<BluetoothStateChangedArgs> StateChanged;

    BluetoothState State { get; }

    IAdapter Adapter { get; }
}
