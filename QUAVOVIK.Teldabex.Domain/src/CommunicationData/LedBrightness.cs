/*
 * Brightness coded 0 for Off through 4 for HundredPercent, with one code per 25 percent.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum LedBrightness : byte
{
    Off = 0x00,
    TwentyFivePercent = 0x01,
    FiftyPercent = 0x02,
    SeventyFivePercent = 0x03,
    HundredPercent = 0x04,
}
