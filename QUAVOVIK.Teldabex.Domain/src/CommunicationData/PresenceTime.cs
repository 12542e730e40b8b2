/*
 * Presence durations coded 0x01 to 0x09, rising in length; codes 1 to 8 each have an underscore
 * alias, Infinite has none, and Undefined sits at 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum PresenceTime : byte
{
    /// <summary>
    /// No member is 0, so default(PresenceTime) is not a named value.
    /// </summary>
    FifteenSeconds = 0x01,
    ThirtySeconds = 0x02,
    OneMinute = 0x03,
    TwoMinutes = 0x04,
    FiveMinutes = 0x05,
    TenMinutes = 0x06,
    TwentyMinutes = 0x07,
    SixtyMinutes = 0x08,
    Infinite = 0x09,
    _15s = FifteenSeconds,
    _30s = ThirtySeconds,
    _1min = OneMinute,
    _2min = TwoMinutes,
    _5min = FiveMinutes,
    _10min = TenMinutes,
    _20min = TwentyMinutes,
    _60min = SixtyMinutes,
    Undefined = 0x10,
}
