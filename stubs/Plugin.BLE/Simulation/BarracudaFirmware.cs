// Stands in for the Barracuda sensor's firmware (a device that can't be had here): its identity and factory values, its
// user parameters as a dump describes them, the environment and loop teach-ins that writes to the teach-in entries
// (index 8198) move on, loop and factory resets, the loop areas it reports to the viewer and a few event-log records.
namespace Plugin.BLE.Simulation;

public sealed class BarracudaFirmware : SensorFirmware
{
    // Teach-in entries: index 8198, sub-indexes
    private const ushort TeachIn = 8198;
    private const byte StartSub = 1, StatusSub = 2, ProgressSub = 3, CommandSub = 4, LoopSub = 5, LoopTypeSub = 6, BoomSub = 7, EdgeSub = 8;

    // Teach-in statuses and commands (8198/2, 8198/4)
    private const byte Initial = 0x00, Installed = 0x01, WaitingEnvironment = 0x03, LearningEnvironment = 0x04, EdgeWaiting = 0x05,
        EdgePositioning = 0x06, InstallSaving = 0x07, LoopSelector = 0x08, LoopSelected = 0x09, LoopWaiting = 0x0A, LoopLearning = 0x0B,
        LoopSaving = 0x0C, BoomQuestion = 0x0D, BoomDown = 0x0E, BoomUp = 0x0F;
    private const byte Abort = 1, Resume = 2, Cancel = 3;

    private static readonly List<Parameter> Parameters = Table();

    private readonly object _sync = new();
    private bool _boomAnswered, _loopTypeChosen;
    private byte _idle = Initial; // the status an aborted flow goes back to
    private int _flow;

    public override void Start(SimulatedSensor sensor)
    {
        foreach (var p in Parameters)
            sensor.SetValue(p.Index, p.SubIndex, Bytes(p.DataType, p.Factory));
        Set(sensor, 20460, 1, U16, 4);       // software version 4.4, prototype 44
        Set(sensor, 20460, 2, U16, 4);
        Set(sensor, 20460, 3, U16, 44);
        Set(sensor, 20461, 1, U32, 1016001); // software / configuration part numbers, CAN number
        Set(sensor, 20461, 2, U32, 1016002);
        Set(sensor, 20461, 4, U32, 20240117);
        Set(sensor, 20459, 1, U8, 3);
        Set(sensor, 8203, 1, U32, 480);      // operating time (h), supply (0.1 V)
        Set(sensor, 8203, 2, U32, 240);
        Set(sensor, 8199, 1, U16, 250);      // base unit (mm), metric step (x10 mm), imperial step (in)
        Set(sensor, 8199, 2, U16, 25);
        Set(sensor, 8199, 3, U16, 10);
        Set(sensor, 8206, 1, S16, 31);       // temperature
        Set(sensor, 8193, 8, U16, 1000);     // protection loop limits
        Set(sensor, 8193, 9, U16, 2000);
        Set(sensor, 8194, 10, S16, -1000);
        Set(sensor, 8194, 11, S16, -250);
        sensor.SetValue(20462, 1, System.Text.Encoding.ASCII.GetBytes(sensor.Name));
        lock (_eventLog)
        {
            _eventLog.Clear();
            _eventLog.Add(Record(1, 203, 2, 12));  // power low
            _eventLog.Add(Record(1, 402, 5, 3));   // masking
            _eventLog.Add(Record(2, 304, 1, 40));  // communication lost
        }
        lock (_sync)
            SetStatus(sensor, _idle = Initial);
    }

    // Teach-in start and command, factory reset, pre-settings (loop resets)
    public override bool IsAction(ushort index, byte subIndex) => (index, subIndex) is (TeachIn, StartSub) or (TeachIn, CommandSub) or (8195, 1) or (8195, 2);

    public override void OnWrite(SimulatedSensor sensor, ushort index, byte subIndex, byte[] value)
    {
        lock (_sync)
        {
            switch (index, subIndex)
            {
                case (TeachIn, StartSub) when value[0] is 1 or 2: // installation or loop teach-in
                    _boomAnswered = _loopTypeChosen = false;
                    _idle = Status(sensor) is Initial or Installed ? Status(sensor) : _idle;
                    SetStatus(sensor, value[0] == 1 ? WaitingEnvironment : LoopSelector);
                    break;
                case (TeachIn, CommandSub):
                    Command(sensor, value[0]);
                    break;
                case (TeachIn, LoopSub) when Status(sensor) == LoopSelector:
                    SetStatus(sensor, LoopSelected);
                    break;
                case (TeachIn, LoopTypeSub):
                    _loopTypeChosen = true;
                    break;
                case (TeachIn, BoomSub):
                    _boomAnswered = true;
                    break;
                case (8195, 1) when value[0] is >= 1 and <= 6: // factory reset (its types): every parameter back, no teach-in
                    foreach (var p in Parameters)
                        sensor.SetValue(p.Index, p.SubIndex, Bytes(p.DataType, p.Factory));
                    SetStatus(sensor, _idle = Initial);
                    break;
                case (8195, 2) when value[0] is >= 1 and <= 7: // loop reset: 1-3 (saved values 5-6) one loop, 4 (configuration 7) all
                    foreach (var p in Parameters.Where(p => LoopOf(p.Id) is { } loop && (value[0] % 4 == 0 || value[0] == 7 || loop == value[0] % 4)))
                        sensor.SetValue(p.Index, p.SubIndex, Bytes(p.DataType, p.Factory));
                    break;
                case (20467, 11):                     // event log cleared
                    lock (_eventLog)
                        _eventLog.Clear();
                    break;
            }
        }
    }

    public override void FillDumpRecord(SimulatedSensor sensor, byte parameter, byte[] record) =>
        FillDumpRecord(Parameters.FirstOrDefault(x => x.Id == parameter), p => Value(sensor, p.Index, p.SubIndex, p.DataType), record);

    /// <summary>
    /// Area targets: each enabled loop's area (X from its offset over its depth, Y from its offset over its width), and one
    /// car passing along X; a loop the car is on reports a detection. [count (LE)] then 13-byte records.
    /// </summary>
    public override byte[] Targets(SimulatedSensor sensor, ushort command)
    {
        if (command != 0x1793)
            return null;
        short carX = (short)(Environment.TickCount64 / 10 % 6000 - 1000);
        var records = new List<byte[]>();
        for (byte n = 1; n <= 3; n++)
        {
            if (Value(sensor, 8200, n, U8) == 0)
                continue;
            int minX = Value(sensor, 8194, (byte)(2 * n - 1), S16), minY = Value(sensor, 8194, (byte)(2 * n), S16);
            int maxX = minX + Value(sensor, 8193, (byte)(2 * n), U16), maxY = minY + Value(sensor, 8193, (byte)(2 * n - 1), U16);
            bool detected = carX < maxX && carX + 4000 > minX && minY < 1800;
            records.Add(Area(minX, minY, maxX, maxY, (byte)(2 * n - (detected ? 0 : 1))));
        }
        records.Add(Area(carX, 0, carX + 4000, 1800, 9));
        return BitConverter.GetBytes((short)records.Count).Concat(records.SelectMany(r => r)).ToArray();
    }

    private void Command(SimulatedSensor sensor, byte command)
    {
        byte status = Status(sensor);
        if (command == Abort)
        {
            Set(sensor, TeachIn, ProgressSub, U8, 0);
            SetStatus(sensor, _idle);
            return;
        }

        if (command == Cancel)
        {
            SetStatus(sensor, status switch { BoomDown or BoomUp => BoomQuestion, EdgePositioning => EdgeWaiting, LoopLearning => LoopWaiting, _ => status });
            return;
        }

        if (command != Resume)
            return;
        switch (status)
        {
            case WaitingEnvironment:
                Run(sensor, LearningEnvironment, 3000, BoomQuestion, null);
                break;
            case BoomQuestion when _boomAnswered:
                SetStatus(sensor, Value(sensor, TeachIn, BoomSub, U8) == 1 ? BoomDown : EdgeWaiting);
                break;
            case BoomDown:
                SetStatus(sensor, BoomUp);
                break;
            case BoomUp:
                SetStatus(sensor, EdgeWaiting);
                break;
            case EdgeWaiting when Value(sensor, TeachIn, EdgeSub, U8) == 1: // manual edge: the user gives the values
                SetStatus(sensor, InstallSaving);
                break;
            case EdgeWaiting:                                               // the boom edge found: its length and angle
                Run(sensor, EdgePositioning, 2000, InstallSaving, () => { Set(sensor, 8193, 7, U16, 4000); Set(sensor, 8194, 9, S16, 92); });
                break;
            case InstallSaving:
                SetStatus(sensor, _idle = Installed);
                break;
            case LoopSelected when _loopTypeChosen:
                SetStatus(sensor, LoopWaiting);
                break;
            case LoopWaiting:
                Run(sensor, LoopLearning, 2000, LoopSaving, null);
                break;
            case LoopSaving:                                                // the learnt loop is enabled
                Set(sensor, 8200, sensor.ReadValue(TeachIn, LoopSub)[0], U8, 1);
                SetStatus(sensor, _idle);
                break;
        }
    }

    /// <summary>
    /// A step that takes time: the status shows it and the progress (8198/3) rises, then the next status follows,
    /// unless the flow moved on meanwhile (abort, cancel)
    /// </summary>
    private void Run(SimulatedSensor sensor, byte running, int durationMs, byte next, Action done)
    {
        int flow = SetStatus(sensor, running);
        Task.Run(async () =>
        {
            for (int progress = 0; progress <= 100; progress += 10)
            {
                lock (_sync)
                {
                    if (flow != _flow)
                        return;
                    Set(sensor, TeachIn, ProgressSub, U8, progress);
                }
                await Task.Delay(durationMs / 10);
            }

            lock (_sync)
            {
                if (flow != _flow)
                    return;
                done?.Invoke();
                SetStatus(sensor, next);
            }
        });
    }

    private int SetStatus(SimulatedSensor sensor, byte status)
    {
        sensor.SetValue(TeachIn, StatusSub, [status]);
        return ++_flow;
    }

    private static byte Status(SimulatedSensor sensor) => sensor.ReadValue(TeachIn, StatusSub)[0];

    /// <summary>
    /// The stored value of an entry as a number of its type (signed types sign-extended)
    /// </summary>
    private static int Value(SimulatedSensor sensor, ushort index, byte subIndex, byte type)
    {
        byte[] raw = sensor.ReadValue(index, subIndex).Concat(new byte[4]).ToArray();
        return type switch
        {
            U8 => raw[0],
            U16 => BitConverter.ToUInt16(raw),
            S16 => BitConverter.ToInt16(raw),
            _ => BitConverter.ToInt32(raw)
        };
    }

    private static byte[] Area(int minX, int minY, int maxX, int maxY, byte status) =>
        new[] { minX, minY, 0, maxX, maxY, 0 }.SelectMany(v => BitConverter.GetBytes((short)v)).Append(status).ToArray();

    /// <summary>
    /// The loop (1-3) a user parameter belongs to, null for the sensor-wide ones
    /// </summary>
    private static int? LoopOf(byte id) => id switch
    {
        >= 2 and <= 37 => (id - 2) / 12 + 1,
        >= 54 and <= 56 => id - 53,
        >= 61 and <= 75 => (id - 61) / 5 + 1,
        >= 79 and <= 93 => (id - 79) % 3 + 1,
        >= 95 and <= 97 => id - 94,
        _ => null
    };

    /// <summary>
    /// The user parameters (dump id), the entry each is kept in, its check (value range or allowed enum values as a
    /// bit mask) and its factory value. Loop n: entries by the loop's position in each group.
    /// </summary>
    private static List<Parameter> Table()
    {
        var table = new List<Parameter>
        {
            new(0, TeachIn, StartSub, U8, NoCheck, 0, 0, 0),
            new(1, 8192, 1, U8, Values, 0, 0x1F, 2),            // LED intensity: off to 100 %
            new(38, 8196, 11, U8, Values, 0, 0xFF, 2),          // test input response, mode, logic
            new(39, 8196, 10, U8, Values, 0, 0x07, 0),
            new(40, 8196, 6, U8, Values, 0, 0x03, 0),
            new(41, 8195, 1, U8, Values, 0, 0x7E, 0),           // factory reset
            new(44, 8203, 1, U32, NoCheck, 0, 0, 480),          // operating time (h), power supply (0.1 V): a reset keeps them
            new(45, 8203, 2, U32, NoCheck, 0, 0, 240),
            new(47, 20445, 1, U32, Range, 100000, 999999, 123456), // Bluetooth password
            new(57, 8196, 12, U8, Values, 0, 0x03, 0),          // service mode
            new(58, 8193, 7, U16, Range, 1000, 7000, 0),        // boom length
            new(60, 8195, 2, U8, Values, 0, 0xFE, 0),           // pre-settings
            new(76, 8194, 7, S16, Range, -90, 90, 0),           // pitch, roll, yaw angles
            new(77, 8194, 8, S16, Range, -90, 90, 0),
            new(78, 8194, 9, S16, Range, 0, 180, 90),
            new(94, 8200, 52, U8, Values, 0, 0x07, 2),          // background adaptation, boom filter, anti-masking
            new(98, 8200, 56, U8, Values, 0, 0x07, 1),
            new(99, 8200, 57, U8, Values, 0, 0x03, 0),
        };
        for (byte n = 1; n <= 3; n++)
        {
            int j = n - 1;
            table.AddRange(new Parameter[]
            {
                new((byte)(2 + 12 * j), 8200, n, U8, Values, 0, 0x03, n == 1 ? 1 : 0),           // activation
                new((byte)(3 + 12 * j), 8193, (byte)(2 * n), U16, Range, 1000, 7000, 2000),       // depth
                new((byte)(4 + 12 * j), 8193, (byte)(2 * n - 1), U16, Range, 1500, 7000, 3000),   // width
                new((byte)(5 + 12 * j), 8194, (byte)(2 * n - 1), S16, Range, -7000, 4000, n == 3 ? -1000 : 2500 * j), // X offset (loop 3 protects: at the boom)
                new((byte)(6 + 12 * j), 8200, (byte)(18 + n), U8, Values, 0, 0xFF, 0),            // use type
                new((byte)(7 + 12 * j), 8200, (byte)(3 + n), U8, Values, 0, 0x0E, 3 - j),         // detection: motion, presence, protection
                new((byte)(8 + 12 * j), 8196, (byte)(6 + n), U8, Values, 0, 0x07, 2),             // output control
                new((byte)(9 + 12 * j), 8200, (byte)(6 + n), U8, Values, 0, 0x3FF, 0),            // max presence time
                new((byte)(10 + 12 * j), 8200, (byte)(9 + n), U8, Values, 0, 0x3FF, 0),           // min presence time
                new((byte)(11 + 12 * j), 8200, (byte)(12 + n), U8, Values, 0, 0x1F, 2),           // immunity
                new((byte)(12 + 12 * j), 8200, (byte)(15 + n), U8, Values, 0, 0x3FF, 0),          // hold time
                new((byte)(13 + 12 * j), 8196, (byte)(2 + n), U8, Values, 0, 0x1F, 0),            // output logic
                new((byte)(53 + n), 8194, (byte)(2 * n), S16, Range, 0, 7000, 0),                 // Y offset
                new((byte)(78 + n), 8200, (byte)(36 + n), U8, Values, 0, 0x3FF, 0),               // max protection time
                new((byte)(81 + n), 8200, (byte)(39 + n), U8, Values, 0, 0x07, 0),                // direction trigger
                new((byte)(84 + n), 8200, (byte)(42 + n), U8, Range, 0, 255, 0xFF),               // direction: all eight
                new((byte)(87 + n), 8200, (byte)(45 + n), U8, Values, 0, 0x07, 1),                // protective sensitivity
                new((byte)(90 + n), 8200, (byte)(48 + n), U8, Values, 0, 0x3FF, 0),               // max stop time
                new((byte)(94 + n), 8200, (byte)(52 + n), U8, Values, 0, 0x07, 0),                // park mode
            });
            for (byte k = 0; k < 5; k++)                                                          // target types
                table.Add(new((byte)(61 + 5 * j + k), 8200, (byte)(22 + 5 * j + k), U8, Values, 0, 0x03, 1));
        }
        return table;
    }
}
