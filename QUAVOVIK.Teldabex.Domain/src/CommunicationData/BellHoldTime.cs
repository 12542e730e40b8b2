/*
 * Bell hold durations coded 0x00 to 0x09, rising in length; the block starting at O_ms gives each
 * of the ten codes a second name.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum BellHoldTime : byte
{
    Off = 0x00,
    FiftyMilliseconds = 0x01,
    OneHundredMilliseconds = 0x02,
    TwoHundredFiftyMilliseconds = 0x03,
    FiveHundredMilliseconds = 0x04,
    SevenHundredFiftyMilliseconds = 0x05,
    OneSecond = 0x06,   
    OneAndAHalfSeconds = 0x07,
    TwoSeconds = 0x08,
    FiveSeconds = 0x09,
    /// <summary>
    /// These aliases add no new codes, so Enum.GetValues returns each of the ten values twice.
    /// </summary>
    O_ms = Off,
    p05s = FiftyMilliseconds,
    p1s = OneHundredMilliseconds,
    p25s = TwoHundredFiftyMilliseconds,
    p5s = FiveHundredMilliseconds,
    p75s = SevenHundredFiftyMilliseconds,
    _1s = OneSecond,
    _1p5s = OneAndAHalfSeconds,
    _2s = TwoSeconds,
    _5s = FiveSeconds,
}
