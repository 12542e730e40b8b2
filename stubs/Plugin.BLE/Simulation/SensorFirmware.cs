// Stands in for what a sensor's firmware does of its own (a device that can't be had here): the values it holds from
// the start, what a write sets going, how it describes its parameters in a dump, and its event log.
namespace Plugin.BLE.Simulation;

public abstract class SensorFirmware
{
    // Data types and check types of a dump record
    protected const byte U8 = 0, U16 = 2, S16 = 3, U32 = 4;
    protected const byte NoCheck = 0, Range = 1, Values = 2;

    /// <summary>
    /// A user parameter (dump id), the entry it is kept in, its check (value range, or allowed enum values as a bit mask)
    /// and its factory value
    /// </summary>
    protected sealed record Parameter(byte Id, ushort Index, byte SubIndex, byte DataType, byte Check, int Min, int Max, int Factory);

    /// <summary>
    /// Event-log records, 6 bytes each: [device] [error (LE)] [count] [days (LE)]
    /// </summary>
    protected readonly List<byte[]> _eventLog = new();

    /// <summary>
    /// Values the sensor holds before anyone writes (its identity, versions)
    /// </summary>
    public virtual void Start(SimulatedSensor sensor)
    {
    }

    /// <summary>
    /// An entry a write sets an action going with (a reset, a teach-in start): as a device's, it keeps no value and reads
    /// back as none (0), and only the values of an action act
    /// </summary>
    public virtual bool IsAction(ushort index, byte subIndex) => false;

    /// <summary>
    /// Called after a GCID write was stored (an action's only handed on): the firmware reacts (e.g. a teach-in moves on)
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
    public virtual IEnumerable<byte[]> EventLog(SimulatedSensor sensor)
    {
        lock (_eventLog)
            return _eventLog.ToList();
    }

    /// <summary>
    /// Live targets answer to the command (0x17A2 FMCW, 0x1793 areas), after its [command] [version] header: by default nothing in view
    /// </summary>
    public virtual byte[] Targets(SimulatedSensor sensor, ushort command) => null;

    /// <summary>
    /// Describes the parameter in a dump record (null: not a parameter of this sensor) with its current value
    /// </summary>
    protected static void FillDumpRecord(Parameter p, Func<Parameter, int> currentValue, byte[] record)
    {
        if (p == null)
        {
            record[1] = 0;
            return;
        }

        record[2] = p.Check;
        record[3] = p.DataType;
        if (p.Check == Values)
            BitConverter.GetBytes((ushort)p.Max).CopyTo(record, 7);
        else if (p.Check == Range)
        {
            BitConverter.GetBytes(p.Min).CopyTo(record, 9);
            BitConverter.GetBytes(p.Max).CopyTo(record, 13);
        }
        BitConverter.GetBytes(p.Factory).CopyTo(record, 17);
        BitConverter.GetBytes(currentValue(p)).CopyTo(record, 21);
    }

    protected static void Set(SimulatedSensor sensor, ushort index, byte subIndex, byte type, int value) => sensor.SetValue(index, subIndex, Bytes(type, value));

    protected static byte[] Bytes(byte type, int value) => type switch
    {
        U8 => [(byte)value],
        U16 or S16 => BitConverter.GetBytes((short)value),
        _ => BitConverter.GetBytes(value)
    };

    protected static byte[] Record(byte device, ushort error, byte count, ushort days) =>
        new[] { device }.Concat(BitConverter.GetBytes(error)).Append(count).Concat(BitConverter.GetBytes(days)).ToArray();
}
