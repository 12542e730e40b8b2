/*
 * Declares the asynchronous reads of sensor settings and readings. Most getters return a
 * MessageReportWithData typed to the value read, so a caller gets both the message outcome and the
 * data. Loop getters take a LoopIdentification to choose which loop to read. GetMultiData batches
 * several command types into one call. The two target getters return bare lists with no report
 * around them.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface ICommandFetcher
{
    /// <summary>
    /// Results are keyed by CommandType, so a command listed twice can map to only one entry.
    /// Values come back as IMessageReportWithData and must be cast to the concrete typed report to
    /// reach the data.
    /// </summary>
    Task<Dictionary<CommandType, IMessageReportWithData>> GetMultiData(List<CommandType> commands);

    /// <summary>
    /// Teach-in reads: the start type, the status, a byte progress value, the loop selection and
    /// loop type as raw bytes, and the first and last launcher.
    /// </summary>
    Task<MessageReportWithData<TeachInType>> GetStartTeachIn();
    Task<MessageReportWithData<TeachInStatus>> GetTeachInStatus();
    Task<MessageReportWithData<byte>> GetTeachInProgressBar();
    Task<MessageReportWithData<byte>> GetTeachInLoopSelection();
    Task<MessageReportWithData<byte>> GetTeachInLoopType();
    Task<MessageReportWithData<TeachInLauncher>> GetTeachInFirstLauncher();
    Task<MessageReportWithData<TeachInLauncher>> GetTeachInLastLauncher();


    Task<MessageReportWithData<FactoryResetType>> GetFactoryReset();
    /// <summary>
    /// Operating time and power supply both come back as uint.
    /// </summary>
    Task<MessageReportWithData<uint>> GetOperatingTime();
    Task<MessageReportWithData<uint>> GetPowerSupply();

    Task<MessageReportWithData<string>> GetSensorName();
    Task<MessageReportWithData<uint>> GetCanNumber();

    Task<MessageReportWithData<uint>> GetUserPassword();

    Task<MessageReportWithData<uint>> GetSoftwarePartNumber();
    Task<MessageReportWithData<ushort>> GetSoftwareVersion();
    Task<MessageReportWithData<ushort>> GetSoftwareRevision();

    Task<MessageReportWithData<uint>> GetConfigurationPartNumber();
    Task<MessageReportWithData<byte>> GetConfigurationVersion();

    Task<MessageReportWithData<ushort>> GetSoftwarePrototype();

    /// <summary>
    /// Each loop getter reads one parameter of the loop named by loopId and wraps it in a typed
    /// report.
    /// </summary>
    Task<MessageReportWithData<Activation>> GetLoopActivation(LoopIdentification loopId);
    Task<MessageReportWithData<ushort>> GetLoopDepth(LoopIdentification loopId);
    Task<MessageReportWithData<ushort>> GetLoopWidth(LoopIdentification loopId);
    Task<MessageReportWithData<short>> GetLoopBoomOffset(LoopIdentification loopId);
    Task<MessageReportWithData<LoopUseType>> GetLoopUseType(LoopIdentification loopId);
    Task<MessageReportWithData<LoopDetectionType>> GetLoopDetectionType(LoopIdentification loopId);
    Task<MessageReportWithData<LoopOutputControl>> GetLoopOutputControl(LoopIdentification loopId);
    Task<MessageReportWithData<LoopMinPresenceTime>> GetLoopMinPresenceTime(LoopIdentification loopId);
    /// <summary>
    /// Returns LoopMaxActionTime, the same type used by GetLoopMaxProtectionTime and
    /// GetLoopMaxStopTime.
    /// </summary>
    Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxPresenceTime(LoopIdentification loopId);
    Task<MessageReportWithData<LoopImmunity>> GetLoopImmunity(LoopIdentification loopId);
    Task<MessageReportWithData<LoopHoldTime>> GetLoopHoldTime(LoopIdentification loopId);
    Task<MessageReportWithData<LoopOutputLogic>> GetLoopOutputLogic(LoopIdentification loopId);
    Task<MessageReportWithData<short>> GetLoopOffsetY(LoopIdentification loopId);
    /// <summary>
    /// Needs a target type as well as the loop and reports whether that target type is activated on
    /// that loop.
    /// </summary>
    Task<MessageReportWithData<Activation>> GetLoopTargetType(LoopIdentification loopId, LoopTargetType targetType);
    Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxProtectionTime(LoopIdentification loopId);
    /// <summary>
    /// Direction trigger and direction come back as raw bytes, not as enum values.
    /// </summary>
    Task<MessageReportWithData<byte>> GetLoopDirectionTrigger(LoopIdentification loopId);
    Task<MessageReportWithData<byte>> GetLoopDirection(LoopIdentification loopId);
    Task<MessageReportWithData<LoopProtectiveSensitivity>> GetLoopProtectiveSensitivity(LoopIdentification loopId);
    Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxStopTime(LoopIdentification loopId);
    Task<MessageReportWithData<LoopParkMode>> GetLoopParkMode(LoopIdentification loopId);

    Task<MessageReportWithData<TestInputResponseType>> GetTestInputResponse();
    Task<MessageReportWithData<TestInputMode>> GetTestInputMode();
    Task<MessageReportWithData<TestInputLogic>> GetTestInputLogic();

    Task<MessageReportWithData<BackgroundAdaptations>> GetBackgroundAdaptation();

    Task<MessageReportWithData<LedBrightness>> GetLedActivation();

    Task<MessageReportWithData<Activation>> GetServiceMode();

    Task<MessageReportWithData<ushort>> GetBoomLength();

    Task<MessageReportWithData<byte>> GetPreSettings();

    /// <summary>
    /// Pitch, roll and yaw come back as signed shorts.
    /// </summary>
    Task<MessageReportWithData<short>> GetPitchAngle();
    Task<MessageReportWithData<short>> GetRollAngle();
    Task<MessageReportWithData<short>> GetYawAngle();

    Task<MessageReportWithData<ViewerTargetStatus>> GetViewerTargetStatus();

    Task<MessageReportWithData<short>> GetSensorTemperature();

    Task<MessageReportWithData<BoomFilterImmunity>> GetBoomFilterImmunity();

    Task<MessageReportWithData<AntiMasking>> GetAntiMasking();

    /// <summary>
    /// Protection depths are unsigned, while the X and Y offsets are signed and can be negative.
    /// </summary>
    Task<MessageReportWithData<ushort>> GetProtectionMinDepth();
    Task<MessageReportWithData<ushort>> GetProtectionMaxDepth();
    Task<MessageReportWithData<short>> GetProtectionMinXOffset();
    Task<MessageReportWithData<short>> GetProtectionMaxXOffset();
    Task<MessageReportWithData<short>> GetProtectionYOffset();

    /// <summary>
    /// Unlike the other getters, these return plain lists, so no message report is available to
    /// check the outcome of the read.
    /// </summary>
    Task<List<FmcwTarget>> GetFmcwTargets();
    Task<List<AreaTarget>> GetAreaTargets();
}
