/*
 * Maps each device command to a fixed descriptor holding a 16-bit message id, a second number and
 * the .NET type of the value it carries, or null where no type is given. Every descriptor is a
 * public static field built when the class is first used, and GetCommandInfo is a switch from the
 * CommandType enum to those fields. Callers either read a field directly or look it up by enum
 * value. Several fields, such as the teach-in progress and confirmation entries, have no switch
 * arm and can only be read directly. No two descriptors share both the same message id and second
 * number, so that pair picks out one entry.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.Barracuda.Domain.Command;
using MessageId = System.UInt16;
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.Logic.Commands;

/// <summary>
/// Holds no instance state. All entries are static fields whose initializers run before the first
/// static field is read, which includes the reads inside GetCommandInfo, so a lookup never sees an
/// unset entry.
/// </summary>
public static class AllCommands
{
    /// <summary>
    /// Returns the value held in the field whose name matches the enum member, read at the time of
    /// the call. Any CommandType value without an arm throws ArgumentOutOfRangeException carrying
    /// that value, and so does a number cast to the enum that names no member. A new enum member
    /// needs both a field below and an arm here, or lookups for it fail at run time rather than at
    /// compile time.
    /// </summary>
    public static CommandInfo GetCommandInfo(CommandType command) => command switch
    {
        CommandType.StartTeachIn => StartTeachIn,
        CommandType.ActivateLed => ActivateLed,
        CommandType.TeachInStatus => TeachInStatus,
        CommandType.TeachInFirstLauncher => TeachInFirstLauncher,
        CommandType.TeachInLastLauncher => TeachInLastLauncher,
        CommandType.TeachInEdgeType => TeachInEdgeType,
        CommandType.Loop1_Activation => Loop1_Activation,
        CommandType.Loop1_Depth => Loop1_Depth,
        CommandType.Loop1_Width => Loop1_Width,
        CommandType.Loop1_BoomOffset => Loop1_BoomOffset,
        CommandType.Loop1_UseType => Loop1_UseType,
        CommandType.Loop1_DetectionType => Loop1_DetectionType,
        CommandType.Loop1_OutputControl => Loop1_OutputControl,
        CommandType.Loop1_MaxPresenceTime => Loop1_MaxPresenceTime,
        CommandType.Loop1_MinPresenceTime => Loop1_MinPresenceTime,
        CommandType.Loop1_MaxStopTime => Loop1_MaxStopTime,
        CommandType.Loop1_Direction => Loop1_Direction,
        CommandType.Loop1_DirectionTrigger => Loop1_DirectionTrigger,
        CommandType.Loop1_Immunity => Loop1_Immunity,
        CommandType.Loop1_HoldTime => Loop1_HoldTime,
        CommandType.Loop1_OutputLogic => Loop1_OutputLogic,
        CommandType.Loop1_OffsetY => Loop1_OffsetY,
        CommandType.Loop1_Pedestrian => Loop1_Pedestrian,
        CommandType.Loop1_Car => Loop1_Car,
        CommandType.Loop1_Bike => Loop1_Bike,
        CommandType.Loop1_Truck => Loop1_Truck,
        CommandType.Loop1_Moto => Loop1_Moto,
        CommandType.Loop1_ProtectiveSensitivity => Loop1_ProtectiveSensitivity,
        CommandType.Loop1_MaxProtectionTime => Loop1_MaxProtectionTime,
        CommandType.Loop1_ParkMode => Loop1_ParkMode,
        CommandType.Loop2_Activation => Loop2_Activation,
        CommandType.Loop2_Depth => Loop2_Depth,
        CommandType.Loop2_Width => Loop2_Width,
        CommandType.Loop2_BoomOffset => Loop2_BoomOffset,
        CommandType.Loop2_UseType => Loop2_UseType,
        CommandType.Loop2_DetectionType => Loop2_DetectionType,
        CommandType.Loop2_OutputControl => Loop2_OutputControl,
        CommandType.Loop2_MaxPresenceTime => Loop2_MaxPresenceTime,
        CommandType.Loop2_MinPresenceTime => Loop2_MinPresenceTime,
        CommandType.Loop2_MaxStopTime => Loop2_MaxStopTime,
        CommandType.Loop2_Direction => Loop2_Direction,
        CommandType.Loop2_DirectionTrigger => Loop2_DirectionTrigger,
        CommandType.Loop2_Immunity => Loop2_Immunity,
        CommandType.Loop2_HoldTime => Loop2_HoldTime,
        CommandType.Loop2_OutputLogic => Loop2_OutputLogic,
        CommandType.Loop2_OffsetY => Loop2_OffsetY,
        CommandType.Loop2_Pedestrian => Loop2_Pedestrian,
        CommandType.Loop2_Car => Loop2_Car,
        CommandType.Loop2_Bike => Loop2_Bike,
        CommandType.Loop2_Truck => Loop2_Truck,
        CommandType.Loop2_Moto => Loop2_Moto,
        CommandType.Loop2_ProtectiveSensitivity => Loop2_ProtectiveSensitivity,
        CommandType.Loop2_MaxProtectionTime => Loop2_MaxProtectionTime,
        CommandType.Loop2_ParkMode => Loop2_ParkMode,
        CommandType.Loop3_Activation => Loop3_Activation,
        CommandType.Loop3_Depth => Loop3_Depth,
        CommandType.Loop3_Width => Loop3_Width,
        CommandType.Loop3_BoomOffset => Loop3_BoomOffset,
        CommandType.Loop3_UseType => Loop3_UseType,
        CommandType.Loop3_DetectionType => Loop3_DetectionType,
        CommandType.Loop3_OutputControl => Loop3_OutputControl,
        CommandType.Loop3_MaxPresenceTime => Loop3_MaxPresenceTime,
        CommandType.Loop3_MinPresenceTime => Loop3_MinPresenceTime,
        CommandType.Loop3_MaxStopTime => Loop3_MaxStopTime,
        CommandType.Loop3_Direction => Loop3_Direction,
        CommandType.Loop3_DirectionTrigger => Loop3_DirectionTrigger,
        CommandType.Loop3_Immunity => Loop3_Immunity,
        CommandType.Loop3_HoldTime => Loop3_HoldTime,
        CommandType.Loop3_OutputLogic => Loop3_OutputLogic,
        CommandType.Loop3_OffsetY => Loop3_OffsetY,
        CommandType.Loop3_Pedestrian => Loop3_Pedestrian,
        CommandType.Loop3_Car => Loop3_Car,
        CommandType.Loop3_Bike => Loop3_Bike,
        CommandType.Loop3_Truck => Loop3_Truck,
        CommandType.Loop3_Moto => Loop3_Moto,
        CommandType.Loop3_ProtectiveSensitivity => Loop3_ProtectiveSensitivity,
        CommandType.Loop3_MaxProtectionTime => Loop3_MaxProtectionTime,
        CommandType.Loop3_ParkMode => Loop3_ParkMode,
        CommandType.TestInputResponse => TestInputResponse,
        CommandType.TestInputMode => TestInputMode,
        CommandType.TestInputLogic => TestInputLogic,
        CommandType.FactoryReset => FactoryReset,
        CommandType.ResetEventLogs => ResetEventLogs,
        CommandType.OperatingTime => OperatingTime,
        CommandType.PowerSupply => PowerSupply,
        CommandType.CanNumber => CanNumber,
        CommandType.UserPassword => UserPassword,
        CommandType.SoftwarePartNumber => SoftwarePartNumber,
        CommandType.SoftwareVersion => SoftwareVersion,
        CommandType.SoftwareRevision => SoftwareRevision,
        CommandType.ConfigurationPartNumber => ConfigurationPartNumber,
        CommandType.ConfigurationVersion => ConfigurationVersion,
        CommandType.SoftwarePrototype => SoftwarePrototype,
        CommandType.SensorName => SensorName,
        CommandType.ServiceMode => ServiceMode,
        CommandType.BoomLength => BoomLength,
        CommandType.PreSettings => PreSettings,
        CommandType.PitchAngle => PitchAngle,
        CommandType.RollAngle => RollAngle,
        CommandType.YawAngle => YawAngle,
        CommandType.ViewerTargetStatus => ViewerTargetStatus,
        CommandType.SensorTemperature => SensorTemperature,
        CommandType.BackgroundAdaptation => BackgroundAdaptation,
        CommandType.BoomFilterImmunity => BoomFilterImmunity,
        CommandType.AntiMasking => AntiMasking,
        CommandType.SensorBaseUnit => SensorBaseUnit,
        CommandType.SensorBaseMetricUnit => SensorBaseMetricUnit,
        CommandType.SensorBaseImperialUnit => SensorBaseImperialUnit,
        CommandType.ProtectionMinDepth => ProtectionMinDepth,
        CommandType.ProtectionMaxDepth => ProtectionMaxDepth,
        CommandType.ProtectionMinXOffset => ProtectionMinXOffset,
        CommandType.ProtectionMaxXOffset => ProtectionMaxXOffset,
        CommandType.ProtectionYOffset => ProtectionYOffset,
        _ => throw new ArgumentOutOfRangeException(nameof(command), command, null)
    };

    /// <summary>
    /// Message ids are written as decimal literals cast through the ushort alias. Every value here,
    /// up to 20467, fits in 16 bits, so the cast never truncates. Id 8192 is shared by this entry
    /// and the two teach-in launcher entries further down, which are told apart by the second
    /// numbers 1, 3 and 4.
    /// </summary>
    public static CommandInfo ActivateLed = new((MessageId)8192, 1, typeof(LedBrightness));
    /// <summary>
    /// This entry and the seven teach-in entries after it all use message id 8198 with second
    /// numbers 1 through 8 in order, so the second number alone separates them.
    /// </summary>
    public static CommandInfo StartTeachIn = new((MessageId)8198, 1, typeof(TeachInType));
    /// <summary>
    /// The type is written fully qualified because, inside this class, the bare name TeachInStatus
    /// binds to this field rather than to the type. The same applies to the other entries whose
    /// field and type share a name, such as TeachInEdgeType, TestInputMode and AntiMasking.
    /// </summary>
    public static CommandInfo TeachInStatus = new((MessageId)8198, 2, typeof(Domain.Data.TeachInStatus));
    public static CommandInfo TeachInProgressBar = new((MessageId)8198, 3, typeof(byte));
    /// <summary>
    /// The third argument is null, so no value type is recorded for this entry; ResetEventLogs and
    /// ConfirmationCommand are built the same way. This entry and its neighbours for progress, loop
    /// selection, loop type and boom have no arm in GetCommandInfo.
    /// </summary>
    public static CommandInfo TeachInCommand = new((MessageId)8198, 4, null);
    public static CommandInfo TeachInLoopSelection = new((MessageId)8198, 5, typeof(byte));
    public static CommandInfo TeachInLoopType = new((MessageId)8198, 6, typeof(byte));
    public static CommandInfo TeachInBoom = new((MessageId)8198, 7, typeof(byte));
    public static CommandInfo TeachInEdgeType = new((MessageId)8198, 8, typeof(Domain.Data.TeachInEdgeType));

    /// <summary>
    /// Per-loop entries follow a fixed numbering across the three loop blocks. Under id 8200,
    /// parameters stored as triples give loop N the number base + N - 1: Activation uses 1, 2, 3
    /// and DetectionType uses 4, 5, 6, so Loop2_DetectionType is 4 + 1 = 5. A fourth loop would
    /// collide with the next triple, which already starts at the following number.
    /// </summary>
    public static CommandInfo Loop1_Activation = new((MessageId)8200, 1, typeof(Activation));
    /// <summary>
    /// Under id 8193 each loop takes two numbers, width at 2N - 1 and depth at 2N, so loop 1 uses 1
    /// and 2 and loop 3 uses 5 and 6. Depth is declared first here even though its number is the
    /// higher one. Id 8194 pairs BoomOffset and OffsetY the same way, and both of those are signed
    /// shorts, where width and depth are unsigned.
    /// </summary>
    public static CommandInfo Loop1_Depth = new((MessageId)8193, 2, typeof(ushort));
    public static CommandInfo Loop1_Width = new((MessageId)8193, 1, typeof(ushort));
    public static CommandInfo Loop1_BoomOffset = new((MessageId)8194, 1, typeof(short));
    /// <summary>
    /// UseType sits at 19 to 21, after the hold-time triple rather than next to Activation, so the
    /// field order in this block does not follow the numbering.
    /// </summary>
    public static CommandInfo Loop1_UseType = new((MessageId)8200, 19, typeof(LoopUseType));
    public static CommandInfo Loop1_DetectionType = new((MessageId)8200, 4, typeof(LoopDetectionType));
    /// <summary>
    /// OutputControl and OutputLogic live under id 8196 rather than 8200. OutputLogic takes 3, 4, 5
    /// and OutputControl takes 7, 8, 9, with TestInputLogic using 6 between them.
    /// </summary>
    public static CommandInfo Loop1_OutputControl = new((MessageId)8196, 7, typeof(LoopOutputControl));
    /// <summary>
    /// MaxPresenceTime, MaxProtectionTime and MaxStopTime all use the same LoopMaxActionTime type
    /// but keep separate numbers, which are 7, 37 and 49 for loop 1.
    /// </summary>
    public static CommandInfo Loop1_MaxPresenceTime = new((MessageId)8200, 7, typeof(LoopMaxActionTime));
    public static CommandInfo Loop1_MinPresenceTime = new((MessageId)8200, 10, typeof(LoopMinPresenceTime));
    public static CommandInfo Loop1_Immunity = new((MessageId)8200, 13, typeof(LoopImmunity));
    public static CommandInfo Loop1_HoldTime = new((MessageId)8200, 16, typeof(LoopHoldTime));
    public static CommandInfo Loop1_OutputLogic = new((MessageId)8196, 3, typeof(LoopOutputLogic));
    public static CommandInfo Loop1_OffsetY = new((MessageId)8194, 2, typeof(short));
    /// <summary>
    /// The five object-class switches use a block of five consecutive numbers per loop. Loop N's
    /// pedestrian entry is 22 + 5 × (N - 1), and the others follow in the order pedestrian, car,
    /// bike, truck, moto. Worked: Loop3_Car = 22 + 10 + 1 = 33.
    /// </summary>
    public static CommandInfo Loop1_Pedestrian = new((MessageId)8200, 22, typeof(Activation));
    public static CommandInfo Loop1_Car = new((MessageId)8200, 23, typeof(Activation));
    public static CommandInfo Loop1_Bike = new((MessageId)8200, 24, typeof(Activation));
    public static CommandInfo Loop1_Truck = new((MessageId)8200, 25, typeof(Activation));
    public static CommandInfo Loop1_Moto = new((MessageId)8200, 26, typeof(Activation));
    public static CommandInfo Loop1_MaxProtectionTime = new((MessageId)8200, 37, typeof(LoopMaxActionTime));
    /// <summary>
    /// DirectionTrigger and Direction are recorded as a plain byte, with no enum type attached.
    /// </summary>
    public static CommandInfo Loop1_DirectionTrigger = new((MessageId)8200, 40, typeof(byte));
    public static CommandInfo Loop1_Direction = new((MessageId)8200, 43, typeof(byte));
    public static CommandInfo Loop1_ProtectiveSensitivity = new((MessageId)8200, 46, typeof(LoopProtectiveSensitivity));
    public static CommandInfo Loop1_MaxStopTime = new((MessageId)8200, 49, typeof(LoopMaxActionTime));
    /// <summary>
    /// ParkMode at 53 to 55 comes after BackgroundAdaptation at 52. The id 8200 numbering then
    /// continues past the loops to BoomFilterImmunity at 56 and AntiMasking at 57.
    /// </summary>
    public static CommandInfo Loop1_ParkMode = new((MessageId)8200, 53, typeof(LoopParkMode));

    /// <summary>
    /// Loop 2 repeats the loop 1 layout, with each number shifted by the step for its parameter:
    /// one for triples under id 8200, two for the 8193 and 8194 pairs, five for the object classes,
    /// and one for the 8196 output entries.
    /// </summary>
    public static CommandInfo Loop2_Activation = new((MessageId)8200, 2, typeof(Activation));
    public static CommandInfo Loop2_Depth = new((MessageId)8193, 4, typeof(ushort));
    public static CommandInfo Loop2_Width = new((MessageId)8193, 3, typeof(ushort));
    public static CommandInfo Loop2_BoomOffset = new((MessageId)8194, 3, typeof(short));
    public static CommandInfo Loop2_UseType = new((MessageId)8200, 20, typeof(LoopUseType));
    public static CommandInfo Loop2_DetectionType = new((MessageId)8200, 5, typeof(LoopDetectionType));
    public static CommandInfo Loop2_OutputControl = new((MessageId)8196, 8, typeof(LoopOutputControl));
    public static CommandInfo Loop2_MaxPresenceTime = new((MessageId)8200, 8, typeof(LoopMaxActionTime));
    public static CommandInfo Loop2_MinPresenceTime = new((MessageId)8200, 11, typeof(LoopMinPresenceTime));
    public static CommandInfo Loop2_Immunity = new((MessageId)8200, 14, typeof(LoopImmunity));
    public static CommandInfo Loop2_HoldTime = new((MessageId)8200, 17, typeof(LoopHoldTime));
    public static CommandInfo Loop2_OutputLogic = new((MessageId)8196, 4, typeof(LoopOutputLogic));
    public static CommandInfo Loop2_OffsetY = new((MessageId)8194, 4, typeof(short));
    public static CommandInfo Loop2_Pedestrian = new((MessageId)8200, 27, typeof(Activation));
    public static CommandInfo Loop2_Car = new((MessageId)8200, 28, typeof(Activation));
    public static CommandInfo Loop2_Bike = new((MessageId)8200, 29, typeof(Activation));
    public static CommandInfo Loop2_Truck = new((MessageId)8200, 30, typeof(Activation));
    public static CommandInfo Loop2_Moto = new((MessageId)8200, 31, typeof(Activation));
    public static CommandInfo Loop2_MaxProtectionTime = new((MessageId)8200, 38, typeof(LoopMaxActionTime));
    public static CommandInfo Loop2_DirectionTrigger = new((MessageId)8200, 41, typeof(byte));
    public static CommandInfo Loop2_Direction = new((MessageId)8200, 44, typeof(byte));
    public static CommandInfo Loop2_ProtectiveSensitivity = new((MessageId)8200, 47, typeof(LoopProtectiveSensitivity));
    public static CommandInfo Loop2_MaxStopTime = new((MessageId)8200, 50, typeof(LoopMaxActionTime));
    public static CommandInfo Loop2_ParkMode = new((MessageId)8200, 54, typeof(LoopParkMode));

    /// <summary>
    /// Loop 3 takes the last slot in every triple and block. For example, Loop3_ParkMode is 53 + 2
    /// = 55 and Loop3_Moto is 22 + 10 + 4 = 36.
    /// </summary>
    public static CommandInfo Loop3_Activation = new((MessageId)8200, 3, typeof(Activation));
    public static CommandInfo Loop3_Depth = new((MessageId)8193, 6, typeof(ushort));
    public static CommandInfo Loop3_Width = new((MessageId)8193, 5, typeof(ushort));
    public static CommandInfo Loop3_BoomOffset = new((MessageId)8194, 5, typeof(short));
    public static CommandInfo Loop3_UseType = new((MessageId)8200, 21, typeof(LoopUseType));
    public static CommandInfo Loop3_DetectionType = new((MessageId)8200, 6, typeof(LoopDetectionType));
    public static CommandInfo Loop3_OutputControl = new((MessageId)8196, 9, typeof(LoopOutputControl));
    public static CommandInfo Loop3_MaxPresenceTime = new((MessageId)8200, 9, typeof(LoopMaxActionTime));
    public static CommandInfo Loop3_MinPresenceTime = new((MessageId)8200, 12, typeof(LoopMinPresenceTime));
    public static CommandInfo Loop3_Immunity = new((MessageId)8200, 15, typeof(LoopImmunity));
    public static CommandInfo Loop3_HoldTime = new((MessageId)8200, 18, typeof(LoopHoldTime));
    public static CommandInfo Loop3_OutputLogic = new((MessageId)8196, 5, typeof(LoopOutputLogic));
    public static CommandInfo Loop3_OffsetY = new((MessageId)8194, 6, typeof(short));
    public static CommandInfo Loop3_Pedestrian = new((MessageId)8200, 32, typeof(Activation));
    public static CommandInfo Loop3_Car = new((MessageId)8200, 33, typeof(Activation));
    public static CommandInfo Loop3_Bike = new((MessageId)8200, 34, typeof(Activation));
    public static CommandInfo Loop3_Truck = new((MessageId)8200, 35, typeof(Activation));
    public static CommandInfo Loop3_Moto = new((MessageId)8200, 36, typeof(Activation));
    public static CommandInfo Loop3_MaxProtectionTime = new((MessageId)8200, 39, typeof(LoopMaxActionTime));
    public static CommandInfo Loop3_DirectionTrigger = new((MessageId)8200, 42, typeof(byte));
    public static CommandInfo Loop3_Direction = new((MessageId)8200, 45, typeof(byte));
    public static CommandInfo Loop3_ProtectiveSensitivity = new((MessageId)8200, 48, typeof(LoopProtectiveSensitivity));
    public static CommandInfo Loop3_MaxStopTime = new((MessageId)8200, 51, typeof(LoopMaxActionTime));
    public static CommandInfo Loop3_ParkMode = new((MessageId)8200, 55, typeof(LoopParkMode));
 
    /// <summary>
    /// The test input entries share id 8196 with the loop output entries. Their numbers 6, 10 and
    /// 11 fill the gaps left around the output logic and output control triples, and ServiceMode
    /// takes 12.
    /// </summary>
    public static CommandInfo TestInputResponse = new((MessageId)8196, 11, typeof(TestInputResponseType));
    public static CommandInfo TestInputMode = new((MessageId)8196, 10, typeof(Domain.Data.TestInputMode));
    public static CommandInfo TestInputLogic = new((MessageId)8196, 6, typeof(Domain.Data.TestInputLogic));
    public static CommandInfo BackgroundAdaptation = new((MessageId)8200, 52, typeof(BackgroundAdaptations));

    /// <summary>
    /// FactoryReset and PreSettings share id 8195, with numbers 1 and 2.
    /// </summary>
    public static CommandInfo FactoryReset = new((MessageId)8195, 1, typeof(Domain.Data.FactoryResetType));
    /// <summary>
    /// Uses id 20467, which no other entry shares.
    /// </summary>
    public static CommandInfo ResetEventLogs = new((MessageId)20467, 11, null);

    /// <summary>
    /// OperatingTime and PowerSupply share id 8203, and both are read as 32-bit unsigned values.
    /// </summary>
    public static CommandInfo OperatingTime = new((MessageId)8203, 1, typeof(UInt32));
    public static CommandInfo PowerSupply = new((MessageId)8203, 2, typeof(UInt32));

    /// <summary>
    /// SensorName is the only entry typed as string; the other typed entries use fixed-width
    /// numbers or Domain.Data types.
    /// </summary>
    public static CommandInfo SensorName = new((MessageId)20462, 1, typeof(string));
    /// <summary>
    /// CanNumber, SoftwarePartNumber and ConfigurationPartNumber all use id 20461, numbered 4, 1
    /// and 2; number 3 under that id has no entry in this table.
    /// </summary>
    public static CommandInfo CanNumber = new((MessageId)20461, 4, typeof(uint));
    public static CommandInfo UserPassword = new((MessageId)20445, 1, typeof(uint));

    public static CommandInfo SoftwarePartNumber = new((MessageId)20461, 1, typeof(UInt32));
    /// <summary>
    /// Version, revision and prototype share id 20460 as three ushort values numbered 1 to 3.
    /// </summary>
    public static CommandInfo SoftwareVersion = new((MessageId)20460, 1, typeof(ushort));
    public static CommandInfo SoftwareRevision = new((MessageId)20460, 2, typeof(ushort));
    public static CommandInfo SoftwarePrototype = new((MessageId)20460, 3, typeof(ushort));
    public static CommandInfo ConfigurationPartNumber = new((MessageId)20461, 2, typeof(UInt32));
    public static CommandInfo ConfigurationVersion = new((MessageId)20459, 1, typeof(byte));

    /// <summary>
    /// BoomLength continues the 8193 numbering at 7, after the three loops' width and depth. The
    /// angle entries continue 8194 at 7 to 9, after the loop offsets.
    /// </summary>
    public static CommandInfo ServiceMode = new((MessageId)8196, 12, typeof(Activation));
    public static CommandInfo BoomLength = new((MessageId)8193, 7, typeof(ushort));
    public static CommandInfo PreSettings = new((MessageId)8195, 2, typeof(byte));
    public static CommandInfo PitchAngle = new((MessageId)8194, 7, typeof(short));
    public static CommandInfo RollAngle = new((MessageId)8194, 8, typeof(short));
    public static CommandInfo YawAngle = new((MessageId)8194, 9, typeof(short));

    /// <summary>
    /// The three sensor base unit entries sit alone under id 8199, numbered 1 to 3.
    /// </summary>
    public static CommandInfo SensorBaseUnit = new((MessageId)8199, 1, typeof(ushort));
    public static CommandInfo SensorBaseMetricUnit = new((MessageId)8199, 2, typeof(ushort));
    public static CommandInfo SensorBaseImperialUnit = new((MessageId)8199, 3, typeof(ushort));

    /// <summary>
    /// Both launcher entries reuse id 8192 from ActivateLed and share one type; they differ only in
    /// their numbers, 3 and 4.
    /// </summary>
    public static CommandInfo TeachInFirstLauncher = new((MessageId)8192, 3, typeof(Domain.Data.TeachInLauncher));
    public static CommandInfo TeachInLastLauncher = new((MessageId)8192, 4, typeof(Domain.Data.TeachInLauncher));
    public static CommandInfo ViewerTargetStatus = new((MessageId)8205, 1, typeof(Domain.Data.ViewerTargetStatus));
    /// <summary>
    /// SensorTemperature is a signed short, so it can hold values below zero.
    /// </summary>
    public static CommandInfo SensorTemperature = new((MessageId)8206, 1, typeof(short));

    public static CommandInfo BoomFilterImmunity = new((MessageId)8200, 56, typeof(Domain.Data.BoomFilterImmunity));
    public static CommandInfo AntiMasking = new((MessageId)8200, 57, typeof(Domain.Data.AntiMasking));

    /// <summary>
    /// The protection limits extend the 8193 and 8194 numbering again: the depths take 8 and 9
    /// after BoomLength, and the X and Y offsets take 10 to 12 after the three angles.
    /// </summary>
    public static CommandInfo ProtectionMinDepth = new((MessageId)8193, 8, typeof(ushort));
    public static CommandInfo ProtectionMaxDepth = new((MessageId)8193, 9, typeof(ushort));
    public static CommandInfo ProtectionMinXOffset = new((MessageId)8194, 10, typeof(short));
    public static CommandInfo ProtectionMaxXOffset = new((MessageId)8194, 11, typeof(short));
    public static CommandInfo ProtectionYOffset = new((MessageId)8194, 12, typeof(short));

    /// <summary>
    /// ConfirmationCommand has no arm in GetCommandInfo and no value type, so it can only be
    /// reached through this field.
    /// </summary>
    public static CommandInfo ConfirmationCommand = new((MessageId)20451, 1, null);
}
