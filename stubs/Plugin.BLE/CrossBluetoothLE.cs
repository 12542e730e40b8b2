// Stands in for Plugin.BLE's CrossBluetoothLE: the entry point to the phone's Bluetooth LE stack (here the simulated one).
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE;

public static class CrossBluetoothLE
{
    private static readonly Lazy<BluetoothLE> Implementation = new(() => new BluetoothLE());

    public static IBluetoothLE Current => Implementation.Value;

    internal static BluetoothLE Simulated => Implementation.Value;
}
