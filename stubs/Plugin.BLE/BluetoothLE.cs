// Stands in for Plugin.BLE's platform IBluetoothLE implementation: the phone's Bluetooth state and its adapter.
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE;

internal sealed class BluetoothLE : IBluetoothLE
{
    public event EventHandler<BluetoothStateChangedArgs> StateChanged;

    /// <summary>
    /// Unlike the platform stack, the state starts as On and changes only through SetState.
    /// </summary>
    public BluetoothState State { get; private set; } = BluetoothState.On;

    public IAdapter Adapter => SimulatedAdapter;

    internal Adapter SimulatedAdapter { get; } = new();

    internal void SetState(BluetoothState newState)
    {
        var oldState = State;
        if (oldState == newState)
        {
            return;
        }

        State = newState;
        StateChanged?.Invoke(this, new BluetoothStateChangedArgs(oldState, newState));
    }
}
