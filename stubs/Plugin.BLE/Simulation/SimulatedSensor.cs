// Stands in for the sensor's firmware (a device that can't be had here): it decodes each request with the project's
// protocol library, keeps one value per object-dictionary entry (index, sub-index) so that what is written is read back
// (but for the firmware's action entries), and answers dump, event-log, target and boot-loader requests plainly. One
// handler per request kind.
using System.IO;
using QUAVOVIK.Communication.Protocol;
using QUAVOVIK.Communication.Protocol.BootLoader;
using QUAVOVIK.Communication.Protocol.BootLoader.Message;
using QUAVOVIK.Communication.Protocol.Checksum;
using QUAVOVIK.Communication.Protocol.Command;
using QUAVOVIK.Communication.Protocol.Gcid;

namespace Plugin.BLE.Simulation;

public sealed class SimulatedSensor
{
    // Commands: first two bytes (LE) of a payload
    private const ushort GcidCommand = 0x0000;
    private const ushort MultiReadCommand = 0x0043;
    private const ushort DumpCommand = 0x004B;
    private const ushort EventLogCommand = 0x004C;
    private const ushort FmcwTargetsCommand = 0x17A2;
    private const ushort AreaTargetsCommand = 0x1793;

    private const byte AnswerVersion = 0x01;
    private const int DumpRecordSize = 33;
    private const int UnknownCommandSpecifier = 0x1E;

    // Value of an entry never written: zeros, as wide as the widest value the apps read (UInt32)
    private static readonly byte[] DefaultValue = new byte[4];

    private readonly Dictionary<(ushort Index, byte SubIndex), byte[]> _values = new();
    private readonly ProtocolDecoder _decoder = new();
    private readonly ProtocolEncoder _encoder = new(new ProtocolEncoderOptions
        { ProtocolVersion = 0x2, DeviceAddress = 0x00, ReservedChannel = 0x00, ChecksumType = ChecksumType.ShortCRC });

    internal SimulatedSensor(string name, short productId, Guid id, int rssi, SensorFirmware firmware)
    {
        Name = name;
        Firmware = firmware;
        ProductId = productId;
        // Manufacturer data: company 0x0B0F then the product id, both little-endian
        Device = new SimulatedDevice(this, id, name, rssi, new byte[] { 0x0F, 0x0B }.Concat(BitConverter.GetBytes(productId)).ToArray());
        firmware.Start(this);
    }

    /// <summary>
    /// What the sensor's firmware does of its own: its identity values, the flows a write starts, its dump and log
    /// </summary>
    public SensorFirmware Firmware { get; }

    public Guid Id => Device.Id;

    public string Name { get; }

    public short ProductId { get; }

    internal SimulatedDevice Device { get; }

    /// <summary>
    /// Sets the value of an object-dictionary entry, as the firmware holds it (e.g. its version)
    /// </summary>
    public void SetValue(ushort index, byte subIndex, byte[] value)
    {
        lock (_values)
        {
            _values[(index, subIndex)] = value.ToArray();
        }
    }

    /// <summary>
    /// Answer frame to a request frame, or null when the sensor does not answer it
    /// </summary>
    internal byte[] HandleFrame(byte[] frame)
    {
        if (frame.AsSpan().StartsWith(BootLoaderProtocolEncoder.Magic))
        {
            return HandleBootLoader(frame);
        }

        try
        {
            byte[] payload = _decoder.DecodePayload(frame);
            return payload.Length < 2 ? null : BitConverter.ToUInt16(payload, 0) switch
            {
                GcidCommand => HandleGcid(frame),
                MultiReadCommand => HandleMultiRead(payload),
                DumpCommand => HandleDump(payload),
                EventLogCommand => HandleEventLog(payload),
                FmcwTargetsCommand or AreaTargetsCommand => HandleTargets(payload),
                _ => null
            };
        }
        catch (InvalidDataException)
        {
            return null; // corrupted frame: no answer
        }
    }

    /// <summary>
    /// GCID read or write of one entry; the answer echoes the entry
    /// </summary>
    private byte[] HandleGcid(byte[] frame)
    {
        CommandResponse request = _decoder.DecodeGcidPayload(frame);
        CommandRequest answer = new() { Type = request.Type, Index = request.Index, SubIndex = request.SubIndex };
        switch (request.Type)
        {
            case GcidCommandType.Read:
                answer.Data = ReadValue(request.Index, request.SubIndex);
                break;
            case GcidCommandType.Write:
                if (!Firmware.IsAction(request.Index, request.SubIndex))
                    SetValue(request.Index, request.SubIndex, request.Data);
                Firmware.OnWrite(this, request.Index, request.SubIndex, request.Data);
                break;
            default:
                answer.Type = GcidCommandType.Abort;
                answer.Data = BitConverter.GetBytes(UnknownCommandSpecifier);
                break;
        }

        return _encoder.EncodeWithGcid(answer);
    }

    /// <summary>
    /// [43 00 05 00] then [index (LE)] [sub-index] per entry; answered entry by entry as GcidDecoder.DecodeOD reads them
    /// </summary>
    private byte[] HandleMultiRead(byte[] payload)
    {
        List<byte> answer = payload.Take(4).ToList();
        for (int offset = 4; offset + 3 <= payload.Length; offset += 3)
        {
            byte[] value = ReadValue(BitConverter.ToUInt16(payload, offset), payload[offset + 2]);
            answer.AddRange(payload.Skip(offset).Take(3));
            answer.Add((byte)GcidCommandType.Read);
            answer.Add((byte)value.Length);
            answer.AddRange(value);
        }

        return _encoder.Encode(answer.ToArray());
    }

    /// <summary>
    /// [4B 00] [user parameter]... answered [4B 00] [01] then a 33-byte record per user parameter:
    /// [0] parameter, [1] enabled, [2] check type, [3] data type, [4] safety, [5] pending, [6] dip, [7-8] enabled values,
    /// [9-12] min, [13-16] max, [17-20] factory value, [21-24] current value, [25-28] pending value, [29-32] preset.
    /// The firmware fills each record.
    /// </summary>
    private byte[] HandleDump(byte[] payload)
    {
        List<byte> answer = new() { payload[0], payload[1], AnswerVersion };
        foreach (byte parameter in payload.Skip(2))
        {
            byte[] record = new byte[DumpRecordSize];
            record[0] = parameter;
            record[1] = 1;
            Firmware.FillDumpRecord(this, parameter, record);
            answer.AddRange(record);
        }

        return _encoder.Encode(answer.ToArray());
    }

    /// <summary>
    /// [4C 00] answered [4C 00] [01] then the firmware's 6-byte records (device, error id, count, days)
    /// </summary>
    private byte[] HandleEventLog(byte[] payload)
    {
        return _encoder.Encode(new byte[] { payload[0], payload[1], AnswerVersion }.Concat(Firmware.EventLog(this).SelectMany(r => r)).ToArray());
    }

    /// <summary>
    /// Live targets (FMCW: count at [6], size at [7]; areas: count at [3-4]) as the firmware sees them, by default nothing in view
    /// </summary>
    private byte[] HandleTargets(byte[] payload)
    {
        byte[] targets = Firmware.Targets(this, BitConverter.ToUInt16(payload, 0)) ?? new byte[5];
        return _encoder.Encode(new byte[] { payload[0], payload[1], AnswerVersion }.Concat(targets).ToArray());
    }

    /// <summary>
    /// Boot-loader request [BE AB 12 34] [version] [length] [command] [CRC]: each command succeeds
    /// </summary>
    private byte[] HandleBootLoader(byte[] frame)
    {
        if (frame.Length < BootLoaderProtocolEncoder.HeaderSize + 3 || !ChecksumCalculator.IsValid(ChecksumType.ShortCRC, frame))
        {
            return null;
        }

        List<byte> answer = frame.Take(5).ToList();
        answer.AddRange(BitConverter.GetBytes((ushort)(BootLoaderProtocolEncoder.HeaderSize + 4)));
        answer.Add(frame[BootLoaderProtocolEncoder.HeaderSize]);
        answer.Add((byte)BootLoaderResponseStatus.Success);
        answer.AddRange(ChecksumCalculator.Compute(ChecksumType.ShortCRC, answer.ToArray()));
        return answer.ToArray();
    }

    internal byte[] ReadValue(ushort index, byte subIndex)
    {
        lock (_values)
        {
            return _values.TryGetValue((index, subIndex), out byte[] value) ? value : DefaultValue;
        }
    }
}
