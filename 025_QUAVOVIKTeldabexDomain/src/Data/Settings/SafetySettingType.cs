namespace QUAVOVIK.Teldabex.Domain.Data.Settings;

public enum SafetySettingType
{
    Unknown = 0x00,
    PresenceTime,
    MinObjectSize,
    LaserDesens,
    Background,
    AntiMasking,
    LookThrough,
    A_OutputConfig,
    A_ExternalMonitoring,
    A_OutputControl,
    A_ExternalMonitoringLogic,
    B_OutputConfig,
    B_ExternalMonitoring,
    B_OutputControl,
    B_ExternalMonitoringLogic,
    BackgroundAdaptation,
    HorizontalUncoveredZone,
    B_VerticalUncoveredZone,
    Immunity,
    B_Area_Activation
}
