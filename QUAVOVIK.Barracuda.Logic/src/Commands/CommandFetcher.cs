/*
 * Reads device settings and live data through the messaging helpers that the
 * MessageCommunicatorBase base class provides. Most getters pass one entry of AllCommands to
 * SendGcidReadCommand, and the generic argument sets the type the reply is decoded into. The
 * per-loop getters first map the loop id, and sometimes a target type, to a command and throw for
 * values they do not know. The two target getters send raw request bytes and hand the payload to
 * TargetExtractor. GetMultiData filters a list of commands, sends them in one merged request, and
 * decodes each reply by reflection against the command's declared read type.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;


namespace QUAVOVIK.Barracuda.Logic.Commands;

public class CommandFetcher : MessageCommunicatorBase, ICommandFetcher
{
    /// <summary>
    /// Set once by the constructor and never reassigned.
    /// </summary>
    private readonly IDumpDataCache _dumpDataCache;

    public CommandFetcher(IDumpDataCache dumpDataCache)
    {
        _dumpDataCache = dumpDataCache;
    }

    /// <summary>
    /// In the simple getters, the type argument only decides how the reply bytes are decoded, never
    /// which command is sent. Changing it for an existing command changes how callers see the
    /// device value.
    /// </summary>
    public async Task<MessageReportWithData<TeachInType>> GetStartTeachIn()
    {
        return await SendGcidReadCommand<TeachInType>(AllCommands.StartTeachIn);
    }

    public async Task<MessageReportWithData<TeachInStatus>> GetTeachInStatus()
    {
        return await SendGcidReadCommand<TeachInStatus>(AllCommands.TeachInStatus);
    }

    /// <summary>
    /// Progress is read as one raw byte. Any scaling or range check is left to callers.
    /// </summary>
    public async Task<MessageReportWithData<byte>> GetTeachInProgressBar()
    {
        return await SendGcidReadCommand<byte>(AllCommands.TeachInProgressBar);
    }

    public async Task<MessageReportWithData<byte>> GetTeachInLoopSelection()
    {
        return await SendGcidReadCommand<byte>(AllCommands.TeachInLoopSelection);
    }

    public async Task<MessageReportWithData<byte>> GetTeachInLoopType()
    {
        return await SendGcidReadCommand<byte>(AllCommands.TeachInLoopType);
    }

    public async Task<MessageReportWithData<TeachInLauncher>> GetTeachInFirstLauncher()
    {
        return await SendGcidReadCommand<TeachInLauncher>(AllCommands.TeachInFirstLauncher);
    }

    public async Task<MessageReportWithData<TeachInLauncher>> GetTeachInLastLauncher()
    {
        return await SendGcidReadCommand<TeachInLauncher>(AllCommands.TeachInLastLauncher);
    }

    public async Task<MessageReportWithData<FactoryResetType>> GetFactoryReset()
    {
        return await SendGcidReadCommand<FactoryResetType>(AllCommands.FactoryReset);
    }

    /// <summary>
    /// OperatingTime and PowerSupply are both decoded as unsigned 32-bit values.
    /// </summary>
    public async Task<MessageReportWithData<uint>> GetOperatingTime()
    {
        return await SendGcidReadCommand<uint>(AllCommands.OperatingTime);
    }

    public async Task<MessageReportWithData<uint>> GetPowerSupply()
    {
        return await SendGcidReadCommand<uint>(AllCommands.PowerSupply);
    }

    /// <summary>
    /// The sensor name is the only getter in this class decoded into a string.
    /// </summary>
    public async Task<MessageReportWithData<string>> GetSensorName()
    {
        return await SendGcidReadCommand<string>(AllCommands.SensorName);
    }

    public async Task<MessageReportWithData<uint>> GetCanNumber()
    {
        return await SendGcidReadCommand<uint>(AllCommands.CanNumber);
    }

    /// <summary>
    /// The password is decoded as a plain uint, like the other counters.
    /// </summary>
    public async Task<MessageReportWithData<uint>> GetUserPassword()
    {
        return await SendGcidReadCommand<uint>(AllCommands.UserPassword);
    }

    public async Task<MessageReportWithData<uint>> GetSoftwarePartNumber()
    {
        return await SendGcidReadCommand<uint>(AllCommands.SoftwarePartNumber);
    }

    /// <summary>
    /// Version and revision are two separate reads of 16-bit values, and callers must combine them.
    /// </summary>
    public async Task<MessageReportWithData<ushort>> GetSoftwareVersion()
    {
        return await SendGcidReadCommand<ushort>(AllCommands.SoftwareVersion);
    }

    public async Task<MessageReportWithData<ushort>> GetSoftwareRevision()
    {
        return await SendGcidReadCommand<ushort>(AllCommands.SoftwareRevision);
    }

    public async Task<MessageReportWithData<uint>> GetConfigurationPartNumber()
    {
        return await SendGcidReadCommand<uint>(AllCommands.ConfigurationPartNumber);
    }

    public async Task<MessageReportWithData<byte>> GetConfigurationVersion()
    {
        return await SendGcidReadCommand<byte>(AllCommands.ConfigurationVersion);
    }

    /// <summary>
    /// LocalFavoriteManager stores the ToString form of this reply as a favorite's FirmwareVersion
    /// and refuses to create a favorite unless the status is OK.
    /// </summary>
    public async Task<MessageReportWithData<ushort>> GetSoftwarePrototype()
    {
        return await SendGcidReadCommand<ushort>(AllCommands.SoftwarePrototype);
    }

    /// <summary>
    /// Loop getters share one pattern. Loop1 to Loop3 each map to their own command, and any other
    /// LoopIdentification value, such as an integer cast to the enum, throws before anything is
    /// sent, so the caller's task faults and no report is returned.
    /// </summary>
    public async Task<MessageReportWithData<Activation>> GetLoopActivation(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Activation,
            LoopIdentification.Loop2 => AllCommands.Loop2_Activation,
            LoopIdentification.Loop3 => AllCommands.Loop3_Activation,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<Activation>(command);
    }

    /// <summary>
    /// Depth and width are read as unsigned 16-bit values.
    /// </summary>
    public async Task<MessageReportWithData<ushort>> GetLoopDepth(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Depth,
            LoopIdentification.Loop2 => AllCommands.Loop2_Depth,
            LoopIdentification.Loop3 => AllCommands.Loop3_Depth,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<ushort>(command);
    }

    public async Task<MessageReportWithData<ushort>> GetLoopWidth(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Width,
            LoopIdentification.Loop2 => AllCommands.Loop2_Width,
            LoopIdentification.Loop3 => AllCommands.Loop3_Width,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<ushort>(command);
    }

    /// <summary>
    /// Boom offset is decoded as a signed 16-bit value, so negative readings keep their sign, as
    /// with OffsetY.
    /// </summary>
    public async Task<MessageReportWithData<short>> GetLoopBoomOffset(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_BoomOffset,
            LoopIdentification.Loop2 => AllCommands.Loop2_BoomOffset,
            LoopIdentification.Loop3 => AllCommands.Loop3_BoomOffset,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<short>(command);
    }

    public async Task<MessageReportWithData<LoopUseType>> GetLoopUseType(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_UseType,
            LoopIdentification.Loop2 => AllCommands.Loop2_UseType,
            LoopIdentification.Loop3 => AllCommands.Loop3_UseType,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopUseType>(command);
    }

    public async Task<MessageReportWithData<LoopDetectionType>> GetLoopDetectionType(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_DetectionType,
            LoopIdentification.Loop2 => AllCommands.Loop2_DetectionType,
            LoopIdentification.Loop3 => AllCommands.Loop3_DetectionType,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopDetectionType>(command);
    }

    public async Task<MessageReportWithData<LoopOutputControl>> GetLoopOutputControl(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_OutputControl,
            LoopIdentification.Loop2 => AllCommands.Loop2_OutputControl,
            LoopIdentification.Loop3 => AllCommands.Loop3_OutputControl,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopOutputControl>(command);
    }

    public async Task<MessageReportWithData<LoopMinPresenceTime>> GetLoopMinPresenceTime(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_MinPresenceTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_MinPresenceTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_MinPresenceTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopMinPresenceTime>(command);
    }

    /// <summary>
    /// Max presence, max protection and max stop times all decode into the same LoopMaxActionTime
    /// type.
    /// </summary>
    public async Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxPresenceTime(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_MaxPresenceTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_MaxPresenceTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_MaxPresenceTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopMaxActionTime>(command);
    }

    /// <summary>
    /// Decoded as LoopImmunity per loop, and separate from the sensor-wide BoomFilterImmunity read
    /// further down.
    /// </summary>
    public async Task<MessageReportWithData<LoopImmunity>> GetLoopImmunity(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Immunity,
            LoopIdentification.Loop2 => AllCommands.Loop2_Immunity,
            LoopIdentification.Loop3 => AllCommands.Loop3_Immunity,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopImmunity>(command);
    }

    public async Task<MessageReportWithData<LoopHoldTime>> GetLoopHoldTime(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_HoldTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_HoldTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_HoldTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopHoldTime>(command);
    }

    public async Task<MessageReportWithData<LoopOutputLogic>> GetLoopOutputLogic(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_OutputLogic,
            LoopIdentification.Loop2 => AllCommands.Loop2_OutputLogic,
            LoopIdentification.Loop3 => AllCommands.Loop3_OutputLogic,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopOutputLogic>(command);
    }

    public async Task<MessageReportWithData<short>> GetLoopOffsetY(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_OffsetY,
            LoopIdentification.Loop2 => AllCommands.Loop2_OffsetY,
            LoopIdentification.Loop3 => AllCommands.Loop3_OffsetY,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<short>(command);
    }

    /// <summary>
    /// Nested switch over 3 loops and 5 target types, 15 commands in all. For example, Loop2 with
    /// Bike selects Loop2_Bike. An unknown target throws even when the loop is valid, and each
    /// reply is decoded as an Activation.
    /// </summary>
    public async Task<MessageReportWithData<Activation>> GetLoopTargetType(LoopIdentification loopId,
        LoopTargetType targetType)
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
                _ => throw new Exception($"Unknown target type : {targetType}")
            },
            LoopIdentification.Loop2 => targetType switch
            {
                LoopTargetType.Pedestrian => AllCommands.Loop2_Pedestrian,
                LoopTargetType.Car => AllCommands.Loop2_Car,
                LoopTargetType.Bike => AllCommands.Loop2_Bike,
                LoopTargetType.Truck => AllCommands.Loop2_Truck,
                LoopTargetType.Moto => AllCommands.Loop2_Moto,
                _ => throw new Exception($"Unknown target type : {targetType}")
            },
            LoopIdentification.Loop3 => targetType switch
            {
                LoopTargetType.Pedestrian => AllCommands.Loop3_Pedestrian,
                LoopTargetType.Car => AllCommands.Loop3_Car,
                LoopTargetType.Bike => AllCommands.Loop3_Bike,
                LoopTargetType.Truck => AllCommands.Loop3_Truck,
                LoopTargetType.Moto => AllCommands.Loop3_Moto,
                _ => throw new Exception($"Unknown target type : {targetType}")
            },
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<Activation>(command);
    }

    public async Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxProtectionTime(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_MaxProtectionTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_MaxProtectionTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_MaxProtectionTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopMaxActionTime>(command);
    }

    /// <summary>
    /// Direction trigger and direction are each read as one raw byte per loop.
    /// </summary>
    public async Task<MessageReportWithData<byte>> GetLoopDirectionTrigger(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_DirectionTrigger,
            LoopIdentification.Loop2 => AllCommands.Loop2_DirectionTrigger,
            LoopIdentification.Loop3 => AllCommands.Loop3_DirectionTrigger,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<byte>(command);
    }

    public async Task<MessageReportWithData<byte>> GetLoopDirection(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_Direction,
            LoopIdentification.Loop2 => AllCommands.Loop2_Direction,
            LoopIdentification.Loop3 => AllCommands.Loop3_Direction,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<byte>(command);
    }

    /// <summary>
    /// Same loop mapping as the other getters, with the reply decoded into
    /// LoopProtectiveSensitivity.
    /// </summary>
    public async Task<MessageReportWithData<LoopProtectiveSensitivity>> GetLoopProtectiveSensitivity(
        LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_ProtectiveSensitivity,
            LoopIdentification.Loop2 => AllCommands.Loop2_ProtectiveSensitivity,
            LoopIdentification.Loop3 => AllCommands.Loop3_ProtectiveSensitivity,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopProtectiveSensitivity>(command);
    }

    public async Task<MessageReportWithData<LoopMaxActionTime>> GetLoopMaxStopTime(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_MaxStopTime,
            LoopIdentification.Loop2 => AllCommands.Loop2_MaxStopTime,
            LoopIdentification.Loop3 => AllCommands.Loop3_MaxStopTime,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopMaxActionTime>(command);
    }

    /// <summary>
    /// The last per-loop getter. Any new per-loop command needs all three mappings plus the
    /// throwing default.
    /// </summary>
    public async Task<MessageReportWithData<LoopParkMode>> GetLoopParkMode(LoopIdentification loopId)
    {
        var command = loopId switch
        {
            LoopIdentification.Loop1 => AllCommands.Loop1_ParkMode,
            LoopIdentification.Loop2 => AllCommands.Loop2_ParkMode,
            LoopIdentification.Loop3 => AllCommands.Loop3_ParkMode,
            _ => throw new Exception($"Unknown loop : {loopId}")
        };

        return await SendGcidReadCommand<LoopParkMode>(command);
    }

    /// <summary>
    /// The test input settings are three separate reads, each decoded into its own enum-like type.
    /// </summary>
    public async Task<MessageReportWithData<TestInputResponseType>> GetTestInputResponse()
    {
        return await SendGcidReadCommand<TestInputResponseType>(AllCommands.TestInputResponse);
    }

    public async Task<MessageReportWithData<TestInputMode>> GetTestInputMode()
    {
        return await SendGcidReadCommand<TestInputMode>(AllCommands.TestInputMode);
    }

    public async Task<MessageReportWithData<TestInputLogic>> GetTestInputLogic()
    {
        return await SendGcidReadCommand<TestInputLogic>(AllCommands.TestInputLogic);
    }

    public async Task<MessageReportWithData<BackgroundAdaptations>> GetBackgroundAdaptation()
    {
        return await SendGcidReadCommand<BackgroundAdaptations>(AllCommands.BackgroundAdaptation);
    }

    /// <summary>
    /// Reads the ActivateLed command but decodes the reply as LedBrightness rather than as an
    /// Activation.
    /// </summary>
    public async Task<MessageReportWithData<LedBrightness>> GetLedActivation()
    {
        return await SendGcidReadCommand<LedBrightness>(AllCommands.ActivateLed);
    }

    public async Task<MessageReportWithData<Activation>> GetServiceMode()
    {
        return await SendGcidReadCommand<Activation>(AllCommands.ServiceMode);
    }

    public async Task<MessageReportWithData<ushort>> GetBoomLength()
    {
        return await SendGcidReadCommand<ushort>(AllCommands.BoomLength);
    }

    public async Task<MessageReportWithData<byte>> GetPreSettings()
    {
        return await SendGcidReadCommand<byte>(AllCommands.PreSettings);
    }

    /// <summary>
    /// The pitch, roll and yaw angles are each signed 16-bit reads, so negative tilts survive
    /// decoding.
    /// </summary>
    public async Task<MessageReportWithData<short>> GetPitchAngle()
    {
        return await SendGcidReadCommand<short>(AllCommands.PitchAngle);
    }

    public async Task<MessageReportWithData<short>> GetRollAngle()
    {
        return await SendGcidReadCommand<short>(AllCommands.RollAngle);
    }

    public async Task<MessageReportWithData<short>> GetYawAngle()
    {
        return await SendGcidReadCommand<short>(AllCommands.YawAngle);
    }

    public async Task<MessageReportWithData<ViewerTargetStatus>> GetViewerTargetStatus()
    {
        return await SendGcidReadCommand<ViewerTargetStatus>(AllCommands.ViewerTargetStatus);
    }

    /// <summary>
    /// Temperature is signed, so readings below zero come back negative rather than wrapping
    /// around.
    /// </summary>
    public async Task<MessageReportWithData<short>> GetSensorTemperature()
    {
        return await SendGcidReadCommand<short>(AllCommands.SensorTemperature);
    }


    public async Task<MessageReportWithData<BoomFilterImmunity>> GetBoomFilterImmunity()
    {
        return await SendGcidReadCommand<BoomFilterImmunity>(AllCommands.BoomFilterImmunity);
    }

    public async Task<MessageReportWithData<AntiMasking>> GetAntiMasking()
    {
        return await SendGcidReadCommand<AntiMasking>(AllCommands.AntiMasking);
    }

    /// <summary>
    /// Sends a fixed two-byte request through SendCommand with a 5000 ms timeout rather than going
    /// through AllCommands. A Rejected status gives an empty list, while any other status without a
    /// payload gives null, so callers can tell "refused" apart from "no data".
    /// </summary>
    public async Task<List<FmcwTarget>?> GetFmcwTargets()
    {
        var response = await SendCommand([0xA2, 0x17], timeoutInMs: 5000);
        if (response.Status == MessageReportStatus.Rejected)
        {
            return [];
        }

        if (response.Result?.Value == null)
        {
            return null;
        }

        // Parsing the payload into FmcwTarget objects is left entirely to TargetExtractor.
        return TargetExtractor.ExtractFmcwTargets(response.Result.Value);
    }

    /// <summary>
    /// Unlike GetFmcwTargets, this uses a 1000 ms timeout and returns null for both a rejection and
    /// a missing payload, so an empty list here can only come from the extractor.
    /// </summary>
    public async Task<List<AreaTarget>?> GetAreaTargets()
    {
        var response = await SendCommand([0x93, 0x17], timeoutInMs: 1000);
        if (response.Status == MessageReportStatus.Rejected || response.Result?.Value == null)
        {
            return null;
        }

        return TargetExtractor.ExtractAreaTargets(response.Result.Value);
    }

    /// <summary>
    /// The protection zone limits are read one by one. Depths are unsigned, and the X and Y offsets
    /// are signed.
    /// </summary>
    public async Task<MessageReportWithData<ushort>> GetProtectionMinDepth()
    {
        return await SendGcidReadCommand<ushort>(AllCommands.ProtectionMinDepth);
    }

    public async Task<MessageReportWithData<ushort>> GetProtectionMaxDepth()
    {
        return await SendGcidReadCommand<ushort>(AllCommands.ProtectionMaxDepth);
    }

    public async Task<MessageReportWithData<short>> GetProtectionMinXOffset()
    {
        return await SendGcidReadCommand<short>(AllCommands.ProtectionMinXOffset);
    }

    public async Task<MessageReportWithData<short>> GetProtectionMaxXOffset()
    {
        return await SendGcidReadCommand<short>(AllCommands.ProtectionMaxXOffset);
    }

    public async Task<MessageReportWithData<short>> GetProtectionYOffset()
    {
        return await SendGcidReadCommand<short>(AllCommands.ProtectionYOffset);
    }

    /// <summary>
    /// Returns null if the merged request does not finish with status Done. Otherwise it returns
    /// one decoded report for each enabled command that got a matching reply, so the dictionary can
    /// hold fewer entries than were requested.
    /// </summary>
    public async Task<Dictionary<CommandType, IMessageReportWithData>?> GetMultiData(List<CommandType> commands)
    {
        // Only commands that the filter helper reports as enabled are requested or decoded. The
        // rest are silently dropped.
        var validCommands = await CommandFilterHelper.GetEnabledCommands(commands);
        // commandsInfos keeps the order of validCommands, which fixes the order of the entries in
        // the merged request.
        var commandsInfos = validCommands.Select(AllCommands.GetCommandInfo).ToList();
        var getStringCommandsResponse =
            await SendMultiCommand(GetMergedCommandsRequest(commandsInfos));
        // This checks for Done, not OK as the single-command callers in LocalFavoriteManager do.
        if (getStringCommandsResponse.Status != MessageReportStatus.Done)
        {
            return null;
        }

        // GetMethod with only a name finds public methods alone, and it throws
        // AmbiguousMatchException if that name is overloaded. Renaming or overloading
        // ConvertCommandResponse breaks every batch read.
        var convertMethod = typeof(MessageCommunicatorBase).GetMethod("ConvertCommandResponse");
        if (convertMethod == null)
        {
            throw new Exception("Convert Method not found");
        }

        var responses = new Dictionary<CommandType, IMessageReportWithData>();
        foreach (var command in validCommands)
        {
            var commandInfo = AllCommands.GetCommandInfo(command);
            if (commandInfo == null)
            {
                // Commands without a CommandInfo are skipped instead of failing the whole batch.
                continue;
            }

            // A reply is matched to its command by the Index and SubIndex pair, not by position,
            // so the order of the replies does not matter. The first match wins.
            var commandResponse = getStringCommandsResponse.Result?.Value.FirstOrDefault(x =>
                x.Index == commandInfo.Index && x.SubIndex == commandInfo.SubIndex);
            if (commandResponse == null)
            {
                continue;
            }

            // The generic converter is closed over the command's ReadDataType at run time, so each
            // reply is decoded to its own type. Exceptions thrown inside come back wrapped in
            // TargetInvocationException.
            var response = convertMethod.MakeGenericMethod(commandInfo.ReadDataType)
                .Invoke(this, new object[] { commandResponse });
            // The as cast stores null if the converter's result does not implement
            // IMessageReportWithData. Add throws if the same command appears twice in
            // validCommands.
            responses.Add(command, response as IMessageReportWithData);
        }

        return responses;
    }

    /// <summary>
    /// Builds the request body by concatenating, for each command in order, the bytes of its Index
    /// followed by its one-byte SubIndex.
    /// </summary>
    private List<byte> GetMergedCommandsRequest(List<CommandInfo> commandsInfos)
    {
        var request = new List<byte>();
        foreach (var commandInfo in commandsInfos)
        {
            // BitConverter uses the host's byte order, so the layout of the index bytes depends on
            // the platform's endianness.
            request.AddRange(BitConverter.GetBytes(commandInfo.Index));
            request.Add(commandInfo.SubIndex);
        }

        return request;
    }
}
