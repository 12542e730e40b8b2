/*
 * Output power steps coded 0x00 to 0x09; by the member names the percentage is (code + 1) × 5,
 * e.g. 0x03 gives 20 percent.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum CurrentOutputPower : byte
{
    FivePercent = 0x00,
    TenPercent = 0x01,
    FifteenPercent = 0x02,
    TwentyPercent = 0x03,
    TwentyFivePercent = 0x04,
    ThirtyPercent = 0x05,
    ThirtyFivePercent = 0x06,
    FortyPercent = 0x07,
    FortyFivePercent = 0x08,
    FiftyPercent = 0x09,
    /// <summary>
    /// The underscore names are aliases of the same ten codes.
    /// </summary>
    _5percent = FivePercent,
    _10percent = TenPercent,
    _15percent = FifteenPercent,
    _20percent = TwentyPercent,
    _25percent = TwentyFivePercent,
    _30percent = ThirtyPercent,
    _35percent = ThirtyFivePercent,
    _40percent = FortyPercent,
    _45percent = FortyFivePercent,
    _50percent = FiftyPercent,
    /// <summary>
    /// Amount500 at 0x10 does not follow the percentage formula above.
    /// </summary>
    Amount500 = 0x10,
}
