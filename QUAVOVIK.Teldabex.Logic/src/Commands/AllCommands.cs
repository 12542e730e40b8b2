/*
 * Maps each supported CommandType to a fixed ExtendedCommandInfo entry held in one private static
 * dictionary, which is filled once when the class is first used; no method of the class changes it
 * afterwards. Each entry pairs an optional UserParameter with two numeric values, a .NET type
 * (null for HmiCode), a read/write mode and, on some entries, a trailing true argument. Lookups
 * run both ways: by CommandType through the dictionary key, or by UserParameter through a linear
 * search over all values, so the table must keep each non-null UserParameter unique.
 * GetAllCommands hands back a new dictionary, so callers that add or remove keys do not alter the
 * table. GetFavoriteRelatedUserParams filters on each entry's IncludedInFavorites flag, skips
 * entries without a UserParameter, and returns a fresh list.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Dump;
using QUAVOVIK.Teldabex.Domain.Data;

namespace QUAVOVIK.Teldabex.Logic.Commands;

/// <summary>
/// Contains all commands that can be executed by the BLEC.
/// </summary>
public static class AllCommands
{
    /// <summary>
    /// Commands with related custom attributes, system parameter (a.k.a. UserParameter) and related command number.
    /// </summary>
    private static readonly Dictionary<CommandType, ExtendedCommandInfo> Commands = new()
    {
        { CommandType.SerialNumber,
            new (null, 20462, 1, typeof(string), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.HmiCode,
            new (UserParameter.HmiCode, 20467, 11, null, ExtendedCommunicationAction.WriteOnly) },
        { CommandType.P_HourCount,
            new (UserParameter.HourCount, 8203, 1, typeof(uint), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.P_DetectionsCount,
            new (UserParameter.DetectionsCount, 8203, 2, typeof(uint), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.DiagnosticDi,
            new (UserParameter.DiagnosticDi, 20461,  4, typeof(uint), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.P_DInput,
            new (UserParameter.DInput, 20445, 1, typeof(uint), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.P_DOutput,
            new (UserParameter.DOutput, 20461, 1, typeof(uint), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_Output1,
            new (UserParameter.Output1Status, 20460, 1, typeof(ushort), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_Output2,
            new (UserParameter.Output2Status, 20460, 2, typeof(ushort), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_OutputAux,
            new (UserParameter.OutputAuxStatus, 20460, 3, typeof(ushort), ExtendedCommunicationAction.ReadOnly) },                    
        { CommandType.OutputsStatus,
            new (UserParameter.OutputsStatus, 20461, 2, typeof(uint), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.ParameterChanges,
            new (UserParameter.ParameterChanges, 20459, 1, typeof(byte), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.SafetyCommandAction,
            new (null, 20451, 1, typeof(SafetyCommandAction), ExtendedCommunicationAction.WriteOnly) },
        { CommandType.Output1Config,
            new (UserParameter.Output1Config, 8196, 7, typeof(OutputConfigType), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.Output1BiStable,
            new (UserParameter.Output1BiStable, 8196, 12, typeof(TriStateActivation), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.OutputAuxConfig,
            new (UserParameter.OutputAuxConfig, 8196, 3, typeof(TriStateActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.ExternalMonitoringA1,
            new (UserParameter.ExternalMonitoringA1, 8196, 5,  typeof(ExternalMonitoringLogic), ExtendedCommunicationAction.ReadWrite, true) }, 
        { CommandType.ExternalMonitoringOutput1,
            new (UserParameter.ExternalMonitoringOutput1, 8196, 11,  typeof(PulsePolarity), ExtendedCommunicationAction.ReadWrite, true) }, 
        { CommandType.IncreaseOutput1,
            new (UserParameter.IncreaseOutput1, 8194, 4, typeof(short), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.IncreaseOutput2,
            new (UserParameter.IncreaseOutput2, 8194, 6, typeof(short), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.IncreaseOutputAux,
            new (UserParameter.IncreaseOutputAux, 8194, 10, typeof(short), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.DecreaseOutputAux,
            new (UserParameter.DecreaseOutputAux, 8194, 11, typeof(short), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.Output2Config,
            new (UserParameter.Output2Config, 8196, 8, typeof(OutputConfigType), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.Output2BiStable,
            new (UserParameter.Output2BiStable, 8196, 13, typeof(TriStateActivation), ExtendedCommunicationAction.ReadWrite) }, 
        { CommandType.ExternalMonitoringA2,
            new (UserParameter.ExternalMonitoringA2, 8200, 5, typeof(AreaActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.ExternalMonitoringOutput2,
            new (UserParameter.ExternalMonitoringOutput2, 8196, 4, typeof(TriStateActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.VerticalUncoveredZone,
            new (UserParameter.VerticalUncoveredZone, 8192, 7, typeof(VerticalUncoveredZone), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.ExternalMonitoringAux,
            new (UserParameter.ExternalMonitoringAux, 8196, 6, typeof(ExternalMonitoringLogic), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.ExternalMonitoringOutputAux,
            new (UserParameter.ExternalMonitoringOutputAux, 8196, 17, typeof(PulsePolarity), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.SaturationOutput1,
            new (UserParameter.SaturationOutput1, 8194, 8, typeof(short), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.SaturationOutput2,
            new (UserParameter.SaturationOutput2, 8194, 5, typeof(short), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.SaturationOutputAux,
            new (UserParameter.SaturationOutputAux, 8194, 9, typeof(short), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.AttenuationOutputAux,
            new (UserParameter.AttenuationOutputAux, 8194, 7, typeof(short), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.RFieldShape,
            new (UserParameter.RFieldShape, 8199, 1, typeof(RFieldShape), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.RFieldSize,
            new (UserParameter.RFieldSize, 8199, 2, typeof(RFieldSize), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.RImmunity,
            new (UserParameter.RImmunity, 8199, 3, typeof(RImmunity), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.RDirection,
            new (UserParameter.RDirection, 8199, 4, typeof(RadarDirection), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.RStarttime,
            new (UserParameter.RStarttime, 8199, 6, typeof(RadarHoldTime), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.RFunctionPreset,
            new (UserParameter.RFunctionPreset, 8199, 12, typeof(BiStateActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.OutputsConfiguration,
            new (UserParameter.OutputsConfiguration, 8196, 9, typeof(O_OutputConfiguration), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.OutputC1BiStable,
            new (UserParameter.OutputC1BiStable, 8196, 14, typeof(TriStateActivation), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.TeachInType,
            new (UserParameter.TeachInType, 8198, 1, typeof(TeachInType), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.RStatusSettings,
            new (UserParameter.RStatusSettings, 8199, 8, typeof(RadarTeachIn), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.RSecondFieldSize,
            new (UserParameter.RSecondFieldSize, 8199, 9, typeof(RadarSecondFieldSize), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.RDoorStandstill,
            new (UserParameter.RDoorStandstill, 8199, 11, typeof(RadarDoorFilter), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.OutputDelayTime,
            new (UserParameter.OutputDelayTime, 8193, 1, typeof(ushort), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.VirtualPushButton,
            new (UserParameter.VirtualPushButton, 8196, 16, typeof(BiStateActivation), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.BellHoldTime,
            new (UserParameter.BellHoldTime, 8196, 20, typeof(BellHoldTime), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.ODeviceResetType,
            new (UserParameter.ODeviceResetType, 8195, 1, typeof(FactoryResetType), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.LookThroughSuppression,
            new (UserParameter.LookThroughSuppression, 8200, 2, typeof(LookThroughActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.BadWeatherImmunity,
            new (UserParameter.BadWeatherImmunity, 8200, 3, typeof(Immunity), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.MinimumObjectSize,
            new (UserParameter.MinimumObjectSize, 8200, 4, typeof(MinObjectSize), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.HorizontalUncoveredZone,
            new (UserParameter.HorizontalUncoveredZone, 8192, 5, typeof(HorizontalUncoveredZone), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.SmallObjectDetection,
            new (UserParameter.SmallObjectDetection, 8200, 9, typeof(BiStateActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.HighSensibilityImmunity,
            new (UserParameter.HighSensibilityImmunity, 8198, 5, typeof(BiStateActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.BackgroundAdaptationMode,
            new (UserParameter.BackgroundAdaptationMode, 8200, 10, typeof(BackgroundAdaptation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.OpeningCondition,
            new (UserParameter.OpeningCondition, 8196, 19, typeof(OpeningCondition), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.VirtualPushButtonAction,
            new (UserParameter.VirtualPushButtonAction, 8198, 4, typeof(VirtualPushButtonAction), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.S_MotorAction,
            new (UserParameter.SMotorAction, 8195, 3, typeof(S_MotorAction), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.DefectMotorCount,
            new (UserParameter.DefectMotorCount, 8194, 1, typeof(short), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.OpenMotorCount,
            new (UserParameter.OpenMotorCount, 8194, 2, typeof(short), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.ClosedMotorCount,
            new (UserParameter.ClosedMotorCount, 8194, 3, typeof(short), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.PresettingType,
            new (UserParameter.PresettingType, 8195, 2, typeof(PresettingType), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.SafetyRestartDelay,
            new (UserParameter.SafetyRestartDelay, 8453, 1, typeof(BiStateActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.CurtainByteActiveState,
            new (UserParameter.CurtainByteActiveState, 8199, 38, typeof(CurtainPositionStatus), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.AuxOutputConfig,
            new (UserParameter.AuxOutputConfig, 8196, 10, typeof(AuxOutputConfig), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.AuxBiStable,
            new (UserParameter.AuxBiStable, 8196, 15, typeof(TriStateActivation), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.AuxOutputCondition,
            new (UserParameter.AuxOutputCondition, 8196, 21, typeof(AuxOutputCondition), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.StaticPresenceOutput,
            new (UserParameter.StaticPresenceOutput, 8196, 24, typeof(OutputTriggerType), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.MovingPresenceOutput,
            new (UserParameter.MovingPresenceOutput, 8196, 25, typeof(OutputTriggerType), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.ApproachingBehaviorOutput,
            new (UserParameter.ApproachingBehaviorOutput, 8196, 26, typeof(OutputTriggerType), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.DoorType,
            new (UserParameter.DoorType, 8192, 8,  typeof(DoorType), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.AutoFactoryReset,
            new (UserParameter.AutoFactoryReset, 8200, 8, typeof(BiStateActivation), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.CurrentOutputPower,
            new (UserParameter.CurrentOutputPower, 8196, 18, typeof(CurrentOutputPower), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.PresenceTime,
            new (UserParameter.PresenceTime, 8200, 7, typeof(PresenceTime), ExtendedCommunicationAction.ReadWrite, true) },
        { CommandType.DipSwitchStatus,
            new (UserParameter.DipSwitchStatus, 8204, 2, typeof(DipSwitchStatus), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.KitMode,
            new (UserParameter.KitMode, 8219, 8, typeof(KitMode), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.DetectionSide,
            new (UserParameter.DetectionSide, 8192, 9, typeof(MountingSide), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.RadarDetection,
            new (UserParameter.RadarDetection, 8199, 10, typeof(RadarDetection), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.R_TeachInCmd,
            new (UserParameter.R_TeachInCmd, 8198, 3, typeof(TeachInCommandType), ExtendedCommunicationAction.WriteOnly) },
        { CommandType.D_TeachLast,
            new (UserParameter.D_TeachLast, 8198, 12, typeof(LastTeachInType), ExtendedCommunicationAction.ReadWrite) },
        { CommandType.D_SensorError,
            new (UserParameter.AuxDeviceError, 8223, 2, typeof(short), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.R_ActiveCurtainByteState,
            new (UserParameter.R_ActiveCurtainByteState, 8223, 3, typeof(short), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.R_PassiveCurtainByteState,
            new (UserParameter.R_PassiveCurtainByteState, 8223, 1, typeof(short), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.R_CurrentCurtainByteState,
            new (UserParameter.R_CurrentCurtainByteState, 8198, 11, typeof(CurtainPositionStatus), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.R_HWVersion,
            new (UserParameter.R_HWVersion, 8201, 4, typeof(InterfaceIdentification), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.O_ControlledFault,
            new (UserParameter.O_ControlledFault, 8204, 3, typeof(BiStateActivation), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_SafetySwitchOpeningCounter,
            new (UserParameter.D_SafetySwitchOpeningCounter, 8198, 2, typeof(TeachInStatus), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_VirtualPush1Crt,
            new (UserParameter.D_VirtualPush1Crt, 8198, 6, typeof(VirtualOpeningButtonStatus), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_VirtualPush2Crt,
            new (UserParameter.D_VirtualPush2Crt, 8198, 7, typeof(VirtualOpeningButtonStatus), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_VirtualPush3Crt,
            new (UserParameter.D_VirtualPush3Crt, 8198, 8, typeof(VirtualOpeningButtonStatus), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_VirtualPush4Crt,
            new (UserParameter.D_VirtualPush4Crt, 8198, 9, typeof(VirtualOpeningButtonStatus), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_SwitchInput1,
            new (null, 8204, 1, typeof(DipSwitchStatus), ExtendedCommunicationAction.ReadOnly) },
        { CommandType.D_Stop,
            new (null, 20435, 3, typeof(BiStateActivation), ExtendedCommunicationAction.ReadOnly) },
    };

    /// <summary>
    /// Puts current command adapted, creating a <see cref="CommandInfo"/> object.
    /// </summary>
    /// <param name="command">Command to evaluate.</param>
    /// <returns><inheritdoc cref="CommandInfo"/></returns>
    /// <exception cref="ArgumentException"/>
    public static CommandInfo GetCommandInfo(CommandType command)
    {
        // The lookup is a hash lookup on the enum key, so each CommandType can map to at most one
        // entry. A repeated key in the initializer above would make Add throw while the static
        // table is being built, and the first use of the class would then fail with a
        // TypeInitializationException.
        if(Commands.TryGetValue(command, out ExtendedCommandInfo? commandInfo))
        {
            // The stored ExtendedCommandInfo is returned as its CommandInfo base type. No extra
            // work happens on a hit, so calling this for every message costs only the dictionary
            // lookup.
            return commandInfo;
        }
        else
        {
            // Any CommandType value that has no row in the table ends up here, including enum
            // values added later without a matching entry. The message carries the enum name, for
            // example "Command X not found in AllCommands", so a missing row shows up on the first
            // request for that command and not as a wrong value later.
            throw new ArgumentException($"Command {command} not found in {nameof(AllCommands)}");
        }
    }

    /// <summary>
    /// Gets a copy of all commands.
    /// </summary>
    /// <returns>A <see cref="CommandInfo"/> collection reference.</returns>
    public static Dictionary<CommandType, ExtendedCommandInfo> GetAllCommands()
        => Commands.ToDictionary(x =>  x.Key, x => x.Value);

    /// <summary>
    /// Gets a variable amount of data, for one system parameter (a.k.a. UserParameter)
    /// </summary>
    /// <param name="userParameter"><inheritdoc cref="UserParameter"/></param>
    /// <returns>Inheritor of <see cref="ExtendedCommandInfo"/> class.</returns>
    public static (CommandType, ExtendedCommandInfo)  GetCommandDetailsFromUserParam(UserParameter userParameter)
    {
        // Every entry is scanned in turn. Single throws InvalidOperationException if no entry or
        // more than one entry carries the requested UserParameter. That means a parameter missing
        // from the table fails here, and so does a second row that reuses a parameter already
        // present. Entries whose RelatedUserParameter is null, such as SerialNumber,
        // SafetyCommandAction, D_SwitchInput1 and D_Stop, can never match. A search does not need
        // the command and parameter names to agree: passing UserParameter.AuxDeviceError returns
        // the D_SensorError row.
        KeyValuePair<CommandType, ExtendedCommandInfo> command = Commands.Single(x =>
            x.Value.RelatedUserParameter is not null &&
            x.Value.RelatedUserParameter == userParameter);
        // The matching key/value pair is unpacked into a tuple. Callers that start from a
        // UserParameter therefore get both the CommandType, which they can pass to GetCommandInfo,
        // and the full ExtendedCommandInfo entry.
        return (command.Key, command.Value);
    }

    /// <summary>
    /// Gets all related user parameters on specific commands with flags.
    /// </summary>
    /// <param name="includedInFavorites">Flag to show all commands included in favourites flags.</param>
    /// <returns><inheritdoc cref="UserParameter"/> list.</returns>
    public static List<UserParameter> GetFavoriteRelatedUserParams(bool includedInFavorites)
        => [.. Commands.Where(x => x.Value.IncludedInFavorites == includedInFavorites && x.Value.RelatedUserParameter != null)
            .Select(x => x.Value.RelatedUserParameter!.Value)];
}
