using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.CommonItems.Notifications.Logic
{
    /// <summary>
    /// Notification manager talking to the ecosystem API
    /// </summary>
    public interface IEcosystemNotificationManager : INotificationManager
    {
    }
}
