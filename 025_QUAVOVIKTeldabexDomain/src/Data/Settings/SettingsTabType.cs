namespace QUAVOVIK.Teldabex.Domain.Data.Settings;

public enum SettingsTabType
{
    Opening,
    Safety,
    AdditionalSettings
}
