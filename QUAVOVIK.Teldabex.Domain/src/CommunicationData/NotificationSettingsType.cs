/*
 * Two notification categories: Favorites is 0 and NewsAndTips is 1.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum NotificationSettingsType : byte
{
    Favorites = 0x00,
    NewsAndTips = 0x01
}
