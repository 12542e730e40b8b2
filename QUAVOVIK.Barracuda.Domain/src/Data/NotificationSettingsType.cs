/*
 * Byte-sized choice between two notification groups, values 0 and 1.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum NotificationSettingsType : byte
{
    Favorites = 0,

    NewsAndTips = 1
}
