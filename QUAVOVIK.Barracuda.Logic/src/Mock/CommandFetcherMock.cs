/*
 * Answers every ICommandFetcher query from fixed in-memory values instead of exchanging any
 * messages, so callers receive device-like reports without a connection. Each report-returning
 * getter builds a fresh MessageReportWithData with Status DataOk and a Result wrapping one
 * hard-coded value, then returns it through Task.FromResult, so the task is already complete when
 * the caller gets it. No state is kept between calls and no call order is required. The per-loop
 * getters ignore their LoopIdentification, except GetLoopDetectionType, which picks a value per
 * loop and throws for any other id. The two target queries return new empty lists.
 */
using System.Runtime.CompilerServices;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Barracuda.Logic.Mock;

/// <summary>
/// Holds no fields, so all instances behave the same and concurrent calls cannot interfere with
/// each other. Every value below is fixed in code, so changing one here changes what every consumer
/// of this fetcher receives for that query.
/// </summary>
public class CommandFetcherMock : ICommandFetcher
{
    public Task<Dictionary<Domain.Command.CommandType, IMessageReportWithData>> GetMultiData (List<Domain.Command.CommandType> commands)
    {
        return null!;
    }

    /// <summary>
    /// Reports teach-in type Dynamic. Like the other single-value getters, it nests the value in a
    /// MessageResult inside a report marked DataOk, so code that checks Status before reading
    /// Result.Value always takes its success path here.
    /// </summary>
    public Task<MessageReportWithData<TeachInType>> GetStartTeachIn()
    {
        return Task.FromResult( new MessageReportWithData<TeachInType>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<TeachInType> { Value = TeachInType.Dynamic }
        });
    }

    /// <summary>
    /// The report Status and the wrapped TeachInStatus are both named DataOk but come from
    /// different enums. The first describes the reply, and the second is the payload value a caller
    /// reads from Result.Value.
    /// </summary>
    public Task<MessageReportWithData<TeachInStatus>> GetTeachInStatus()
    {
        return Task.FromResult( new MessageReportWithData<TeachInStatus>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<TeachInStatus> { Value = TeachInStatus.DataOk }
        });
    }

    /// <summary>
    /// Progress is always 0 no matter how often it is polled, because nothing is counted or stored
    /// between calls.
    /// </summary>
    public Task<MessageReportWithData<byte>> GetTeachInProgressBar()
    {
        return Task.FromResult( new MessageReportWithData<byte>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<byte> { Value = 0 }
        });
    }

    /// <summary>
    /// Loop selection and loop type are returned as raw bytes with value 0, and no enum mapping is
    /// applied here. Any meaning of 0 comes from the consumer's own decoding.
    /// </summary>
    public Task<MessageReportWithData<byte>> GetTeachInLoopSelection()
    {
        return Task.FromResult( new MessageReportWithData<byte>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<byte> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<byte>> GetTeachInLoopType()
    {
        return Task.FromResult( new MessageReportWithData<byte>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<byte> { Value = 0 }
        });
    }

    /// <summary>
    /// The first and last launcher queries answer differently: FirstLauncher here and Inactive from
    /// GetTeachInLastLauncher. A caller that compares the two therefore sees distinct values.
    /// </summary>
    public Task<MessageReportWithData<TeachInLauncher>> GetTeachInFirstLauncher()
    {
        return Task.FromResult( new MessageReportWithData<TeachInLauncher>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<TeachInLauncher> { Value = TeachInLauncher.FirstLauncher }
        });
    }

    public Task<MessageReportWithData<TeachInLauncher>> GetTeachInLastLauncher()
    {
        return Task.FromResult( new MessageReportWithData<TeachInLauncher>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<TeachInLauncher> { Value = TeachInLauncher.Inactive }
        });
    }

    public Task<MessageReportWithData<FactoryResetType>> GetFactoryReset()
    {
        return Task.FromResult( new MessageReportWithData<FactoryResetType>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<FactoryResetType> { Value = FactoryResetType.Classic }
        });
    }

    /// <summary>
    /// Operating time, power supply and CAN number are returned as the plain uint constants 190,
    /// 2450 and 154896245. No unit scaling or conversion happens here, so any formatting is left to
    /// the consumer.
    /// </summary>
    public Task<MessageReportWithData<uint>> GetOperatingTime()
    {
        return Task.FromResult( new MessageReportWithData<uint>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<uint> { Value = 190 }
        });
    }

    public Task<MessageReportWithData<uint>> GetPowerSupply()
    {
        return Task.FromResult( new MessageReportWithData<uint>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<uint> { Value = 2450 }
        });
    }

    /// <summary>
    /// Returns a fixed name string. Each call creates a new report around the same string literal,
    /// which C# interns, so reports from separate calls hold the identical string instance.
    /// </summary>
    public Task<MessageReportWithData<string>> GetSensorName()
    {
        return Task.FromResult( new MessageReportWithData<string>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<string> { Value = "My_Fake_Device" }
        });
    }

    public Task<MessageReportWithData<uint>> GetCanNumber()
    {
        return Task.FromResult( new MessageReportWithData<uint>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<uint> { Value = 154896245 }
        });
    }

    public Task<MessageReportWithData<uint>> GetUserPassword()
    {
        return Task.FromResult( new MessageReportWithData<uint>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<uint> { Value = 0 }
        });
    }

    /// <summary>
    /// From here through GetSoftwarePrototype, every software and configuration identification
    /// getter reports 0 in its declared width: uint, ushort or byte. A display that joins version
    /// and revision therefore shows only zeros.
    /// </summary>
    public Task<MessageReportWithData<uint>> GetSoftwarePartNumber()
    {
        return Task.FromResult( new MessageReportWithData<uint>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<uint> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<ushort>> GetSoftwareVersion()
    {
        return Task.FromResult( new MessageReportWithData<ushort>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ushort> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<ushort>> GetSoftwareRevision()
    {
        return Task.FromResult( new MessageReportWithData<ushort>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ushort> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<uint>> GetConfigurationPartNumber()
    {
        return Task.FromResult( new MessageReportWithData<uint>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<uint> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<byte>> GetConfigurationVersion()
    {
        return Task.FromResult( new MessageReportWithData<byte>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<byte> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<ushort>> GetSoftwarePrototype()
    {
        return Task.FromResult( new MessageReportWithData<ushort>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ushort> { Value = 0 }
        });
    }

    /// <summary>
    /// loopId is never read, so every loop reports Activation.On. All other per-loop getters behave
    /// the same way, except GetLoopDetectionType.
    /// </summary>
    public Task<MessageReportWithData<Activation>> GetLoopActivation (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<Activation>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<Activation> { Value = Activation.On }
        });
    }

    /// <summary>
    /// Depth 1750 and width 1275 are ushort values and cannot be negative. GetLoopBoomOffset and
    /// GetLoopOffsetY use short, so they could carry signed offsets, although their constants here
    /// (550 and 1500) are positive.
    /// </summary>
    public Task<MessageReportWithData<ushort>> GetLoopDepth (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<ushort>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ushort> { Value = 1750 }
        });
    }

    public Task<MessageReportWithData<ushort>> GetLoopWidth (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<ushort>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ushort> { Value = 1275 }
        });
    }

    public Task<MessageReportWithData<short>> GetLoopBoomOffset (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 550 }
        });
    }

    public Task<MessageReportWithData<LoopUseType>> GetLoopUseType (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopUseType>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopUseType> { Value = LoopUseType.LaneInbound }
        });
    }

    /// <summary>
    /// Unlike the other loop getters, the answer depends on loopId: Loop1 gives Movement, Loop2
    /// gives Both and Loop3 gives Presence. For example,
    /// GetLoopDetectionType(LoopIdentification.Loop2) returns a completed task whose report has
    /// Status DataOk and Result.Value Both.
    /// </summary>
    public Task<MessageReportWithData<LoopDetectionType>> GetLoopDetectionType (LoopIdentification loopId)
    {
        var result = new MessageReportWithData<LoopDetectionType>
        {
            Status = MessageReportStatus.DataOk
        };

        // The MessageResult is filled in by the switch and only attached to the report afterwards,
        // so the report gets a Result only when a known loop has been matched.
        var resultValue = new MessageResult<LoopDetectionType>();
        switch (loopId)
        {
            case LoopIdentification.Loop1: 
                resultValue.Value = LoopDetectionType.Movement;
                break;
            case LoopIdentification.Loop2: 
                resultValue.Value = LoopDetectionType.Both;
                break;
            case LoopIdentification.Loop3:
                resultValue.Value = LoopDetectionType.Presence;
                break;
            // Any other LoopIdentification value, including an integer cast to the enum, throws
            // SwitchExpressionException, which is why System.Runtime.CompilerServices is imported.
            // The method is not async, so the exception is thrown directly at the call and is not
            // stored in a faulted task. Code that only inspects the returned task never sees it,
            // while a try block around the awaited call still catches it.
            default:
                throw new SwitchExpressionException(loopId);
        }

        result.Result = resultValue;

        return Task.FromResult( result );
    }

    public Task<MessageReportWithData<LoopOutputControl>> GetLoopOutputControl (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopOutputControl>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopOutputControl> { Value = LoopOutputControl.Pulse }
        });
    }

    public Task<MessageReportWithData<LoopMinPresenceTime>> GetLoopMinPresenceTime (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopMinPresenceTime>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopMinPresenceTime> { Value = LoopMinPresenceTime.T2 }
        });
    }

    /// <summary>
    /// Max presence time, max protection time and max stop time share the LoopMaxActionTime enum
    /// and all return Moderate, so their values here cannot be told apart.
    /// </summary>
    public Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxPresenceTime (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopMaxActionTime>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopMaxActionTime> { Value = LoopMaxActionTime.Moderate }
        });
    }

    public Task<MessageReportWithData<LoopImmunity>> GetLoopImmunity (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopImmunity>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopImmunity> { Value = LoopImmunity.R4 }
        });
    }

    public Task<MessageReportWithData<LoopHoldTime>> GetLoopHoldTime (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopHoldTime>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopHoldTime> { Value = LoopHoldTime.Time4Sec }
        });
    }


    public Task<MessageReportWithData<LoopOutputLogic>> GetLoopOutputLogic (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopOutputLogic>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopOutputLogic> { Value = LoopOutputLogic.Normal }
        });
    }

    public Task<MessageReportWithData<short>> GetLoopOffsetY (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 1500 }
        });
    }

    /// <summary>
    /// Neither loopId nor targetType is read, so every target type on every loop reports
    /// Activation.On.
    /// </summary>
    public Task<MessageReportWithData<Activation>> GetLoopTargetType (LoopIdentification loopId, LoopTargetType targetType)
    {
        return Task.FromResult( new MessageReportWithData<Activation>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<Activation> { Value = Activation.On }
        });
    }

    public Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxProtectionTime (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopMaxActionTime>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopMaxActionTime> { Value = LoopMaxActionTime.Moderate }
        });
    }

    /// <summary>
    /// Direction trigger 120 and direction 45 are raw bytes within 0 to 255 and are passed through
    /// without any conversion.
    /// </summary>
    public Task<MessageReportWithData<byte>> GetLoopDirectionTrigger (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<byte>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<byte> { Value = 120 }
        });
    }

    public Task<MessageReportWithData<byte>> GetLoopDirection (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<byte>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<byte> { Value = 45 }
        });
    }

    /// <summary>
    /// Protective sensitivity is reported as Low for every loop, and park mode further down as Off,
    /// again without reading loopId.
    /// </summary>
    public Task<MessageReportWithData<LoopProtectiveSensitivity>> GetLoopProtectiveSensitivity (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopProtectiveSensitivity>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopProtectiveSensitivity> { Value = LoopProtectiveSensitivity.Low }
        });
    }

    public Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxStopTime (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopMaxActionTime>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopMaxActionTime> { Value = LoopMaxActionTime.Moderate }
        });
    }

    public Task<MessageReportWithData<LoopParkMode>> GetLoopParkMode (LoopIdentification loopId)
    {
        return Task.FromResult( new MessageReportWithData<LoopParkMode>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LoopParkMode> { Value = LoopParkMode.Off }
        });
    }

    /// <summary>
    /// The test-input settings are reported as response Staandard, mode Off and logic Activation,
    /// using the enum members exactly as they are declared.
    /// </summary>
    public Task<MessageReportWithData<TestInputResponseType>> GetTestInputResponse()
    {
        return Task.FromResult( new MessageReportWithData<TestInputResponseType>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<TestInputResponseType> { Value = TestInputResponseType.Staandard }
        });
    }

    public Task<MessageReportWithData<TestInputMode>> GetTestInputMode()
    {
        return Task.FromResult( new MessageReportWithData<TestInputMode>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<TestInputMode> { Value = TestInputMode.Off }
        });
    }

    public Task<MessageReportWithData<TestInputLogic>> GetTestInputLogic()
    {
        return Task.FromResult( new MessageReportWithData<TestInputLogic>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<TestInputLogic> { Value = TestInputLogic.Activation }
        });
    }

    /// <summary>
    /// Returns a LedBrightness value, Off, and service mode below also reports Activation.Off.
    /// </summary>
    public Task<MessageReportWithData<LedBrightness>> GetLedActivation()
    {
        return Task.FromResult( new MessageReportWithData<LedBrightness>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<LedBrightness> { Value = LedBrightness.Off }
        });
    }

    public Task<MessageReportWithData<Activation>> GetServiceMode()
    {
        return Task.FromResult( new MessageReportWithData<Activation>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<Activation> { Value = Activation.Off }
        });
    }

    /// <summary>
    /// Boom length is the ushort 5000, returned without conversion.
    /// </summary>
    public Task<MessageReportWithData<ushort>> GetBoomLength()
    {
        return Task.FromResult( new MessageReportWithData<ushort>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ushort> { Value = 5000 }
        });
    }

    public Task<MessageReportWithData<byte>> GetPreSettings()
    {
        return Task.FromResult( new MessageReportWithData<byte>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<byte> { Value = 0 }
        });
    }

    /// <summary>
    /// Pitch, roll and yaw are signed shorts, and all three report 0.
    /// </summary>
    public Task<MessageReportWithData<short>> GetPitchAngle()
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<short>> GetRollAngle()
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<short>> GetYawAngle()
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 0 }
        });
    }

    /// <summary>
    /// The viewer target status is always Lost.
    /// </summary>
    public Task<MessageReportWithData<ViewerTargetStatus>> GetViewerTargetStatus()
    {
        return Task.FromResult( new MessageReportWithData<ViewerTargetStatus>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ViewerTargetStatus> { Value = ViewerTargetStatus.Lost }
        });
    }

    /// <summary>
    /// Sensor temperature is the short 25, with no scaling applied here.
    /// </summary>
    public Task<MessageReportWithData<short>> GetSensorTemperature()
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 25 }
        });
    }

    /// <summary>
    /// Boom filter immunity is NoImmunity, anti-masking is Deactivated and background adaptation is
    /// Activate. All three are fixed enum members returned on every call.
    /// </summary>
    public Task<MessageReportWithData<BoomFilterImmunity>> GetBoomFilterImmunity()
    {
        return Task.FromResult( new MessageReportWithData<BoomFilterImmunity>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<BoomFilterImmunity> { Value = BoomFilterImmunity.NoImmunity }
        });
    }

    public Task<MessageReportWithData<AntiMasking>> GetAntiMasking()
    {
        return Task.FromResult( new MessageReportWithData<AntiMasking>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<AntiMasking> { Value = AntiMasking.Deactivated }
        });
    }

    public Task<MessageReportWithData<BackgroundAdaptations>> GetBackgroundAdaptation()
    {
        return Task.FromResult( new MessageReportWithData<BackgroundAdaptations>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<BackgroundAdaptations> { Value = BackgroundAdaptations.Activate }
        });
    }

    /// <summary>
    /// The five protection-zone getters from here on report 0: minimum and maximum depth as ushort,
    /// and the X and Y offsets as short. A span derived from them, such as maximum minus minimum
    /// depth, therefore works out to 0 - 0 = 0.
    /// </summary>
    public Task<MessageReportWithData<ushort>> GetProtectionMinDepth()
    {
        return Task.FromResult( new MessageReportWithData<ushort>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ushort> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<ushort>> GetProtectionMaxDepth()
    {
        return Task.FromResult( new MessageReportWithData<ushort>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<ushort> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<short>> GetProtectionMinXOffset()
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<short>> GetProtectionMaxXOffset()
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 0 }
        });
    }

    public Task<MessageReportWithData<short>> GetProtectionYOffset()
    {
        return Task.FromResult( new MessageReportWithData<short>
        {
            Status = MessageReportStatus.DataOk,
            Result = new MessageResult<short> { Value = 0 }
        });
    }
    
    /// <summary>
    /// Returns a new empty list on every call instead of null, so callers can enumerate it or read
    /// Count (which is 0) without a null check. Adding items to one returned list does not affect
    /// the list returned by the next call.
    /// </summary>
    public Task<List<FmcwTarget>> GetFmcwTargets()
    {
        return Task.FromResult(new List<FmcwTarget>());
    }

    /// <summary>
    /// Behaves like GetFmcwTargets for area targets: each call returns a fresh empty list wrapped
    /// in an already-completed task.
    /// </summary>
    public Task<List<AreaTarget>> GetAreaTargets()
    {
        return Task.FromResult(new List<AreaTarget>());
    }
}
