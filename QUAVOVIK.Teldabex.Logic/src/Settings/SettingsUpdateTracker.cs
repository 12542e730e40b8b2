/*
 * Process-wide flags record which settings tabs are being written at the moment. SetStatus sets
 * them per tab, and UpdateInProgress reads them together.
 */
using QUAVOVIK.Teldabex.Domain.Data.Settings;

namespace QUAVOVIK.Teldabex.Logic.Settings;

public static class SettingsUpdateTracker
{
    public static bool OpeningUpdating { get; private set; }
    
    public static bool SafetyUpdating { get; private set; }

    public static bool AdditionalSettingsUpdating { get; private set; }

    public static bool ViewerDataUpdating { get; set; }
    
    /// <summary>
    /// ViewerDataUpdating is left out of this check, so a viewer data update alone never counts as
    /// an update in progress.
    /// </summary>
    public static bool UpdateInProgress => OpeningUpdating || SafetyUpdating || AdditionalSettingsUpdating;

    public static void SetStatus(SettingsTabType settingsTabType, bool updating)
    {
        // Tab types other than these three match no case, and no flag changes.
        switch (settingsTabType)
        {
            case SettingsTabType.Opening:
                OpeningUpdating = updating;
                break;
            
            case SettingsTabType.Safety:
                SafetyUpdating = updating;
                break;

            case SettingsTabType.AdditionalSettings:
                AdditionalSettingsUpdating = updating;
                break;
        }
    }
}
