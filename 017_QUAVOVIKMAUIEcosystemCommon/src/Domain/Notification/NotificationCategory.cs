namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification
{
    public enum NotificationCategory
    {
        Unknown,
        AppVersion,
        News,
        Tips,
        FavoriteSharing
    }
}
