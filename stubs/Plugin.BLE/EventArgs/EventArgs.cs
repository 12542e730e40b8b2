// Stands in for Plugin.BLE.Abstractions.EventArgs: the arguments of the adapter, characteristic and state events.
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Abstractions.EventArgs;

public class DeviceEventArgs : System.EventArgs
{
    public IDevice Device { get; set; }
}

public class DeviceErrorEventArgs : DeviceEventArgs
{
    public string ErrorMessage { get; set; }
}

public class DeviceBondStateChangedEventArgs : System.EventArgs
{
    public IDevice Device { get; set; }

    public DeviceBondState State { get; set; }
}

public class CharacteristicUpdatedEventArgs : System.EventArgs
{
    public CharacteristicUpdatedEventArgs(ICharacteristic characteristic)
    {
        Characteristic = characteristic;
    }

    public ICharacteristic Characteristic { get; }
}

public class BluetoothStateChangedArgs : System.EventArgs
{
    public BluetoothStateChangedArgs(BluetoothState oldState, BluetoothState newState)
    {
        OldState = oldState;
        NewState = newState;
    }

    public BluetoothState OldState { get; }

    public BluetoothState NewState { get; }
}
