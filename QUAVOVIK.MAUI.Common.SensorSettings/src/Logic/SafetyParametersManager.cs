/*
 * Before parameters are sent to the sensor, picks out those whose related user parameter the dump
 * data cache marks as safety and asks the user to confirm them in one popup listing each name and
 * displayed value. The call returns whether to proceed plus the number of safety items. A null
 * input or no safety items yields (true, 0) without showing a popup. The dump data cache is
 * resolved once, in the static constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Common.SensorSettings.Models;

namespace QUAVOVIK.MAUI.Common.SensorSettings.Logic;

public static class SafetyParametersManager
{
    private static readonly IDumpDataCache DumpDataCache;

    static SafetyParametersManager()
    {
        // Resolved on the class's first use, so IDumpDataCache must already be registered with the
        // dependency resolver by then.
        DumpDataCache = DependencyResolver.Resolve<IDumpDataCache>();
    }

    /// <summary>
    /// Validate all parameters that need to be validated before sending them to the sensor
    /// </summary>
    /// <param name="parameters"> dictionnay of CommandType/ParameterValidation </param>
    /// <returns>true if parameters are safe or if the user has confirmed, false otherwise </returns>
    public static async Task<(bool, int)> ValidateParameters(Dictionary<CommandType, ParameterValidation> parameters)
    {
        if (parameters == null)
        {
            return (true, 0);
        }

        var safetyPopupItems = new Dictionary<string, string>();

        // Commands whose info is not an ExtendedCommandInfo, or that have no related user
        // parameter, are skipped and never prompt.
        foreach (var command in parameters)
        {
            var commandInfo = AllCommands.GetCommandInfo(command.Key) as ExtendedCommandInfo;

            var userParameter = commandInfo?.RelatedUserParameter;

            if (userParameter != null && await DumpDataCache.IsSafety(userParameter.Value, false))
            {
                // Dictionary.Add throws on a duplicate key, so GetName makes each display key
                // unique even when two parameters share a name.
                safetyPopupItems.Add(
                    key: GetName(safetyPopupItems, command.Value.Name),
                    value: GetValueAsString(command.Value.CurrentValue)
                );
            }
        }

        if (safetyPopupItems.Count == 0)
        {
            return (true, 0);
        }

        bool result = await PopupGenerator.Show(new SafetyConfirmationPopup(
            title: CommonResources.SAFETY_POPUP_CONFIRMATION_TITLE,
            safetyDictionary: safetyPopupItems,
            message: CommonResources.SAFETY_POPUP_CONFIRMATION_MESSAGE,
            okButtonText: CommonResources.GENERAL_CONFIRM,
            cancelButtonText: CommonResources.GENERAL_CANCEL
        ));

        // The count is returned whether the user confirms or cancels.
        return (result, safetyPopupItems.Count);
    }

    /// <summary>
    /// Appends the " : " separator if it is absent, then adds spaces until the key is unused. For
    /// example, "Gain" becomes "Gain : ", and a second "Gain" becomes "Gain :  ".
    /// </summary>
    private static string GetName(Dictionary<string, string> safetyDictionary, string name)
    {
        if (!name.EndsWith(" : "))
        {
            name += " : ";
        }

        while (safetyDictionary.ContainsKey(name))
        {
            name += " ";
        }


        return name;
    }

    /// <summary>
    /// Booleans show as the localized on or off text, null shows as an empty string, and any other
    /// value uses ToString.
    /// </summary>
    private static string GetValueAsString(object? value)
    {
        if (value is bool boolValue)
        {
            if (!boolValue)
            {
                return CommonResources.GENERAL_OFF;
            }

            return CommonResources.GENERAL_ON;
        }

        return value?.ToString() ?? string.Empty;
    }
}
