using CommunityToolkit.Mvvm.Messaging.Messages;

namespace QUAVOVIK.MAUI.CommonItems.Notifications.Domain
{
    /// <summary>
    /// Message to refresh hmi
    /// </summary>
    public class NotificationRefreshMessage : ValueChangedMessage<bool> 
    { public NotificationRefreshMessage(bool value) : base(value) { } }
}
