// Stands in for the Barracuda sensor's firmware (a device that can't be had here).
namespace Plugin.BLE.Simulation;

public sealed class BarracudaFirmware : SensorFirmware
{
}
