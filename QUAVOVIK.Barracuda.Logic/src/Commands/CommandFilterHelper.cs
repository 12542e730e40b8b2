/*
 * Decides whether a command may be sent by mapping it to a user parameter and checking that
 * parameter against the dump-data cache, with two overrides. Parameters in the first list are
 * forced on when the cache reports CanNumber as disabled. Parameters in the second list are forced
 * off on firmware below 44. Commands with no mapped parameter always pass.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.Barracuda.Logic.Helper;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.Logic.Commands;

public static class CommandFilterHelper
{
    /// <summary>
    /// Resolved from the container when the class is first initialised, and shared by every check
    /// after that.
    /// </summary>
    private static readonly IDumpDataCache DumpDataCache = DependencyResolver.Resolve<IDumpDataCache>();

    private static readonly List<UserParameter> WrongUserParamsInConfigs =
    [
        UserParameter.CanNumber,
        UserParameter.SoftwarePartNumber,
        UserParameter.SoftwareRevision,
        UserParameter.SoftwareVersion,
        UserParameter.SoftwarePrototype,
        UserParameter.ConfigurationPartNumber,
        UserParameter.ConfigurationVersion
    ];

    private static readonly List<UserParameter> NotExistingParamsInFirmware =
    [
        UserParameter.Loop1_ParkMode,
        UserParameter.Loop2_ParkMode,
        UserParameter.Loop3_ParkMode,
        UserParameter.AntiMasking,
        UserParameter.BoomFilterImmunity,
    ];

    public static async Task<List<CommandType>> GetEnabledCommands(List<CommandType> commands)
    {
        List<CommandType> validCommands = new List<CommandType>();
        foreach (var commandType in commands)
        {
            if (await IsEnabled(commandType))
            {
                validCommands.Add(commandType);
            }
        }

        return validCommands;
    }

    /// <summary>
    /// The order of checks matters: the workaround can enable a parameter before the firmware or
    /// cache check gets a chance to reject it.
    /// </summary>
    public static async Task<bool> IsEnabled(CommandType command)
    {
        var relatedUserParam = CommandTypeUserParamMapper.Map(command);
        if (!relatedUserParam.HasValue)
        {
            return true;
        }

        if (await IsValidByWorkAround(relatedUserParam.Value))
        {
            return true;
        }

        if (IsInvalidByFirmwareVersion(relatedUserParam.Value))
        {
            return false;
        }

        return await DumpDataCache.IsParamEnabled(relatedUserParam.Value);
    }

    private static bool? _workAroundNeededForConfig;

    private static async Task<bool> IsValidByWorkAround(UserParameter userParameter)
    {
        // Evaluated only on the first call and kept for the rest of the process, so a later change
        // in the cache's CanNumber state is not picked up.
        _workAroundNeededForConfig ??= !await DumpDataCache.IsParamEnabled(UserParameter.CanNumber);
        return _workAroundNeededForConfig.Value && WrongUserParamsInConfigs.Contains(userParameter);
    }

    private static bool IsInvalidByFirmwareVersion(UserParameter userParameter)
    {
        // Example: at firmware 43, a Loop1_ParkMode parameter is rejected here; at 44 it falls
        // through to the cache.
        if (AppSessionContext.CurrentFirmwareVersion >= 44)
        {
            return false;
        }

        return NotExistingParamsInFirmware.Contains(userParameter);
    }
}
