/*
 * Payload holding a settings tab and two bool flags; both flags are false until set.
 */
namespace QUAVOVIK.Teldabex.Domain.Data.Settings;

public class SettingsActionMessageParameters
{
    public SettingsTabType SettingsType { get; set; }
    public bool ShowApplyButton { get; set; }
    public bool ForceRefresh { get; set; }
}
