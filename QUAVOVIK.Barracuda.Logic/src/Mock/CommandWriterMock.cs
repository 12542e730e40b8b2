/*
 * Answers every write, teach-in, reset and loop-setting request of the command writer contract
 * with a report whose Status is Success, without reading any argument or keeping any state. Each
 * method builds a fresh MessageReport and wraps it in an already-completed task through
 * Task.FromResult, so awaiting callers resume synchronously and the order of calls does not
 * matter. Code that depends on ICommandWriter can run through its success paths with no device
 * connection.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.Logic.Mock;

/// <summary>
/// Holds no fields, so instances share nothing and the methods can be called concurrently or in any
/// order. No method here produces a non-success status, so callers' error-handling branches are not
/// reached through this class.
/// </summary>
public class CommandWriterMock : ICommandWriter
{
    /// <summary>
    /// The generic write ignores both the command type and the boxed value; a null value is
    /// accepted like any other because it is never dereferenced.
    /// </summary>
    public Task<MessageReport> Write(CommandType type, object value) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// The loop-scoped generic write discards loop, command and value alike, so an unrecognised
    /// loop identification still yields Success.
    /// </summary>
    public Task<MessageReport> Write(LoopIdentification loop, LoopCommandType command, object value) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// Starting teach-in records nothing, so later teach-in status, command or loop-selection calls
    /// succeed whether or not this one ran first.
    /// </summary>
    public Task<MessageReport> StartTeachIn(TeachInType type) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateTeachInStatus(byte status) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateTeachInCommand(TeachInCommand command) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> SelectLoopForTeachIn(LoopIdentification selectedLoop) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> SelectLoopTypeForTeachIn(TeachInLoopType loopType) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// The reset type is ignored and nothing is cleared; ResetEventLogs and ResetToPreSettings
    /// below behave the same way.
    /// </summary>
    public Task<MessageReport> FactoryReset(FactoryResetType resetType) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> ResetEventLogs() => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// The password is neither range-checked nor stored; for example 0 and uint.MaxValue both
    /// return the same Success report.
    /// </summary>
    public Task<MessageReport> UpdateUserPassword(uint password) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> ConfirmationCommand(bool confirm) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// A null or empty name is accepted, since the string is never read.
    /// </summary>
    public Task<MessageReport> UpdateSensorName(string newName) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopActivation(LoopIdentification loopId, Activation activation) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// Depth and width are unsigned shorts taken without bounds checks, so both 0 and 65535
    /// succeed.
    /// </summary>
    public Task<MessageReport> UpdateLoopDepth(LoopIdentification loopId, ushort depth) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopWidth(LoopIdentification loopId, ushort width) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// Signed offsets such as -32768 are accepted as they are; nothing is clamped or converted.
    /// </summary>
    public Task<MessageReport> UpdateLoopBoomOffset(LoopIdentification loopId, short boomOffset) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopUseType(LoopIdentification loopId, LoopUseType useType) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopDetectionType(LoopIdentification loopId, LoopDetectionType detectionType) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopOutputControl(LoopIdentification loopId, LoopOutputControl outputControl) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopMinPresenceTime(LoopIdentification loopId, LoopMinPresenceTime minPresenceTime) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopMaxPresenceTime(LoopIdentification loopId, LoopMaxActionTime maxActionTime) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopImmunity(LoopIdentification loopId, LoopImmunity immunity) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopHoldTime(LoopIdentification loopId, LoopHoldTime holdTime) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopOutputLogic(LoopIdentification loopId, LoopOutputLogic outputLogic) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopOffsetY(LoopIdentification loopId, short offset) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// Target type and activation arrive together in one call, but neither is inspected or checked
    /// against the other.
    /// </summary>
    public Task<MessageReport> UpdateLoopTargetType(LoopIdentification loopId, LoopTargetType targetType, Activation activation) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopMaxProtectionTime(LoopIdentification loopId, LoopMaxActionTime maxActionTime) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// Direction trigger and direction come in as raw bytes with no mapping to named values, so any
    /// value from 0 to 255 succeeds.
    /// </summary>
    public Task<MessageReport> UpdateLoopDirectionTrigger(LoopIdentification loopId, byte directionTrigger) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopDirection(LoopIdentification loopId, byte direction) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopProtectiveSensitivity(LoopIdentification loopId, LoopProtectiveSensitivity protectiveSensitivity) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLoopMaxStopTime(LoopIdentification loopId, LoopMaxActionTime maxActionTime) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateTestInputResponse(TestInputResponseType inputResponse) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateTestInputMode(TestInputMode inputMode) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateTestInputLogic(TestInputLogic inputLogic) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateLedBrightness(LedBrightness brightness) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateServiceMode(Activation activation) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// Boom length gets no bounds check, like the loop dimensions above.
    /// </summary>
    public Task<MessageReport> UpdateBoomLength(ushort boomLength) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> ResetToPreSettings(PreSettingsType type) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    /// <summary>
    /// Pitch and roll angles are signed shorts and, like every other parameter here, go
    /// unvalidated. Each call returns its own new report instance rather than a shared one.
    /// </summary>
    public Task<MessageReport> UpdatePitchAngle(short angle) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });

    public Task<MessageReport> UpdateRollAngle(short angle) => Task.FromResult(new MessageReport
    { Status = MessageReportStatus.Success });
}
