// Stands in for the Teldabex sensor's firmware (a device that can't be had here): its identity and factory values, its
// user parameters as a dump describes them, the automatic, manual, door and virtual-button teach-ins that writes to the
// teach-in entries (index 8198) move on, partial and factory resets and a few event-log records.
// QUAVOVIK_TELDABEX_FIRMWARE (a number) gives the firmware version it reports (default 97; below 84 the app refuses it).
namespace Plugin.BLE.Simulation;

public sealed class TeldabexFirmware : SensorFirmware
{
    // Teach-in entries: index 8198, sub-indexes (virtual buttons 1-4: statuses at 6-9)
    private const ushort TeachIn = 8198;
    private const byte StartSub = 1, StatusSub = 2, CommandSub = 3, ButtonSub = 4, FirstButtonStatusSub = 6;

    // Teach-in types, statuses and commands
    private const byte Auto = 1, Manual = 2, Door = 4;
    private const byte Pending = 0, InProgress = 1, Success = 2, LeftThreshold = 3, LeftWall = 4, RightThreshold = 5, RightWall = 6, DoorTeachIn = 34;
    private const byte Abort = 1, Confirm = 2, End = 4;
    private const byte ButtonDisabled = 0, ButtonWaitingPosition = 3;

    // Door widths (mm, index 8194): the manual teach-in asks for them one after the other
    private const byte LeftSafety = 4, LeftOpening = 8, RightSafety = 6, RightOpening = 9;

    private static readonly List<Parameter> Parameters = Table();

    private readonly object _sync = new();
    private byte _statusBeforeFlow;
    private int _flow;

    public override void Start(SimulatedSensor sensor)
    {
        foreach (var p in Parameters)
            sensor.SetValue(p.Index, p.SubIndex, Bytes(p.DataType, p.Factory));
        int version = int.TryParse(Environment.GetEnvironmentVariable("QUAVOVIK_TELDABEX_FIRMWARE"), out int v) ? v : 97;
        Set(sensor, 20460, 1, U16, version / 10);  // software version, revision, prototype
        Set(sensor, 20460, 2, U16, version % 10);
        Set(sensor, 20460, 3, U16, version);
        Set(sensor, 8201, 4, U8, 16);              // interface: Teldabex H
        Set(sensor, 8194, 10, S16, -4000);         // installation range, left (negative) and right (mm)
        Set(sensor, 8194, 11, S16, 4000);
        Set(sensor, 8204, 1, U8, 0);               // DIP switches present: none; their setting confirmed
        Set(sensor, 20435, 3, U8, 1);
        sensor.SetValue(20462, 1, System.Text.Encoding.ASCII.GetBytes(sensor.Name));
        lock (_eventLog)
        {
            _eventLog.Clear();
            _eventLog.Add(Record(1, 7, 2, 12));    // tilt error
            _eventLog.Add(Record(1, 11, 1, 30));   // motor error
            _eventLog.Add(Record(2, 14, 4, 3));    // teach-in timeout
        }
        lock (_sync)
            SetStatus(sensor, TeachIn, StatusSub, Pending);
    }

    // Teach-in start, command and virtual buttons, reset type, tilt motor action
    public override bool IsAction(ushort index, byte subIndex) =>
        (index, subIndex) is (TeachIn, StartSub) or (TeachIn, CommandSub) or (TeachIn, ButtonSub) or (8195, 1) or (8195, 3);

    public override void OnWrite(SimulatedSensor sensor, ushort index, byte subIndex, byte[] value)
    {
        lock (_sync)
        {
            byte status = Value(sensor, TeachIn, StatusSub);
            switch (index, subIndex)
            {
                case (TeachIn, StartSub) when value[0] is Auto or Manual or Door:
                    _statusBeforeFlow = status is InProgress or >= LeftThreshold and <= RightWall ? _statusBeforeFlow : status;
                    // Manual: first the learning of the sensor's position, then the door widths one by one
                    Run(sensor, TeachIn, StatusSub, InProgress, value[0] == Manual ? 1500 : 2500, value[0] == Manual ? LeftThreshold : Success, null);
                    break;
                case (TeachIn, CommandSub) when value[0] == Abort:
                    SetStatus(sensor, TeachIn, StatusSub, _statusBeforeFlow);
                    for (byte sub = FirstButtonStatusSub; sub < FirstButtonStatusSub + 4; sub++)
                        if (Value(sensor, TeachIn, sub) is InProgress or ButtonWaitingPosition)
                            sensor.SetValue(TeachIn, sub, [ButtonDisabled]);
                    break;
                case (TeachIn, CommandSub) when value[0] is Confirm or End:
                    SetStatus(sensor, TeachIn, StatusSub, Success);
                    break;
                case (TeachIn, ButtonSub) when value[0] is >= 1 and <= 8:
                    byte button = (byte)(FirstButtonStatusSub + (value[0] - 1) / 2);
                    if (value[0] % 2 == 0)
                        SetStatus(sensor, TeachIn, button, ButtonDisabled);
                    else // learning, then the user stands at the button's place, then the place is kept
                        Run(sensor, TeachIn, button, InProgress, 1000, ButtonWaitingPosition,
                            () => Run(sensor, TeachIn, button, ButtonWaitingPosition, 2500, Success, null));
                    break;
                case (8194, LeftSafety) when status == LeftThreshold:
                case (8194, LeftOpening) when status == LeftWall:
                case (8194, RightSafety) when status == RightThreshold:
                    SetStatus(sensor, TeachIn, StatusSub, (byte)(status + 1));
                    break;
                case (8194, RightOpening) when status == RightWall:
                    Run(sensor, TeachIn, StatusSub, InProgress, 2500, Success, null);
                    break;
                case (8195, 1) when value[0] is >= 1 and <= 3: // reset: factory, every value back; partial (1), the settings back and the door to learn again
                    foreach (var p in Parameters.Where(p => value[0] != 1 || p.Check != NoCheck && p.Index is not (TeachIn or 8194)))
                        sensor.SetValue(p.Index, p.SubIndex, Bytes(p.DataType, p.Factory));
                    if (value[0] == 1)
                        SetStatus(sensor, TeachIn, StatusSub, DoorTeachIn);
                    else
                        Start(sensor);
                    break;
                case (20467, 11): // event log cleared
                    lock (_eventLog)
                        _eventLog.Clear();
                    break;
            }
        }
    }

    public override void FillDumpRecord(SimulatedSensor sensor, byte parameter, byte[] record) =>
        FillDumpRecord(Parameters.FirstOrDefault(x => x.Id == parameter), p =>
        {
            byte[] raw = sensor.ReadValue(p.Index, p.SubIndex).Concat(new byte[4]).ToArray();
            return p.DataType == S16 ? BitConverter.ToInt16(raw) : BitConverter.ToInt32(raw);
        }, record);

    /// <summary>
    /// A step that takes time: the entry shows the running status, then the next one follows (and the action after it),
    /// unless the flow moved on meanwhile (abort, another write)
    /// </summary>
    private void Run(SimulatedSensor sensor, ushort index, byte subIndex, byte running, int durationMs, byte next, Action then)
    {
        int flow = SetStatus(sensor, index, subIndex, running);
        Task.Run(async () =>
        {
            await Task.Delay(durationMs);
            lock (_sync)
            {
                if (flow != _flow)
                    return;
                SetStatus(sensor, index, subIndex, next);
                then?.Invoke();
            }
        });
    }

    private int SetStatus(SimulatedSensor sensor, ushort index, byte subIndex, byte status)
    {
        sensor.SetValue(index, subIndex, [status]);
        return ++_flow;
    }

    private static byte Value(SimulatedSensor sensor, ushort index, byte subIndex) => sensor.ReadValue(index, subIndex)[0];


    /// <summary>
    /// The user parameters (dump id), the entry each is kept in, its check (value range, or allowed enum values as a bit
    /// mask) and its factory value
    /// </summary>
    private static List<Parameter> Table() =>
    [
        new(1, 8200, 2, U8, Values, 0, 0x0007, 0),       // look-through suppression
        new(2, 8200, 3, U8, Values, 0, 0x03FE, 5),       // bad-weather immunity
        new(3, 8200, 4, U8, Values, 0, 0x03FF, 2),       // minimum object size
        new(4, 8192, 5, U8, Values, 0, 0x03FE, 1),       // horizontal uncovered zone
        new(5, 8200, 9, U8, Values, 0, 0x0003, 0),       // small object detection (fog filter)
        new(6, 8198, 5, U8, Values, 0, 0x0003, 1),       // background
        new(7, 8196, 7, U8, Values, 0, 0x000E, 1),       // output 1 and 2 configuration
        new(8, 8196, 8, U8, Values, 0, 0x000E, 1),
        new(9, 8200, 5, U8, Values, 0, 0x0007, 1),       // activated area
        new(10, 8196, 15, U8, Values, 0, 0x0007, 0),     // aux bistable, external monitorings, output bistables
        new(11, 8196, 3, U8, Values, 0, 0x0007, 0),
        new(12, 8196, 4, U8, Values, 0, 0x0007, 0),
        new(14, 8196, 12, U8, Values, 0, 0x0007, 0),
        new(15, 8196, 13, U8, Values, 0, 0x0007, 0),
        new(16, 8199, 1, U8, Range, 1, 2, 1),            // radar field shape, size
        new(17, 8199, 2, U8, Values, 0, 0x03FF, 5),
        new(18, 8196, 9, U8, Values, 0, 0x007E, 1),      // opening output configuration
        new(19, 8199, 3, U8, Values, 0, 0x03FE, 5),      // radar immunity, direction, hold time
        new(20, 8199, 4, U8, Values, 0, 0x01FF, 1),
        new(21, 8199, 6, U8, Values, 0, 0x03FF, 1),
        new(22, 8196, 19, U8, Values, 0, 0x00FE, 1),     // opening condition
        new(24, 8199, 9, U8, Values, 0, 0x03FF, 0),      // radar second field size
        new(26, 8196, 14, U8, Values, 0, 0x0007, 0),
        new(27, 8199, 8, U8, Values, 0, 0x0002, 1),      // radar teach-in
        new(29, 8196, 20, U8, Values, 0, 0x03FF, 0),     // bell hold time
        new(31, 8195, 1, U8, Values, 0, 0x000E, 0),      // reset type (partial, full, factory)
        new(32, 8199, 11, U8, Values, 0, 0x000F, 0),     // radar door standstill filter
        new(33, 20467, 11, U8, NoCheck, 0, 0, 0),        // event log reset
        new(34, TeachIn, StartSub, U8, Values, 0, 0x0016, 0),
        new(35, 8192, 8, U8, NoCheck, 0, 0, 1),          // door type (read only)
        new(36, 8193, 1, U16, NoCheck, 0, 0, 0),         // output delay time
        new(42, 8196, 16, U8, Values, 0, 0x0003, 0),     // service mode
        new(44, 8199, 12, U8, Values, 0, 0x0003, 0),     // radar function preset
        new(45, 8194, 1, S16, NoCheck, 0, 0, 0),         // motor counts (pitch, roll, yaw)
        new(46, 8195, 3, U8, Values, 0, 0x007F, 0),      // tilt motor action
        new(47, 8194, 2, S16, NoCheck, 0, 0, 0),
        new(48, 8194, 3, S16, NoCheck, 0, 0, 0),
        new(50, 8195, 2, U8, Values, 0, 0x000E, 1),      // presetting type
        new(51, 8453, 1, U8, Values, 0, 0x0003, 0),      // safety restart delay
        new(52, 8203, 1, U32, NoCheck, 0, 0, 1250),      // operating time (h), supply (0.1 V)
        new(53, 8203, 2, U32, NoCheck, 0, 0, 240),
        new(54, 20461, 4, U32, NoCheck, 0, 0, 20250311), // CAN number
        new(55, 20445, 1, U32, Range, 100000, 999999, 123456), // Bluetooth password
        new(56, 20461, 1, U32, NoCheck, 0, 0, 2016001),  // software part number; versions (set at start); configuration
        new(57, 20460, 1, U16, NoCheck, 0, 0, 0),
        new(58, 20460, 2, U16, NoCheck, 0, 0, 0),
        new(59, 20461, 2, U32, NoCheck, 0, 0, 2016002),
        new(60, 20459, 1, U8, NoCheck, 0, 0, 3),
        new(61, 20460, 3, U16, NoCheck, 0, 0, 0),
        new(63, 8199, 38, U8, Values, 0, 0x001F, 0),     // curtain active state
        new(64, 8196, 21, U8, Values, 0, 0x03FF, 0),     // aux output condition
        new(65, 8194, 4, S16, Range, -4500, 0, -1000),   // left widths (negative), right widths
        new(66, 8194, 6, S16, Range, 0, 4500, 1000),
        new(67, 8194, 5, S16, Range, -4500, 0, -500),
        new(68, 8194, 7, S16, Range, 0, 4500, 500),
        new(69, 8194, 8, S16, Range, -4500, 0, -300),
        new(70, 8194, 9, S16, Range, 0, 4500, 300),
        new(71, 8196, 24, U8, Values, 0, 0x000F, 0),     // output triggers
        new(72, 8196, 25, U8, Values, 0, 0x000F, 0),
        new(73, 8196, 26, U8, Values, 0, 0x000F, 0),
        new(74, 8192, 7, U8, Values, 0, 0x03FE, 1),      // vertical uncovered zone
        new(79, 8200, 8, U8, Values, 0, 0x0003, 0),      // auto factory reset
        new(85, 8196, 5, U8, Values, 0, 0x0003, 0),      // external monitoring logics, pulse polarities
        new(86, 8196, 6, U8, Values, 0, 0x0003, 0),
        new(87, 8196, 11, U8, Values, 0, 0x0006, 1),
        new(88, 8196, 17, U8, Values, 0, 0x0006, 1),
        new(89, 8196, 18, U8, Values, 0, 0x03FF, 0),     // current output power
        new(90, 8200, 7, U8, Values, 0, 0x03FE, 1),      // presence time
        new(91, 8204, 2, U8, NoCheck, 0, 0, 0),          // DIP switches
        new(92, 8196, 10, U8, Values, 0, 0x0006, 1),     // aux output configuration
        new(93, 8219, 8, U8, Values, 0, 0x0003, 0),      // kit mode
        new(94, 8200, 10, U8, Values, 0, 0x000E, 1),     // background adaptation
        new(95, 8192, 9, U8, NoCheck, 0, 0, 0),          // mounting side (read only)
    ];
}
