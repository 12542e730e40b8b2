/*
 * Holds one command's baseline value and edited value, together with its picker options, and turns
 * the edited value into a display name. HasBeenUpdated compares the two values with Equals, and
 * ResetInitialValueFromCurrentValue makes the edited value the new baseline, so a caller can
 * detect a change, apply it, then reset. Display names cover flags enums with several bits set,
 * generic collections and single values, each looked up in AvailableValues.
 */
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.Tools.Utilities;
using QUAVOVIK.Teldabex.Domain.Commands;
using System.Collections;
using System.Linq;

namespace QUAVOVIK.Teldabex.App.Models
{
    /// <summary>
    /// Represents configuration data for a specific command, including its current value, 
    /// initial value, and available selectable options.
    /// </summary>
    public class SettingData
    {
        /// <summary>
        /// Constructor for SettingData.
        /// </summary>
        /// <param name="command">The command type this setting represents.</param>
        /// <param name="initialValue">The initial value before any changes.</param>
        /// <param name="availableValues">List of possible values that the user can select.</param>
        public SettingData(CommandType command, object initialValue, List<ListPickerItemModel> availableValues)
        {
            RelatedCommandType = command;
            InitialValue = initialValue;
            // Starting both values from the same object means a new instance reports no update.
            CurrentValue = initialValue;
            AvailableValues = availableValues;
        }

        /// <summary>
        /// Gets or sets the related command type for this configuration.
        /// </summary>
        public CommandType RelatedCommandType { get; set; }

        /// <summary>
        /// Gets or sets the initial value before any user modifications.
        /// </summary>
        public object InitialValue { get; set; }

        /// <summary>
        /// Gets or sets the current value selected by the user.
        /// </summary>
        public object CurrentValue { get; set; }

        /// <summary>
        /// Gets or sets the list of selectable values for this setting.
        /// </summary>
        public List<ListPickerItemModel> AvailableValues { get; set; }

        /// <summary>
        /// Retrieves the display name of the current value based on the available values.
        /// If the current value is not found in the list, it returns "Unknown value".
        /// </summary>
        /// <returns>The name corresponding to the current value, or "Unknown value".</returns>
        public string GetCurrentValueName()
        {
            // CurrentValue must not be null, because GetType would throw.
            Type valueType = CurrentValue.GetType();

            // Check if the value is a flags enum
            if (valueType.IsEnum && valueType.GetCustomAttributes(typeof(FlagsAttribute), false).Any())
            {
                // x & (x - 1) clears the lowest set bit, so a nonzero result means two or more
                // flags. For example, 6 & 5 = 4 gives Multiple, while 4 & 3 = 0 falls through to
                // the single-value lookup below. A value of 0 also falls through.
                ulong combinedValue = Convert.ToUInt64(CurrentValue);

                // If more than one flag is selected, show "Multiple"
                if (combinedValue != 0 && (combinedValue & (combinedValue - 1)) != 0)
                {
                    return QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_MULTIPLE;
                }
            }

            // Any generic type that implements IEnumerable counts as a collection here. A string
            // is not generic, so it reaches the single-value lookup.
            if (valueType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(valueType))
            {
                var enumerated = (CurrentValue as IEnumerable)?
                    .Cast<object>()
                    .Take(2) // We only need to know if one or more values are taken
                    .ToList();

                // A count of 1 looks up the only element by Value.Equals, 2 means Multiple, and 0
                // (an empty collection) gives an empty string.
                return enumerated?.Count switch
                {
                    (<= 1) and > 0 => AvailableValues
                            .SingleOrDefault(x => x.Value.Equals(enumerated[0]))?.Name
                        ?? $"Unknown value ({CurrentValue})",
                    > 1 => MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_MULTIPLE,
                    _ => ""
                };
            }

            // SingleOrDefault throws if two options hold an equal value. With no match, the
            // fallback text shows the raw value.
            return AvailableValues.SingleOrDefault(x => x.Value.Equals(CurrentValue))?.Name ?? $"Unknown value ({CurrentValue})";
        }


        /// <summary>
        /// Determines whether the current value has been updated from its initial value.
        /// </summary>
        /// <returns>True if the current value is different from the initial value, otherwise false.</returns>
        public bool HasBeenUpdated()
        {
            // Uses Equals, so values whose type does not override it, such as a List, compare by
            // reference. Changing the same list in place leaves this false.
            return !this.CurrentValue.Equals(this.InitialValue);
        }

        /// <summary>
        /// Resets the initial value to match the current value, effectively marking the current state as the new baseline.
        /// </summary>
        public void ResetInitialValueFromCurrentValue()
        {
            // Both properties now refer to the same object, so HasBeenUpdated returns false until
            // CurrentValue is replaced.
            this.InitialValue = this.CurrentValue;
        }
    }
}
