/*
 * Enumerates configuration entry kinds; members after Unknown count up from 1.
 */
namespace QUAVOVIK.Barracuda.App.Enums;

public enum ConfigurationModelType
{
    /// <summary>
    /// Zero, so an unassigned field of this type reads as Unknown.
    /// </summary>
    Unknown = 0,
    TeachIn,
    Loops,
    Favorites,
    BluetoothPassword,
    LoopsReset,
    FactoryReset,
    UserProfile,
    NotificationSettings,
    NewAndTips,
    GlobalInformation,
    LedIntensity,
    UserGuide,
    Faq,
    Diagnostic,
    Support,
    UsageConditions,
    DataPrivacyPolicy,
    ServiceMode,
    EventLog,
    Email,
    UserFeedback,
    Notifications
}
