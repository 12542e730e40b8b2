using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;

namespace QUAVOVIK.Teldabex.Logic.Commands;

/// <summary>
/// Tells which commands the connected sensor accepts: a command whose user parameter is disabled in the dump is not sent
/// </summary>
public static class CommandFilterHelper
{
    private static IDumpDataCache DumpDataCache => DependencyResolver.Resolve<IDumpDataCache>();

    public static async Task<List<CommandType>> GetEnabledCommands(List<CommandType> commands)
    {
        var addressedCommands = AllCommands.GetAllCommands();
        List<CommandType> validCommands = new List<CommandType>();
        foreach (var commandType in commands)
        {
            // A command that AllCommands does not address can't be read from this sensor
            if (addressedCommands.ContainsKey(commandType) && await IsEnabled(commandType))
            {
                validCommands.Add(commandType);
            }
        }

        return validCommands;
    }

    public static async Task<bool> IsEnabled(CommandType command)
    {
        var relatedUserParam = ((ExtendedCommandInfo)AllCommands.GetCommandInfo(command)).RelatedUserParameter;
        // Parameters above the dump's range (web app only, e.g. the teach-in status) are not described by the dump
        if (!relatedUserParam.HasValue || (int)relatedUserParam.Value > 100)
        {
            return true;
        }

        return await DumpDataCache.IsParamEnabled(relatedUserParam.Value);
    }
}
