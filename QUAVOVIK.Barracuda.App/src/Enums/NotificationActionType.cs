/*
 * Notification actions numbered 0 to 4; the default value is View.
 */
namespace QUAVOVIK.Barracuda.App.Enums;

public enum NotificationActionType
{
    View,
    MarkAsRead,
    MarkAllAsRead,
    Delete,
    DeleteAll
}
