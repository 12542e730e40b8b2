namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification
{
    public enum NotificationCategory
    {
        Unknown,
        AppVersion,
        News,
        Tips,
        FavoriteSharing,
        Link,

        // Names the callers use for the values above
        New = News,
        Tip = Tips,
        SharedFavorite = FavoriteSharing,
        SharedConfiguration = FavoriteSharing,
        DocDownload = Link
    }
}
