/*
 * Enumerates menu entries; members take implicit values from 0 (Unknown) to 21 (PartialReset) in
 * declaration order.
 */
namespace QUAVOVIK.Teldabex.App.Models
{
    public enum MenuItemType
    {
        Unknown,
        TeachIn,
        Favorites,
        BluetoothPassword,
        FactoryReset,
        UserProfile,
        NotificationSettings,
        NewsAndTips,
        LedIntensity,
        UserGuide,
        Faq,
        Diagnostics,
        Support,
        UsageConditions,
        DataPrivacyPolicy,
        ServiceMode,
        EventLogs,
        Email,
        UserFeedback,
        Notifications,
        VirtualOpening,

        PartialReset,
        /// <summary>
        /// Admin is pinned to 100, leaving a gap after PartialReset's 21.
        /// </summary>
        Admin = 100
    }
}
