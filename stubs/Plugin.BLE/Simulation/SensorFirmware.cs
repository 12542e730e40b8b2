// Stands in for what a sensor's firmware does of its own (a device that can't be had here): the values it holds from
// the start, what a write sets going, how it describes its parameters in a dump, and its event log.
namespace Plugin.BLE.Simulation;

public abstract class SensorFirmware
{
    /// <summary>
    /// Values the sensor holds before anyone writes (its identity, versions)
    /// </summary>
    public virtual void Start(SimulatedSensor sensor)
    {
    }

    /// <summary>
    /// Called after a GCID write was stored: the firmware reacts (e.g. a teach-in moves on)
    /// </summary>
    public virtual void OnWrite(SimulatedSensor sensor, ushort index, byte subIndex, byte[] value)
    {
    }

    /// <summary>
    /// Fills a dump record ([0] parameter and [1] enabled are set): by default unchecked, not safety-related, zeros
    /// </summary>
    public virtual void FillDumpRecord(SimulatedSensor sensor, byte parameter, byte[] record)
    {
    }

    /// <summary>
    /// Event-log records, 6 bytes each: by default the log is empty
    /// </summary>
    public virtual IEnumerable<byte[]> EventLog(SimulatedSensor sensor) => [];

    /// <summary>
    /// Live targets answer to the command (0x17A2 FMCW, 0x1793 areas), after its [command] [version] header: by default nothing in view
    /// </summary>
    public virtual byte[] Targets(SimulatedSensor sensor, ushort command) => null;
}
