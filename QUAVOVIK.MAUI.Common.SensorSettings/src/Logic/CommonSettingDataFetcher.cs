/*
 * Builds the picker choices for a setting command whose read value is an enum. It first checks
 * three things: the command's info is an ExtendedCommandInfo, its read type is an enum, and it has
 * a related user parameter. It then calls a generic method closed over that enum type through
 * reflection. That method fetches the valid enum values from the dump data cache and hands them to
 * the subclass's SelectAvailableItems.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Dump;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Logic.Commands;

namespace QUAVOVIK.MAUI.Common.SensorSettings.Logic;
public abstract class CommonSettingDataFetcher : ICommonSettingDataFetcher
{
    /// <summary>
    /// Holds one closed generic method per enum type, so GetMethod and MakeGenericMethod run only
    /// on a type's first request; being static, it is shared by every subclass instance.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, MethodInfo> _methodsCache = new();

    private readonly IDumpDataCache _dumpDataCache;

    /// <summary>
    /// Subclass hook that turns the enum values the dump data allows into list picker items.
    /// </summary>
    protected abstract List<ListPickerItemModel> SelectAvailableItems<T>(List<T> availableItems) where T : Enum;

    protected CommonSettingDataFetcher(IDumpDataCache dumpDataCache)
    {
        _dumpDataCache = dumpDataCache;
    }

    public async Task<List<ListPickerItemModel>> GetSettingAvailableItems(CommandType commandType)
    {
        ExtendedCommandInfo command = AllCommands.GetCommandInfo(commandType) as ExtendedCommandInfo;
        if (command == null)
        {
            throw new ArgumentException($"CommandInfo is not an extended one -> [{commandType}]", nameof(commandType));
        }

        if (!command.ReadDataType.IsEnum)
        {
            throw new ArgumentException($"Targeted type linked to the command should be an enum - Command [{commandType}]", nameof(command.ReadDataType));
        }

        if (command.RelatedUserParameter == null)
        {
            throw new ArgumentException($"Command [{commandType}] has no related user parameter", nameof(command.RelatedUserParameter));
        }

        // Reflection is needed because the enum type is known only at runtime from ReadDataType,
        // while GetAvailableListChoices needs it as a compile-time type argument.
        MethodInfo method = _methodsCache.GetOrAdd(command.ReadDataType, type =>
        {
            MethodInfo genericMethod = typeof(CommonSettingDataFetcher)
                .GetMethod(nameof(GetAvailableListChoices), BindingFlags.NonPublic | BindingFlags.Instance)
                ?.MakeGenericMethod(type) ?? throw new InvalidOperationException($"Generic method not found for type {type.Name}.");
            return genericMethod;
        });

        // The cast matches the return type of GetAvailableListChoices, and the nullable user
        // parameter is unwrapped with Value, which the earlier null check allows.
        return await (Task<List<ListPickerItemModel>>)method.Invoke(this, new object[] { command.RelatedUserParameter.Value });
    }

    private async Task<List<ListPickerItemModel>> GetAvailableListChoices<T>(UserParameter userParameter) where T : Enum
    {
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<T>(userParameter, false);

        return SelectAvailableItems(availableItems);
    }
}
