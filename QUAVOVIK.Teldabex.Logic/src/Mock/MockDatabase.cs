/*
 * Keeps device command values in memory, keyed by CommandType, for a mock device. The static
 * constructor fills a fixed seed table, copies it into a live table, and warns when a readable
 * command has no seed. GetData reads the live table and converts the stored object to the type the
 * caller asks for. UpdateData overwrites entries, and a write to FactoryResetApply or a call to
 * Reset rebuilds the live table from the seeds. All state is static and shared by every caller.
 */
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Logic.Commands;

namespace QUAVOVIK.Teldabex.Logic.Mock;

public static class MockDatabase
{
    /// <summary>
    /// Seed values; only Initialize adds to it, and Reset copies from it, so it holds the state
    /// restored after every reset.
    /// </summary>
    private static readonly Dictionary<CommandType, object> _initialDatabase;
    /// <summary>
    /// Live values read and written by callers; Initialize and Reset replace it with a fresh copy
    /// of the seeds instead of clearing it.
    /// </summary>
    private static Dictionary<CommandType, object> _database;

    /// <summary>
    /// Runs before the first use of any static member, so the tables are filled before the first
    /// read or write.
    /// </summary>
    static MockDatabase()
    {
        _initialDatabase = new Dictionary<CommandType, object>();
        // Initialize runs synchronously up to its first await, so both tables are filled before
        // this constructor returns; only the missing-seed alert can finish later.
        Initialize();
    }

    /// <summary>
    /// Uses Dictionary.Add, so a second call throws on the first duplicate key; being async void,
    /// it cannot be awaited by its caller.
    /// </summary>
    public static async void Initialize()
    {
        // Each seed is boxed with the exact type of its literal, e.g. 0xBEu is a uint and
        // (ushort)45678 a ushort; GetData converts when the requested type differs.
        _initialDatabase.Add(CommandType.DeviceTypeP, 0xBEu);
        _initialDatabase.Add(CommandType.DeviceTypeQ, 0xF5u);
        _initialDatabase.Add(CommandType.SystemName, "My_Fake_Device");
        _initialDatabase.Add(CommandType.SerialNumber, (uint)154896245);
        _initialDatabase.Add(CommandType.FirmwareVersion, (ushort)45678);
        _initialDatabase.Add(CommandType.PowerOnTime, 0u);
        _initialDatabase.Add(CommandType.BusWarningCount, (ushort)0);
        _initialDatabase.Add(CommandType.BusInvalidCount, (ushort)0);
        _initialDatabase.Add(CommandType.ClockTime, 0u);
        _initialDatabase.Add(CommandType.WeekDay, (byte)0);
        _initialDatabase.Add(CommandType.Holiday, (ushort)999);
        
        // Enum seeds are stored as their own enum type; a read with a different enum type goes
        // through Enum.ToObject on the numeric value.
        _initialDatabase.Add(CommandType.OpenDirection, OutputConfigType.ReverseContact);
        _initialDatabase.Add(CommandType.SensorPresenceActivation, TriStateActivation.Disabled);
        _initialDatabase.Add(CommandType.SensorCutbeamActivation, TriStateActivation.Disabled);
        _initialDatabase.Add(CommandType.SensorMonitoringLogic, ExternalMonitoringLogic.NonMonitoredAllPresent);
        _initialDatabase.Add(CommandType.PulsePolarity, PulsePolarity.Negative);
        _initialDatabase.Add(CommandType.A_HorizontalStopping, (short)-600);
        _initialDatabase.Add(CommandType.A_VerticalStopping, (short)760);
        
        _initialDatabase.Add(CommandType.StopOpendir, OutputConfigType.DirectContact);
        _initialDatabase.Add(CommandType.L_SensorPresenceActivation, TriStateActivation.Disabled);
        _initialDatabase.Add(CommandType.L_SensorActivationZone, AreaActivation.Disabled);
        _initialDatabase.Add(CommandType.L_SensorCutbeamActivation, TriStateActivation.Disabled);
        _initialDatabase.Add(CommandType.L_InputLogic, VerticalUncoveredZone.MediumSensorActivationOver10);
        _initialDatabase.Add(CommandType.L_SensorMonitoringLogic, ExternalMonitoringLogic.NonMonitoredAllPresent);
        _initialDatabase.Add(CommandType.D_SensorMonitoring, PulsePolarity.Negative);
        _initialDatabase.Add(CommandType.D_HorizontalProjection, (short)-600);
        _initialDatabase.Add(CommandType.F_HorizontalEncroachment, (short)-1380);
        _initialDatabase.Add(CommandType.D_VerticalProjection, (short)760);
        _initialDatabase.Add(CommandType.F_VerticalEncroachment, (short)1960);
        
        _initialDatabase.Add(CommandType.RadarShape, RFieldShape.Custom);
        _initialDatabase.Add(CommandType.RadarSize, RFieldSize.Custom);
        _initialDatabase.Add(CommandType.RadarImmunity, RImmunity.Low);
        _initialDatabase.Add(CommandType.RadarDirection, RadarDirection.Straight);
        _initialDatabase.Add(CommandType.RadarCadence, RadarHoldTime.Automatic);
        _initialDatabase.Add(CommandType.StopOpenDir, O_OutputConfiguration.N_O_OpenDirectionAndStop);
        _initialDatabase.Add(CommandType.StopOpenDirActivation, TriStateActivation.Disabled);
        _initialDatabase.Add(CommandType.SecondFieldSize, RadarSecondFieldSize.Custom);
        _initialDatabase.Add(CommandType.ReducedSpeedOption, RadarDoorFilter.OpeningToClosingReductionOff);
        _initialDatabase.Add(CommandType.StopOpenDir_T, (ushort)1297);
        _initialDatabase.Add(CommandType.N_StopOpenDirLeader, BiStateActivation.Disabled);
        _initialDatabase.Add(CommandType.N_StopOpenDirLHold, BellHoldTime.O_ms);
        
        _initialDatabase.Add(CommandType.QuickAccess, LookThroughActivation.Disabled);
        _initialDatabase.Add(CommandType.Immunity, Immunity.Custom);
        _initialDatabase.Add(CommandType.ObjectSize, MinObjectSize.Small);
        _initialDatabase.Add(CommandType.U_VerticalProjection, HorizontalUncoveredZone.Default);
        _initialDatabase.Add(CommandType.AvoidTailgating, BiStateActivation.Disabled);
        _initialDatabase.Add(CommandType.Tailgating_T, BiStateActivation.Enabled);
        _initialDatabase.Add(CommandType.BackgroundAdaptation, BackgroundAdaptation.Continuous);
        _initialDatabase.Add(CommandType.OpeningCondition, OpeningCondition.MotorStop);
        _initialDatabase.Add(CommandType.Tailgating_F, (short)1559);
        _initialDatabase.Add(CommandType.OpenSecurityRemanence, (short)0);
        _initialDatabase.Add(CommandType.ClosSecurityRemanence, (short)0);
        
        _initialDatabase.Add(CommandType.Stopping, BiStateActivation.Enabled);
        _initialDatabase.Add(CommandType.StoppingRadarStatus, CurtainPositionStatus.Idle);
        _initialDatabase.Add(CommandType.AuxOutputStatus, AuxOutputConfig.NO);
        _initialDatabase.Add(CommandType.RActive_DisplayStatus, TriStateActivation.Disabled);
        _initialDatabase.Add(CommandType.OpenZoneStatus, AuxOutputCondition.Movement_Or_Error);
        _initialDatabase.Add(CommandType.ErrorStatus, OutputTriggerType.Pulse2sec);
        _initialDatabase.Add(CommandType.ContactStatus, OutputTriggerType.Pulse2sec);
        _initialDatabase.Add(CommandType.MovementStatus, OutputTriggerType.Pulse2sec);
        _initialDatabase.Add(CommandType.RPresenceStatus, DoorType.TypeQ);
        _initialDatabase.Add(CommandType.ErrorFlag, BiStateActivation.Enabled);
        _initialDatabase.Add(CommandType.HardwareCurrent, CurrentOutputPower.Amount500);
        _initialDatabase.Add(CommandType.PresenceTime, PresenceTime.Undefined);
        // Combined flags, so a HasFlag test on this value is true for each of the six Off flags
        // listed here.
        _initialDatabase.Add(CommandType.DipsInTrol, DipSwitchStatus.Dip1Off | DipSwitchStatus.Dip2Off | DipSwitchStatus.Dip3Off | DipSwitchStatus.Dip4Off | DipSwitchStatus.Dip5Off | DipSwitchStatus.Dip6Off);
        _initialDatabase.Add(CommandType.KitMode, KitMode.Kit1);
        _initialDatabase.Add(CommandType.MountingConfiguration, MountingSide.Left);
        _initialDatabase.Add(CommandType.RadarDetection, Domain.Data.RadarDetection.NoDetection);
        _initialDatabase.Add(CommandType.InsensitiveArea, (short)-304);
        _initialDatabase.Add(CommandType.O_HorizontalProjection, (short)1111);
        
        _initialDatabase.Add(CommandType.LastQuickTeachIn, LastTeachInType.Open);
        _initialDatabase.Add(CommandType.T_HorizontalProjection, (short)-600);
        _initialDatabase.Add(CommandType.T_HorizontalEncroachment, (short)1410);
        _initialDatabase.Add(CommandType.T_VerticalEncroachment, (short)3920);
        _initialDatabase.Add(CommandType.O_RadarStatus, CurtainPositionStatus.Triggered);
        _initialDatabase.Add(CommandType.O_BLEStatus, InterfaceIdentification.BLE);
        _initialDatabase.Add(CommandType.OpenOrder, BiStateActivation.Enabled);
        _initialDatabase.Add(CommandType.OpenTeachInStatus, TeachInStatus.Completed);
        _initialDatabase.Add(CommandType.O_FilterStatus, VirtualOpeningButtonStatus.Permanent);
        _initialDatabase.Add(CommandType.O_FilterMask, VirtualOpeningButtonStatus.WaitingForExit);
        _initialDatabase.Add(CommandType.O_FilterResult, VirtualOpeningButtonStatus.WaitingForExit);
        _initialDatabase.Add(CommandType.O_Filter_T, VirtualOpeningButtonStatus.WaitingForExit);
        _initialDatabase.Add(CommandType.StartMode, DipSwitchStatus.Dip8Off);
        _initialDatabase.Add(CommandType.LocalMode, DipSwitchStatus.Dip8Off);
        
        _initialDatabase.Add(CommandType.TeachInType, TeachInType.Quick);
        _initialDatabase.Add(CommandType.RadarTeachIn, RadarTeachIn.Extended);
        _initialDatabase.Add(CommandType.FactoryResetApply, FactoryResetType.FactoryReset);
        _initialDatabase.Add(CommandType.TriggerMask, VirtualPushButtonAction.All);
        _initialDatabase.Add(CommandType.MotorAction, S_MotorAction.ManualOpen);
        _initialDatabase.Add(CommandType.OpeningPresetting, PresettingType.Disabled);
        _initialDatabase.Add(CommandType.Schedule, BiStateActivation.Enabled);

        _initialDatabase.Add(CommandType.P_DetectionsCount, 0u);
        _initialDatabase.Add(CommandType.DiagnosticDi, 0u);
        _initialDatabase.Add(CommandType.P_DInput, 0u);
        _initialDatabase.Add(CommandType.P_DOutput, 0u);
        _initialDatabase.Add(CommandType.D_Output2, (ushort)0);
        _initialDatabase.Add(CommandType.OutputsStatus, 0u);
        _initialDatabase.Add(CommandType.RFunctionPreset, BiStateActivation.Disabled);
        _initialDatabase.Add(CommandType.D_Stop, BiStateActivation.Disabled);

        // The live table is a separate dictionary, so UpdateData never changes the seeds.
        _database = new Dictionary<CommandType, object>(_initialDatabase);

        // Collects every command from AllCommands whose action is not WriteOnly and has no seed;
        // write-only commands need no entry here.
        var missingValues = AllCommands.GetAllCommands()
            .Where(x => x.Value.CommunicationAction != ExtendedCommunicationAction.WriteOnly)
            .Select(x => x.Key)
            .Where(e => !_initialDatabase.ContainsKey(e))
            .ToList();
        
        // Missing seeds are only reported, never filled, so those commands still come back from
        // GetData as a missing value.
        if (missingValues.Any())
        {
            Console.WriteLine("*** Mock not fully initialized. Missing commands : " + String.Join(", ", missingValues));
            
            // The dialog is awaited, so this method finishes only after the alert is dismissed;
            // the tables are already complete by then.
            await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Mock error", 
                "Mock not fully initialized, some errors can happened", "OK");
        }
    }


    /// <summary>
    /// Looks up the live value and converts it to T, with the missing key case handled in the cast.
    /// </summary>
    public static T GetData<T>(CommandType commandType)
    {
        // seeds kept under another name of the same command may hold another type than the command reads
        var value = _database.GetValueOrDefault(commandType);
        // An exact type match or a missing key is cast directly; for a missing key, a non-nullable
        // value type T throws when unboxing null. Otherwise an enum T goes through Enum.ToObject
        // and any other T through Convert.ChangeType, e.g. the stored (short)-600 read as int
        // gives -600.
        return value is T or null ? (T)value : (T)(typeof(T).IsEnum ? Enum.ToObject(typeof(T), value) : Convert.ChangeType(value, typeof(T)));
    }

    /// <summary>
    /// Stores any object with no type check, so a later GetData converts it as described above.
    /// </summary>
    public static void UpdateData(CommandType commandType,  object newValue)
    {
        // A write to FactoryResetApply is treated as a reset command and its value is discarded,
        // so every entry returns to its seed.
        if (commandType == CommandType.FactoryResetApply)
        {
            Reset();
            return;
        }

        // The indexer adds the key if absent or overwrites it, so writes to unseeded commands also
        // succeed.
        _database[commandType] = newValue;
    }

    /// <summary>
    /// Drops every change made through UpdateData.
    /// </summary>
    public static void Reset()
    {
        // A new copy rather than a shared reference, so later updates cannot alter the seeds.
        _database = new Dictionary<CommandType, object>(_initialDatabase);
    }
}
