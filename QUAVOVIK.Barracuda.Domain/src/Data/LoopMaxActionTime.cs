/*
 * Byte-sized steps 0 to 9 in the order Off, 5 s up to 2 h, then Infinity. The values index
 * durations rather than hold them. 16 and 17 sit outside this scale.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopMaxActionTime : byte
{
    Off = 0,
    FiveSeconds = 1,
    ThirtySeconds = 2,
    OneMinute = 3,
    FiveMinutes = 4,
    TenMinutes = 5,
    ThirtyMinutes = 6,
    OneHour = 7,
    TwoHours = 8,
    Infinity = 9,
    S5 = FiveSeconds,
    S30 = ThirtySeconds,
    SecondsThirty = ThirtySeconds,
    M1 = OneMinute,
    M5 = FiveMinutes,
    M10 = TenMinutes,
    M30 = ThirtyMinutes,
    H1 = OneHour,
    H2 = TwoHours,
    Infinite = Infinity,
    TwoMinutes = 16,
    Moderate = 17,
}
