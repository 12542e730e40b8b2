/*
 * Byte-sized brightness in 25% steps, from Off (0) to 4. Medium is an alias for 50%.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LedBrightness : byte
{
    Off = 0,

    TwentyFivePercent = 1,

    FiftyPercent = 2,

    SeventyFivePercent = 3,

    HundredPercent = 4,

    Medium = FiftyPercent,
}
