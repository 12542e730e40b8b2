/*
 * Turns typed setting changes into device write commands. Callers either name a loop and a
 * per-loop setting, which the first Write maps to a specific CommandType, or pass a CommandType
 * directly. That second Write first asks CommandFilterHelper whether the command is enabled, then
 * unboxes the value to the type its handler expects and calls the handler. Each handler picks the
 * protocol command id and packs its value as a one-byte enum code, a BitConverter integer or ASCII
 * text, then hands both to SendGcidWriteCommand from the base class. Successful writes through
 * Write are reported to the ecosystem data collector, with the password masked.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.DataCollect.Domain;

namespace QUAVOVIK.Barracuda.Logic.Commands;

/// <summary>
/// The only field of its own is the collector, so the result of a write depends on its arguments,
/// the filter helper's static state and the base class's sending logic.
/// </summary>
public class CommandWriter : MessageCommunicatorBase, ICommandWriter
{
    /// <summary>
    /// Receives one entry per successful write made through Write(CommandType, object). The public
    /// helpers that Write does not dispatch to never report here.
    /// </summary>
    private readonly IEcosystemDataCollector _ecosystemDataCollector;

    /// <summary>
    /// The collector is stored as given and never checked. A null collector would only fail when a
    /// successful write tries to record itself, after the command has already been sent.
    /// </summary>
    public CommandWriter(IEcosystemDataCollector dataCollector)
    {
        _ecosystemDataCollector = dataCollector;
    }

    /// <summary>
    /// Maps a loop and setting pair onto the flat CommandType list, then forwards to
    /// Write(CommandType, object), where filtering, unboxing and logging happen. Each of the three
    /// loops has the same 24 settings. Some names change on the way: MaxAutomaticPresenceTime
    /// becomes MaxPresenceTime, MaxProtectiveTime becomes MaxProtectionTime, and
    /// MaxAutomaticStopTime becomes MaxStopTime. Example: (Loop2, HoldTime) becomes
    /// UpdateLoop2HoldTime. Any unmatched pair, including an undefined loop value, throws
    /// ArgumentOutOfRangeException naming command, even when the loop was the bad part.
    /// </summary>
    public async Task<MessageReport> Write(LoopIdentification loop, LoopCommandType command, object value)
        => (loop, command) switch
        {
            (LoopIdentification.Loop1, LoopCommandType.Activation) => await Write(CommandType.UpdateLoop1Activation, value),
            (LoopIdentification.Loop1, LoopCommandType.Depth) => await Write(CommandType.UpdateLoop1Depth, value),
            (LoopIdentification.Loop1, LoopCommandType.Width) => await Write(CommandType.UpdateLoop1Width, value),
            (LoopIdentification.Loop1, LoopCommandType.UseType) => await Write(CommandType.UpdateLoop1UseType, value),
            (LoopIdentification.Loop1, LoopCommandType.DetectionType) => await Write(CommandType.UpdateLoop1DetectionType, value),
            (LoopIdentification.Loop1, LoopCommandType.OutputControl) => await Write(CommandType.UpdateLoop1OutputControl, value),
            (LoopIdentification.Loop1, LoopCommandType.MaxAutomaticPresenceTime) => await Write(CommandType.UpdateLoop1MaxPresenceTime, value),
            (LoopIdentification.Loop1, LoopCommandType.MinPresenceTime) => await Write(CommandType.UpdateLoop1MinPresenceTime, value),
            (LoopIdentification.Loop1, LoopCommandType.Direction) => await Write(CommandType.UpdateLoop1Direction, value),
            (LoopIdentification.Loop1, LoopCommandType.DirectionTrigger) => await Write(CommandType.UpdateLoop1DirectionTrigger, value),
            (LoopIdentification.Loop1, LoopCommandType.ProtectiveSensitivity) => await Write(CommandType.UpdateLoop1ProtectiveSensitivity, value),
            (LoopIdentification.Loop1, LoopCommandType.MaxProtectiveTime) => await Write(CommandType.UpdateLoop1MaxProtectionTime, value),
            (LoopIdentification.Loop1, LoopCommandType.MaxAutomaticStopTime) => await Write(CommandType.UpdateLoop1MaxStopTime, value),
            (LoopIdentification.Loop1, LoopCommandType.ParkMode) => await Write(CommandType.UpdateLoop1ParkMode, value),
            (LoopIdentification.Loop1, LoopCommandType.Immunity) => await Write(CommandType.UpdateLoop1Immunity, value),
            (LoopIdentification.Loop1, LoopCommandType.HoldTime) => await Write(CommandType.UpdateLoop1HoldTime, value),
            (LoopIdentification.Loop1, LoopCommandType.OutputLogic) => await Write(CommandType.UpdateLoop1OutputLogic, value),
            (LoopIdentification.Loop1, LoopCommandType.BoomOffset) => await Write(CommandType.UpdateLoop1BoomOffset, value),
            (LoopIdentification.Loop1, LoopCommandType.OffsetY) => await Write(CommandType.UpdateLoop1OffsetY, value),
            (LoopIdentification.Loop1, LoopCommandType.TargetType_Pedestrian) => await Write(CommandType.UpdateLoop1Pedestrian, value),
            (LoopIdentification.Loop1, LoopCommandType.TargetType_Car) => await Write(CommandType.UpdateLoop1Car, value),
            (LoopIdentification.Loop1, LoopCommandType.TargetType_Bike) => await Write(CommandType.UpdateLoop1Bike, value),
            (LoopIdentification.Loop1, LoopCommandType.TargetType_Truck) => await Write(CommandType.UpdateLoop1Truck, value),
            (LoopIdentification.Loop1, LoopCommandType.TargetType_Moto) => await Write(CommandType.UpdateLoop1Moto, value),
            (LoopIdentification.Loop2, LoopCommandType.Activation) => await Write(CommandType.UpdateLoop2Activation, value),
            (LoopIdentification.Loop2, LoopCommandType.Depth) => await Write(CommandType.UpdateLoop2Depth, value),
            (LoopIdentification.Loop2, LoopCommandType.Width) => await Write(CommandType.UpdateLoop2Width, value),
            (LoopIdentification.Loop2, LoopCommandType.UseType) => await Write(CommandType.UpdateLoop2UseType, value),
            (LoopIdentification.Loop2, LoopCommandType.DetectionType) => await Write(CommandType.UpdateLoop2DetectionType, value),
            (LoopIdentification.Loop2, LoopCommandType.OutputControl) => await Write(CommandType.UpdateLoop2OutputControl, value),
            (LoopIdentification.Loop2, LoopCommandType.MaxAutomaticPresenceTime) => await Write(CommandType.UpdateLoop2MaxPresenceTime, value),
            (LoopIdentification.Loop2, LoopCommandType.MinPresenceTime) => await Write(CommandType.UpdateLoop2MinPresenceTime, value),
            (LoopIdentification.Loop2, LoopCommandType.Direction) => await Write(CommandType.UpdateLoop2Direction, value),
            (LoopIdentification.Loop2, LoopCommandType.DirectionTrigger) => await Write(CommandType.UpdateLoop2DirectionTrigger, value),
            (LoopIdentification.Loop2, LoopCommandType.ProtectiveSensitivity) => await Write(CommandType.UpdateLoop2ProtectiveSensitivity, value),
            (LoopIdentification.Loop2, LoopCommandType.MaxProtectiveTime) => await Write(CommandType.UpdateLoop2MaxProtectionTime, value),
            (LoopIdentification.Loop2, LoopCommandType.MaxAutomaticStopTime) => await Write(CommandType.UpdateLoop2MaxStopTime, value),
            (LoopIdentification.Loop2, LoopCommandType.ParkMode) => await Write(CommandType.UpdateLoop2ParkMode, value),
            (LoopIdentification.Loop2, LoopCommandType.Immunity) => await Write(CommandType.UpdateLoop2Immunity, value),
            (LoopIdentification.Loop2, LoopCommandType.HoldTime) => await Write(CommandType.UpdateLoop2HoldTime, value),
            (LoopIdentification.Loop2, LoopCommandType.OutputLogic) => await Write(CommandType.UpdateLoop2OutputLogic, value),
            (LoopIdentification.Loop2, LoopCommandType.BoomOffset) => await Write(CommandType.UpdateLoop2BoomOffset, value),
            (LoopIdentification.Loop2, LoopCommandType.OffsetY) => await Write(CommandType.UpdateLoop2OffsetY, value),
            (LoopIdentification.Loop2, LoopCommandType.TargetType_Pedestrian) => await Write(CommandType.UpdateLoop2Pedestrian, value),
            (LoopIdentification.Loop2, LoopCommandType.TargetType_Car) => await Write(CommandType.UpdateLoop2Car, value),
            (LoopIdentification.Loop2, LoopCommandType.TargetType_Bike) => await Write(CommandType.UpdateLoop2Bike, value),
            (LoopIdentification.Loop2, LoopCommandType.TargetType_Truck) => await Write(CommandType.UpdateLoop2Truck, value),
            (LoopIdentification.Loop2, LoopCommandType.TargetType_Moto) => await Write(CommandType.UpdateLoop2Moto, value),
            (LoopIdentification.Loop3, LoopCommandType.Activation) => await Write(CommandType.UpdateLoop3Activation, value),
            (LoopIdentification.Loop3, LoopCommandType.Depth) => await Write(CommandType.UpdateLoop3Depth, value),
            (LoopIdentification.Loop3, LoopCommandType.Width) => await Write(CommandType.UpdateLoop3Width, value),
            (LoopIdentification.Loop3, LoopCommandType.UseType) => await Write(CommandType.UpdateLoop3UseType, value),
            (LoopIdentification.Loop3, LoopCommandType.DetectionType) => await Write(CommandType.UpdateLoop3DetectionType, value),
            (LoopIdentification.Loop3, LoopCommandType.OutputControl) => await Write(CommandType.UpdateLoop3OutputControl, value),
            (LoopIdentification.Loop3, LoopCommandType.MaxAutomaticPresenceTime) => await Write(CommandType.UpdateLoop3MaxPresenceTime, value),
            (LoopIdentification.Loop3, LoopCommandType.MinPresenceTime) => await Write(CommandType.UpdateLoop3MinPresenceTime, value),
            (LoopIdentification.Loop3, LoopCommandType.Direction) => await Write(CommandType.UpdateLoop3Direction, value),
            (LoopIdentification.Loop3, LoopCommandType.DirectionTrigger) => await Write(CommandType.UpdateLoop3DirectionTrigger, value),
            (LoopIdentification.Loop3, LoopCommandType.ProtectiveSensitivity) => await Write(CommandType.UpdateLoop3ProtectiveSensitivity, value),
            (LoopIdentification.Loop3, LoopCommandType.MaxProtectiveTime) => await Write(CommandType.UpdateLoop3MaxProtectionTime, value),
            (LoopIdentification.Loop3, LoopCommandType.MaxAutomaticStopTime) => await Write(CommandType.UpdateLoop3MaxStopTime, value),
            (LoopIdentification.Loop3, LoopCommandType.ParkMode) => await Write(CommandType.UpdateLoop3ParkMode, value),
            (LoopIdentification.Loop3, LoopCommandType.Immunity) => await Write(CommandType.UpdateLoop3Immunity, value),
            (LoopIdentification.Loop3, LoopCommandType.HoldTime) => await Write(CommandType.UpdateLoop3HoldTime, value),
            (LoopIdentification.Loop3, LoopCommandType.OutputLogic) => await Write(CommandType.UpdateLoop3OutputLogic, value),
            (LoopIdentification.Loop3, LoopCommandType.BoomOffset) => await Write(CommandType.UpdateLoop3BoomOffset, value),
            (LoopIdentification.Loop3, LoopCommandType.OffsetY) => await Write(CommandType.UpdateLoop3OffsetY, value),
            (LoopIdentification.Loop3, LoopCommandType.TargetType_Pedestrian) => await Write(CommandType.UpdateLoop3Pedestrian, value),
            (LoopIdentification.Loop3, LoopCommandType.TargetType_Car) => await Write(CommandType.UpdateLoop3Car, value),
            (LoopIdentification.Loop3, LoopCommandType.TargetType_Bike) => await Write(CommandType.UpdateLoop3Bike, value),
            (LoopIdentification.Loop3, LoopCommandType.TargetType_Truck) => await Write(CommandType.UpdateLoop3Truck, value),
            (LoopIdentification.Loop3, LoopCommandType.TargetType_Moto) => await Write(CommandType.UpdateLoop3Moto, value),
            _ => throw new ArgumentOutOfRangeException(nameof(command), command, null)
        };

    /// <summary>
    /// Central entry point: it filters, dispatches, then logs. A disabled command sends nothing and
    /// returns a report with Success status and the message "Command not enabled". Callers that
    /// need to know whether anything was actually sent must read ErrorMessage, not Status. That
    /// early return also skips the collector.
    /// </summary>
    public async Task<MessageReport> Write(CommandType type, object value)
    {
        // The check runs before any unboxing, so a disabled command given a wrongly typed value
        // returns quietly instead of throwing InvalidCastException.
        if (!await CommandFilterHelper.IsEnabled(type))
            return new MessageReport { Status = MessageReportStatus.Success, ErrorMessage = "Command not enabled" };

        // Each arm unboxes value to the exact type its handler takes, and unboxing requires the
        // boxed type to match. For example, a boxed int passed for UpdateBoomLength (ushort) or
        // UpdatePitchAngle (short) throws InvalidCastException. Loop commands pass their loop id
        // along, and the five target-type commands per loop share one handler, with the target
        // fixed in the arm. ResetEventLogs ignores value entirely. A CommandType without an arm
        // throws ArgumentOutOfRangeException.
        var result = type switch
        {
            CommandType.UpdateLedBrightness => await UpdateLedBrightness((LedBrightness)value),
            CommandType.UpdateServiceMode => await UpdateServiceMode((Activation)value),
            CommandType.UpdateBoomLength => await UpdateBoomLength((ushort)value),
            CommandType.StartTeachIn => await StartTeachIn((TeachInType)value),
            CommandType.UpdateBoomTeachInStatus => await UpdateBoomTeachIn((byte)value),
            CommandType.UpdateTeachInEdgeType => await UpdateTeachInEdgeType((TeachInEdgeType)value),
            CommandType.Calibrate => await ResetToPreSettings((PreSettingsType)value),
            CommandType.UpdatePitchAngle => await UpdatePitchAngle((short)value),
            CommandType.UpdateRollAngle => await UpdateRollAngle((short)value),
            CommandType.UpdateYawAngle => await UpdateYawAngle((short)value),
            CommandType.UpdateViewerTargetStatus => await UpdateViewerTargetStatus((ViewerTargetStatus)value),
            CommandType.UpdateBackgroundAdaptation => await UpdateBackgroundAdaptation((BackgroundAdaptations)value),
            CommandType.UpdateBoomFilterImmunity => await UpdateBoomFilterImmunity((BoomFilterImmunity)value),
            CommandType.UpdateAntiMasking => await UpdateAntiMasking((AntiMasking)value),
            CommandType.UpdateLoop1Activation => await UpdateLoopActivation(LoopIdentification.Loop1, (Activation)value),
            CommandType.UpdateLoop1Depth => await UpdateLoopDepth(LoopIdentification.Loop1, (ushort)value),
            CommandType.UpdateLoop1Width => await UpdateLoopWidth(LoopIdentification.Loop1, (ushort)value),
            CommandType.UpdateLoop1BoomOffset => await UpdateLoopBoomOffset(LoopIdentification.Loop1, (short)value),
            CommandType.UpdateLoop1UseType => await UpdateLoopUseType(LoopIdentification.Loop1, (LoopUseType)value),
            CommandType.UpdateLoop1DetectionType => await UpdateLoopDetectionType(LoopIdentification.Loop1, (LoopDetectionType)value),
            CommandType.UpdateLoop1OutputControl => await UpdateLoopOutputControl(LoopIdentification.Loop1, (LoopOutputControl)value),
            CommandType.UpdateLoop1MaxPresenceTime => await UpdateLoopMaxPresenceTime(LoopIdentification.Loop1, (LoopMaxActionTime)value),
            CommandType.UpdateLoop1MinPresenceTime => await UpdateLoopMinPresenceTime(LoopIdentification.Loop1, (LoopMinPresenceTime)value),
            CommandType.UpdateLoop1Immunity => await UpdateLoopImmunity(LoopIdentification.Loop1, (LoopImmunity)value),
            CommandType.UpdateLoop1HoldTime => await UpdateLoopHoldTime(LoopIdentification.Loop1, (LoopHoldTime)value),
            CommandType.UpdateLoop1OutputLogic => await UpdateLoopOutputLogic(LoopIdentification.Loop1, (LoopOutputLogic)value),
            CommandType.UpdateLoop1OffsetY => await UpdateLoopOffsetY(LoopIdentification.Loop1, (short)value),
            CommandType.UpdateLoop1Pedestrian => await UpdateLoopTargetType(LoopIdentification.Loop1, LoopTargetType.Pedestrian, (Activation)value),
            CommandType.UpdateLoop1Car => await UpdateLoopTargetType(LoopIdentification.Loop1, LoopTargetType.Car, (Activation)value),
            CommandType.UpdateLoop1Bike => await UpdateLoopTargetType(LoopIdentification.Loop1, LoopTargetType.Bike, (Activation)value),
            CommandType.UpdateLoop1Truck => await UpdateLoopTargetType(LoopIdentification.Loop1, LoopTargetType.Truck, (Activation)value),
            CommandType.UpdateLoop1Moto => await UpdateLoopTargetType(LoopIdentification.Loop1, LoopTargetType.Moto, (Activation)value),
            CommandType.UpdateLoop1Direction => await UpdateLoopDirection(LoopIdentification.Loop1, (byte)value),
            CommandType.UpdateLoop1DirectionTrigger => await UpdateLoopDirectionTrigger(LoopIdentification.Loop1, (byte)value),
            CommandType.UpdateLoop1ProtectiveSensitivity => await UpdateLoopProtectiveSensitivity(LoopIdentification.Loop1, (LoopProtectiveSensitivity)value),
            CommandType.UpdateLoop1MaxProtectionTime => await UpdateLoopMaxProtectionTime(LoopIdentification.Loop1, (LoopMaxActionTime)value),
            CommandType.UpdateLoop1MaxStopTime => await UpdateLoopMaxStopTime(LoopIdentification.Loop1, (LoopMaxActionTime)value),
            CommandType.UpdateLoop1ParkMode => await UpdateLoopParkMode(LoopIdentification.Loop1, (LoopParkMode)value),
            CommandType.UpdateLoop2Activation => await UpdateLoopActivation(LoopIdentification.Loop2, (Activation)value),
            CommandType.UpdateLoop2Depth => await UpdateLoopDepth(LoopIdentification.Loop2, (ushort)value),
            CommandType.UpdateLoop2Width => await UpdateLoopWidth(LoopIdentification.Loop2, (ushort)value),
            CommandType.UpdateLoop2BoomOffset => await UpdateLoopBoomOffset(LoopIdentification.Loop2, (short)value),
            CommandType.UpdateLoop2UseType => await UpdateLoopUseType(LoopIdentification.Loop2, (LoopUseType)value),
            CommandType.UpdateLoop2DetectionType => await UpdateLoopDetectionType(LoopIdentification.Loop2, (LoopDetectionType)value),
            CommandType.UpdateLoop2OutputControl => await UpdateLoopOutputControl(LoopIdentification.Loop2, (LoopOutputControl)value),
            CommandType.UpdateLoop2MaxPresenceTime => await UpdateLoopMaxPresenceTime(LoopIdentification.Loop2, (LoopMaxActionTime)value),
            CommandType.UpdateLoop2MinPresenceTime => await UpdateLoopMinPresenceTime(LoopIdentification.Loop2, (LoopMinPresenceTime)value),
            CommandType.UpdateLoop2Immunity => await UpdateLoopImmunity(LoopIdentification.Loop2, (LoopImmunity)value),
            CommandType.UpdateLoop2HoldTime => await UpdateLoopHoldTime(LoopIdentification.Loop2, (LoopHoldTime)value),
            CommandType.UpdateLoop2OutputLogic => await UpdateLoopOutputLogic(LoopIdentification.Loop2, (LoopOutputLogic)value),
            CommandType.UpdateLoop2OffsetY => await UpdateLoopOffsetY(LoopIdentification.Loop2, (short)value),
            CommandType.UpdateLoop2Pedestrian => await UpdateLoopTargetType(LoopIdentification.Loop2, LoopTargetType.Pedestrian, (Activation)value),
            CommandType.UpdateLoop2Car => await UpdateLoopTargetType(LoopIdentification.Loop2, LoopTargetType.Car, (Activation)value),
            CommandType.UpdateLoop2Bike => await UpdateLoopTargetType(LoopIdentification.Loop2, LoopTargetType.Bike, (Activation)value),
            CommandType.UpdateLoop2Truck => await UpdateLoopTargetType(LoopIdentification.Loop2, LoopTargetType.Truck, (Activation)value),
            CommandType.UpdateLoop2Moto => await UpdateLoopTargetType(LoopIdentification.Loop2, LoopTargetType.Moto, (Activation)value),
            CommandType.UpdateLoop2Direction => await UpdateLoopDirection(LoopIdentification.Loop2, (byte)value),
            CommandType.UpdateLoop2DirectionTrigger => await UpdateLoopDirectionTrigger(LoopIdentification.Loop2, (byte)value),
            CommandType.UpdateLoop2ProtectiveSensitivity => await UpdateLoopProtectiveSensitivity(LoopIdentification.Loop2, (LoopProtectiveSensitivity)value),
            CommandType.UpdateLoop2MaxProtectionTime => await UpdateLoopMaxProtectionTime(LoopIdentification.Loop2, (LoopMaxActionTime)value),
            CommandType.UpdateLoop2MaxStopTime => await UpdateLoopMaxStopTime(LoopIdentification.Loop2, (LoopMaxActionTime)value),
            CommandType.UpdateLoop2ParkMode => await UpdateLoopParkMode(LoopIdentification.Loop2, (LoopParkMode)value),
            CommandType.UpdateLoop3Activation => await UpdateLoopActivation(LoopIdentification.Loop3, (Activation)value),
            CommandType.UpdateLoop3Depth => await UpdateLoopDepth(LoopIdentification.Loop3, (ushort)value),
            CommandType.UpdateLoop3Width => await UpdateLoopWidth(LoopIdentification.Loop3, (ushort)value),
            CommandType.UpdateLoop3BoomOffset => await UpdateLoopBoomOffset(LoopIdentification.Loop3, (short)value),
            CommandType.UpdateLoop3UseType => await UpdateLoopUseType(LoopIdentification.Loop3, (LoopUseType)value),
            CommandType.UpdateLoop3DetectionType => await UpdateLoopDetectionType(LoopIdentification.Loop3, (LoopDetectionType)value),
            CommandType.UpdateLoop3OutputControl => await UpdateLoopOutputControl(LoopIdentification.Loop3, (LoopOutputControl)value),
            CommandType.UpdateLoop3MaxPresenceTime => await UpdateLoopMaxPresenceTime(LoopIdentification.Loop3, (LoopMaxActionTime)value),
            CommandType.UpdateLoop3MinPresenceTime => await UpdateLoopMinPresenceTime(LoopIdentification.Loop3, (LoopMinPresenceTime)value),
            CommandType.UpdateLoop3Immunity => await UpdateLoopImmunity(LoopIdentification.Loop3, (LoopImmunity)value),
            CommandType.UpdateLoop3HoldTime => await UpdateLoopHoldTime(LoopIdentification.Loop3, (LoopHoldTime)value),
            CommandType.UpdateLoop3OutputLogic => await UpdateLoopOutputLogic(LoopIdentification.Loop3, (LoopOutputLogic)value),
            CommandType.UpdateLoop3OffsetY => await UpdateLoopOffsetY(LoopIdentification.Loop3, (short)value),
            CommandType.UpdateLoop3Pedestrian => await UpdateLoopTargetType(LoopIdentification.Loop3, LoopTargetType.Pedestrian, (Activation)value),
            CommandType.UpdateLoop3Car => await UpdateLoopTargetType(LoopIdentification.Loop3, LoopTargetType.Car, (Activation)value),
            CommandType.UpdateLoop3Bike => await UpdateLoopTargetType(LoopIdentification.Loop3, LoopTargetType.Bike, (Activation)value),
            CommandType.UpdateLoop3Truck => await UpdateLoopTargetType(LoopIdentification.Loop3, LoopTargetType.Truck, (Activation)value),
            CommandType.UpdateLoop3Moto => await UpdateLoopTargetType(LoopIdentification.Loop3, LoopTargetType.Moto, (Activation)value),
            CommandType.UpdateLoop3Direction => await UpdateLoopDirection(LoopIdentification.Loop3, (byte)value),
            CommandType.UpdateLoop3DirectionTrigger => await UpdateLoopDirectionTrigger(LoopIdentification.Loop3, (byte)value),
            CommandType.UpdateLoop3ProtectiveSensitivity => await UpdateLoopProtectiveSensitivity(LoopIdentification.Loop3, (LoopProtectiveSensitivity)value),
            CommandType.UpdateLoop3MaxProtectionTime => await UpdateLoopMaxProtectionTime(LoopIdentification.Loop3, (LoopMaxActionTime)value),
            CommandType.UpdateLoop3MaxStopTime => await UpdateLoopMaxStopTime(LoopIdentification.Loop3, (LoopMaxActionTime)value),
            CommandType.UpdateLoop3ParkMode => await UpdateLoopParkMode(LoopIdentification.Loop3, (LoopParkMode)value),
            CommandType.UpdateTestInputResponse => await UpdateTestInputResponse((TestInputResponseType)value),
            CommandType.UpdateTestInputMode => await UpdateTestInputMode((TestInputMode)value),
            CommandType.UpdateTestInputLogic => await UpdateTestInputLogic((TestInputLogic)value),
            CommandType.FactoryReset => await FactoryReset((FactoryResetType)value),
            CommandType.ResetEventLogs => await ResetEventLogs(),
            CommandType.UpdateSensorName => await UpdateSensorName((string)value),
            CommandType.UpdateUserPassword => await UpdateUserPassword((uint)value),
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
        };

        // Log for later
        if (result.Status == MessageReportStatus.Success)
            _ecosystemDataCollector.Collect(type.ToString(), type == CommandType.UpdateUserPassword ? "***" : value, DataCollectingType.SendCommand);

        // Failed reports come back unchanged and are never passed to the collector.
        return result;
    }


    /// <summary>
    /// The teach-in type travels as a single byte, its enum code narrowed with a byte cast. Every
    /// enum-valued handler below uses the same one-byte payload pattern.
    /// </summary>
    private async Task<MessageReport> StartTeachIn(TeachInType type)
        => await SendGcidWriteCommand(AllCommands.StartTeachIn, new[] { (byte)type });


    /// <summary>
    /// Public, and not dispatched from Write, so callers use it directly; that path skips the
    /// enable filter and the collector. The status byte is sent exactly as given.
    /// </summary>
    public async Task<MessageReport> UpdateTeachInStatus(byte status)
        => await SendGcidWriteCommand(AllCommands.TeachInStatus, new[] { status });


    /// <summary>
    /// Reached from Write as UpdateBoomTeachInStatus, which unboxes a byte. Calling it directly
    /// instead skips the filter and the collector.
    /// </summary>
    public async Task<MessageReport> UpdateBoomTeachIn(byte status)
        => await SendGcidWriteCommand(AllCommands.TeachInBoom, new[] { status });


    /// <summary>
    /// Reached from Write as UpdateTeachInEdgeType. The edge type's enum code is the whole one-byte
    /// payload.
    /// </summary>
    public async Task<MessageReport> UpdateTeachInEdgeType(TeachInEdgeType edgeType)
        => await SendGcidWriteCommand(AllCommands.TeachInEdgeType, new[] { (byte)edgeType });


    /// <summary>
    /// Only reachable directly, never through Write, so no enable check or data collection applies
    /// to teach-in commands sent this way.
    /// </summary>
    public async Task<MessageReport> UpdateTeachInCommand(TeachInCommand command)
        => await SendGcidWriteCommand(AllCommands.TeachInCommand, new[] { (byte)command });


    /// <summary>
    /// Sends the loop enum's own code as the payload under one shared teach-in command id. This
    /// differs from the UpdateLoop handlers, which instead choose a separate command id per loop.
    /// </summary>
    public async Task<MessageReport> SelectLoopForTeachIn(LoopIdentification selectedLoop)
        => await SendGcidWriteCommand(AllCommands.TeachInLoopSelection, new[] { (byte)selectedLoop });


    /// <summary>
    /// Direct-call helper like the other teach-in selectors. The loop type's enum code is the
    /// one-byte payload.
    /// </summary>
    public async Task<MessageReport> SelectLoopTypeForTeachIn(TeachInLoopType loopType)
        => await SendGcidWriteCommand(AllCommands.TeachInLoopType, new[] { (byte)loopType });


    /// <summary>
    /// Private, so the only way in is Write with FactoryReset, which means the enable filter always
    /// runs first.
    /// </summary>
    private async Task<MessageReport> FactoryReset(FactoryResetType resetType)
        => await SendGcidWriteCommand(AllCommands.FactoryReset, new[] { (byte)resetType });


    /// <summary>
    /// The payload is fixed at a single byte of 1. Through Write as ResetEventLogs the passed value
    /// is ignored; a direct call skips the filter and the collector.
    /// </summary>
    public async Task<MessageReport> ResetEventLogs()
        => await SendGcidWriteCommand(AllCommands.ResetEventLogs, new byte[] { 1 });


    /// <summary>
    /// BitConverter.GetBytes on a uint yields four bytes in the machine's byte order. On a
    /// little-endian device, 1234 (0x000004D2) goes out as D2 04 00 00. Write logs this command's
    /// value as "***" instead of the number.
    /// </summary>
    private async Task<MessageReport> UpdateUserPassword(uint password)
        => await SendGcidWriteCommand(AllCommands.UserPassword, BitConverter.GetBytes(password));


    /// <summary>
    /// true is encoded as 1 and false as 2, not as 0, so a reader of the wire data must not treat 0
    /// as "no". Public and outside Write, so it is neither filtered nor logged.
    /// </summary>
    public async Task<MessageReport> ConfirmationCommand(bool confirm)
        => await SendGcidWriteCommand(AllCommands.ConfirmationCommand, new[] { (byte)(confirm ? 1 : 2) });

   

    /// <summary>
    /// Encoding.ASCII replaces each character outside 0–127 with '?', so "Café" is sent as "Caf?".
    /// The payload is exactly one byte per character, with no terminator or length limit added
    /// here. A null name throws ArgumentNullException before anything is sent.
    /// </summary>
    private async Task<MessageReport> UpdateSensorName(string newName)
        => await SendGcidWriteCommand(AllCommands.SensorName, System.Text.Encoding.ASCII.GetBytes(newName));


    /// <summary>
    /// Pattern shared by every per-loop handler below: the loop id selects one of three
    /// loop-specific command ids, and any other loop throws a plain Exception. Write only ever
    /// passes Loop1, Loop2 or Loop3, so that throw is not reached through it.
    /// </summary>
    private async Task<MessageReport> UpdateLoopActivation(LoopIdentification loopId, Activation activation)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Activation,
            LoopIdentification.Loop2 => AllCommands.Loop2_Activation,
            LoopIdentification.Loop3 => AllCommands.Loop3_Activation,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)activation });
    }


    /// <summary>
    /// Depth is an unsigned 16-bit value sent as two bytes in machine byte order. On a
    /// little-endian device, 300 (0x012C) goes out as 2C 01.
    /// </summary>
    private async Task<MessageReport> UpdateLoopDepth(LoopIdentification loopId, ushort depth)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Depth,
            LoopIdentification.Loop2 => AllCommands.Loop2_Depth,
            LoopIdentification.Loop3 => AllCommands.Loop3_Depth,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, BitConverter.GetBytes(depth));
    }


    /// <summary>
    /// Uses the same two-byte unsigned encoding as depth. 65535 is the largest value that fits and
    /// is sent as FF FF.
    /// </summary>
    private async Task<MessageReport> UpdateLoopWidth(LoopIdentification loopId, ushort width)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Width,
            LoopIdentification.Loop2 => AllCommands.Loop2_Width,
            LoopIdentification.Loop3 => AllCommands.Loop3_Width,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, BitConverter.GetBytes(width));
    }


    /// <summary>
    /// Signed 16-bit, so negative offsets go out in two's complement. On a little-endian device, -1
    /// is sent as FF FF and -2 as FE FF.
    /// </summary>
    private async Task<MessageReport> UpdateLoopBoomOffset(LoopIdentification loopId, short boomOffset)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_BoomOffset,
            LoopIdentification.Loop2 => AllCommands.Loop2_BoomOffset,
            LoopIdentification.Loop3 => AllCommands.Loop3_BoomOffset,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, BitConverter.GetBytes(boomOffset));
    }


    /// <summary>
    /// The use type's enum code is narrowed to one byte and sent under the chosen loop's command
    /// id.
    /// </summary>
    private async Task<MessageReport> UpdateLoopUseType(LoopIdentification loopId, LoopUseType useType)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_UseType,
            LoopIdentification.Loop2 => AllCommands.Loop2_UseType,
            LoopIdentification.Loop3 => AllCommands.Loop3_UseType,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)useType });
    }


    /// <summary>
    /// Same one-byte enum payload as the use type; only the three command ids differ.
    /// </summary>
    private async Task<MessageReport> UpdateLoopDetectionType(LoopIdentification loopId, LoopDetectionType detectionType)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_DetectionType,
            LoopIdentification.Loop2 => AllCommands.Loop2_DetectionType,
            LoopIdentification.Loop3 => AllCommands.Loop3_DetectionType,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)detectionType });
    }


    /// <summary>
    /// One-byte enum payload under a per-loop command id; Write reaches it for
    /// UpdateLoop1/2/3OutputControl.
    /// </summary>
    private async Task<MessageReport> UpdateLoopOutputControl(LoopIdentification loopId, LoopOutputControl outputControl)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_OutputControl,
            LoopIdentification.Loop2 => AllCommands.Loop2_OutputControl,
            LoopIdentification.Loop3 => AllCommands.Loop3_OutputControl,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)outputControl });
    }


    /// <summary>
    /// Takes its own LoopMinPresenceTime enum, unlike the max presence, protection and stop time
    /// handlers, which all share LoopMaxActionTime.
    /// </summary>
    private async Task<MessageReport> UpdateLoopMinPresenceTime(LoopIdentification loopId, LoopMinPresenceTime minPresenceTime)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_MinPresenceTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_MinPresenceTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_MinPresenceTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)minPresenceTime });
    }


    /// <summary>
    /// Shares LoopMaxActionTime with the protection and stop time handlers. Only the command id
    /// differs, so the same enum value produces the same payload byte for all three.
    /// </summary>
    private async Task<MessageReport> UpdateLoopMaxPresenceTime(LoopIdentification loopId, LoopMaxActionTime maxActionTime)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_MaxPresenceTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_MaxPresenceTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_MaxPresenceTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)maxActionTime });
    }


    /// <summary>
    /// One-byte immunity code under a per-loop command id.
    /// </summary>
    private async Task<MessageReport> UpdateLoopImmunity(LoopIdentification loopId, LoopImmunity immunity)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Immunity,
            LoopIdentification.Loop2 => AllCommands.Loop2_Immunity,
            LoopIdentification.Loop3 => AllCommands.Loop3_Immunity,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)immunity });
    }


    /// <summary>
    /// One-byte hold time code under a per-loop command id.
    /// </summary>
    private async Task<MessageReport> UpdateLoopHoldTime(LoopIdentification loopId, LoopHoldTime holdTime)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_HoldTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_HoldTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_HoldTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)holdTime });
    }


    /// <summary>
    /// One-byte output logic code under a per-loop command id.
    /// </summary>
    private async Task<MessageReport> UpdateLoopOutputLogic(LoopIdentification loopId, LoopOutputLogic outputLogic)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_OutputLogic,
            LoopIdentification.Loop2 => AllCommands.Loop2_OutputLogic,
            LoopIdentification.Loop3 => AllCommands.Loop3_OutputLogic,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)outputLogic });
    }


    /// <summary>
    /// Encoded like the boom offset: a signed 16-bit value in two's complement, two bytes in
    /// machine byte order.
    /// </summary>
    private async Task<MessageReport> UpdateLoopOffsetY(LoopIdentification loopId, short offset)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_OffsetY,
            LoopIdentification.Loop2 => AllCommands.Loop2_OffsetY,
            LoopIdentification.Loop3 => AllCommands.Loop3_OffsetY,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, BitConverter.GetBytes(offset));
    }


    /// <summary>
    /// Two-level switch, loop first and then target, giving 15 distinct command ids. Each target
    /// type is switched on or off by its own command carrying an Activation byte, not by one
    /// combined value. Example: (Loop3, Bike, value) selects Loop3_Bike. An unknown target throws
    /// inside the inner switch, before the loop's default arm is considered.
    /// </summary>
    private async Task<MessageReport> UpdateLoopTargetType(LoopIdentification loopId, LoopTargetType targetType, Activation activation)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => targetType switch
            {
                LoopTargetType.Pedestrian => AllCommands.Loop1_Pedestrian,
                LoopTargetType.Car => AllCommands.Loop1_Car,
                LoopTargetType.Bike => AllCommands.Loop1_Bike,
                LoopTargetType.Truck => AllCommands.Loop1_Truck,
                LoopTargetType.Moto => AllCommands.Loop1_Moto,
                _ => throw new Exception($"Unknown target type : {targetType}"),
            },
            LoopIdentification.Loop2 => targetType switch
            {
                LoopTargetType.Pedestrian => AllCommands.Loop2_Pedestrian,
                LoopTargetType.Car => AllCommands.Loop2_Car,
                LoopTargetType.Bike => AllCommands.Loop2_Bike,
                LoopTargetType.Truck => AllCommands.Loop2_Truck,
                LoopTargetType.Moto => AllCommands.Loop2_Moto,
                _ => throw new Exception($"Unknown target type : {targetType}"),
            },
            LoopIdentification.Loop3 => targetType switch
            {
                LoopTargetType.Pedestrian => AllCommands.Loop3_Pedestrian,
                LoopTargetType.Car => AllCommands.Loop3_Car,
                LoopTargetType.Bike => AllCommands.Loop3_Bike,
                LoopTargetType.Truck => AllCommands.Loop3_Truck,
                LoopTargetType.Moto => AllCommands.Loop3_Moto,
                _ => throw new Exception($"Unknown target type : {targetType}"),
            },
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)activation });
    }


    /// <summary>
    /// Same LoopMaxActionTime byte as the max presence time, sent under the protection time command
    /// id for the loop.
    /// </summary>
    private async Task<MessageReport> UpdateLoopMaxProtectionTime(LoopIdentification loopId, LoopMaxActionTime maxActionTime)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_MaxProtectionTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_MaxProtectionTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_MaxProtectionTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)maxActionTime });
    }


    /// <summary>
    /// Takes a raw byte rather than an enum, so a caller of Write must box an actual byte. The
    /// value is sent unchanged, without any range check.
    /// </summary>
    private async Task<MessageReport> UpdateLoopDirectionTrigger(LoopIdentification loopId, byte directionTrigger)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_DirectionTrigger,
            LoopIdentification.Loop2 => AllCommands.Loop2_DirectionTrigger,
            LoopIdentification.Loop3 => AllCommands.Loop3_DirectionTrigger,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { directionTrigger });
    }


    /// <summary>
    /// Raw byte like the direction trigger: Write unboxes a byte, and the value is sent as the
    /// single payload byte.
    /// </summary>
    private async Task<MessageReport> UpdateLoopDirection(LoopIdentification loopId, byte direction)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Direction,
            LoopIdentification.Loop2 => AllCommands.Loop2_Direction,
            LoopIdentification.Loop3 => AllCommands.Loop3_Direction,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { direction });
    }


    /// <summary>
    /// One-byte protective sensitivity code under a per-loop command id.
    /// </summary>
    private async Task<MessageReport> UpdateLoopProtectiveSensitivity(LoopIdentification loopId, LoopProtectiveSensitivity protectiveSensitivity)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_ProtectiveSensitivity,
            LoopIdentification.Loop2 => AllCommands.Loop2_ProtectiveSensitivity,
            LoopIdentification.Loop3 => AllCommands.Loop3_ProtectiveSensitivity,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)protectiveSensitivity });
    }


    /// <summary>
    /// Third user of LoopMaxActionTime, sent under the stop time command id for the loop.
    /// </summary>
    private async Task<MessageReport> UpdateLoopMaxStopTime(LoopIdentification loopId, LoopMaxActionTime maxActionTime)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_MaxStopTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_MaxStopTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_MaxStopTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)maxActionTime });
    }


    /// <summary>
    /// One-byte park mode code under a per-loop command id. It is reached only through Write, so
    /// the filter has already been consulted.
    /// </summary>
    private async Task<MessageReport> UpdateLoopParkMode(LoopIdentification loopId, LoopParkMode parkMode)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_ParkMode,
            LoopIdentification.Loop2 => AllCommands.Loop2_ParkMode,
            LoopIdentification.Loop3 => AllCommands.Loop3_ParkMode,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidWriteCommand(command, new[] { (byte)parkMode });
    }


    /// <summary>
    /// The test input handlers take no loop id; each sends its enum code as one byte under a single
    /// command id.
    /// </summary>
    private async Task<MessageReport> UpdateTestInputResponse(TestInputResponseType inputResponse)
        => await SendGcidWriteCommand(AllCommands.TestInputResponse, new[] { (byte)inputResponse });


    /// <summary>
    /// One-byte test input mode code, reached from Write as UpdateTestInputMode.
    /// </summary>
    private async Task<MessageReport> UpdateTestInputMode(TestInputMode inputMode)
        => await SendGcidWriteCommand(AllCommands.TestInputMode, new[] { (byte)inputMode });


    /// <summary>
    /// One-byte test input logic code, reached from Write as UpdateTestInputLogic.
    /// </summary>
    private async Task<MessageReport> UpdateTestInputLogic(TestInputLogic inputLogic)
        => await SendGcidWriteCommand(AllCommands.TestInputLogic, new[] { (byte)inputLogic });

    /// <summary>
    /// The brightness is sent under the ActivateLed command id; the brightness enum code is the
    /// whole payload.
    /// </summary>
    private async Task<MessageReport> UpdateLedBrightness(LedBrightness brightness)
        => await SendGcidWriteCommand(AllCommands.ActivateLed, new[] { (byte)brightness });

    /// <summary>
    /// Service mode uses the same Activation enum as the loop and target switches, sent as one
    /// byte.
    /// </summary>
    private async Task<MessageReport> UpdateServiceMode(Activation activation)
        => await SendGcidWriteCommand(AllCommands.ServiceMode, new[] { (byte)activation });

    /// <summary>
    /// Unsigned 16-bit like loop depth and width; on a little-endian device, 300 goes out as 2C 01.
    /// </summary>
    private async Task<MessageReport> UpdateBoomLength(ushort boomLength)
        => await SendGcidWriteCommand(AllCommands.BoomLength, BitConverter.GetBytes(boomLength));

    /// <summary>
    /// Reached from Write as CommandType.Calibrate. The method, command type and command id carry
    /// different names, so trace calibration through PreSettings.
    /// </summary>
    private async Task<MessageReport> ResetToPreSettings(PreSettingsType type)
    => await SendGcidWriteCommand(AllCommands.PreSettings, new[] { (byte)type });


    /// <summary>
    /// Signed 16-bit angle in machine byte order. On a little-endian device, -90 (0xFFA6) is sent
    /// as A6 FF.
    /// </summary>
    private async Task<MessageReport> UpdatePitchAngle(short angle)
    => await SendGcidWriteCommand(AllCommands.PitchAngle, BitConverter.GetBytes(angle));


    /// <summary>
    /// Same signed two-byte encoding as the pitch angle.
    /// </summary>
    private async Task<MessageReport> UpdateRollAngle(short angle)
    => await SendGcidWriteCommand(AllCommands.RollAngle, BitConverter.GetBytes(angle));


    /// <summary>
    /// Same signed two-byte encoding as the pitch and roll angles.
    /// </summary>
    private async Task<MessageReport> UpdateYawAngle(short angle)
    => await SendGcidWriteCommand(AllCommands.YawAngle, BitConverter.GetBytes(angle));

    /// <summary>
    /// One-byte viewer target status code under a single command id.
    /// </summary>
    private async Task<MessageReport> UpdateViewerTargetStatus(ViewerTargetStatus targetStatus)
        => await SendGcidWriteCommand(AllCommands.ViewerTargetStatus, new[] { (byte)targetStatus });

    /// <summary>
    /// One-byte background adaptation code, reached from Write as UpdateBackgroundAdaptation.
    /// </summary>
    private async Task<MessageReport> UpdateBackgroundAdaptation(BackgroundAdaptations type)
        => await SendGcidWriteCommand(AllCommands.BackgroundAdaptation, new[] { (byte)type });

    /// <summary>
    /// One-byte boom filter immunity code, reached from Write as UpdateBoomFilterImmunity after the
    /// enable check.
    /// </summary>
    private async Task<MessageReport> UpdateBoomFilterImmunity(BoomFilterImmunity immunity)
        => await SendGcidWriteCommand(AllCommands.BoomFilterImmunity, new[] { (byte)immunity });

    /// <summary>
    /// One-byte anti-masking code, reached from Write as UpdateAntiMasking after the enable check.
    /// </summary>
    private async Task<MessageReport> UpdateAntiMasking(AntiMasking antiMasking)
        => await SendGcidWriteCommand(AllCommands.AntiMasking, new[] { (byte)antiMasking });
}
