namespace QUAVOVIK.MAUI.CommonItems.Notifications.UI.Models
{
    /// <summary>
    /// Types of action on a notification
    /// </summary>
    public enum NotificationActionType
    {
        View,
        MarkAsRead,
        MarkAllAsRead,
        Delete,
        DeleteAll,
    }
}
