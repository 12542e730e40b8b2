// Stands in for the Teldabex sensor's firmware (a device that can't be had here).
namespace Plugin.BLE.Simulation;

public sealed class TeldabexFirmware : SensorFirmware
{
}
