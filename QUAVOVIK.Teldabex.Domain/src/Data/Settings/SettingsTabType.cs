/*
 * Three tabs numbered 0 to 2 by default, each with several alias names, followed by Thresholds set
 * explicitly to 3; default(SettingsTabType) is Opening.
 */
namespace QUAVOVIK.Teldabex.Domain.Data.Settings;

public enum SettingsTabType
{
    Opening,
    Safety,
    AdditionalSettings,
    OPENING = Opening,
    OPENING_TAB = Opening,
    SAFETY = Safety,
    SAFETY_TAB = Safety,
    ADDITIONAL = AdditionalSettings,
    ADDITIONAL_SETTINGS_TAB = AdditionalSettings,
    Additional = AdditionalSettings,
    Thresholds = 3,
}
