/*
 * Byte-sized hold time where each value equals its seconds, from 0 to 9. Time4Sec is an alias for
 * 4.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopHoldTime : byte
{
    ZeroSeconds = 0,
    OneSecond = 1,
    TwoSeconds = 2,
    ThreeSeconds = 3,
    FourSeconds = 4,
    FiveSeconds = 5,
    SixSeconds = 6,
    SevenSeconds = 7,
    HeightSeconds = 8,
    NineSeconds = 9,
    Time4Sec = FourSeconds,
}
