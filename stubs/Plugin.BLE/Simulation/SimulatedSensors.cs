// Stands in for the sensors around the phone (devices that can't be had here): one Barracuda and one Teldabex sensor,
// and what a host or a test does to them: set a value, drop a connection, switch the phone's Bluetooth.
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Simulation;

public static class SimulatedSensors
{
    /// <summary>
    /// Barracuda sensor: product id 2 (Barracuda app scans for it)
    /// </summary>
    public static SimulatedSensor Barracuda { get; } = new("Barracuda", 2, Guid.Parse("0b0f0002-0000-0000-0000-000000000001"), -45, new BarracudaFirmware());

    /// <summary>
    /// Teldabex "inside" sensor: product id 0x1001 (bytes 01 10; Teldabex app scans for 1, 0x1001 and 0x2001)
    /// </summary>
    public static SimulatedSensor Teldabex { get; } = new("Teldabex", 0x1001, Guid.Parse("0b0f1001-0000-0000-0000-000000000001"), -60, new TeldabexFirmware());

    public static IReadOnlyList<SimulatedSensor> All { get; } = new[] { Barracuda, Teldabex };

    /// <summary>
    /// The sensor goes out of range: the adapter reports the connection as lost
    /// </summary>
    public static void DropConnection(SimulatedSensor sensor) => CrossBluetoothLE.Simulated.SimulatedAdapter.LoseConnection(sensor.Device);

    /// <summary>
    /// The phone's Bluetooth changes state (e.g. Off): reported through IBluetoothLE.StateChanged
    /// </summary>
    public static void SetBluetoothState(BluetoothState state) => CrossBluetoothLE.Simulated.SetState(state);
}
