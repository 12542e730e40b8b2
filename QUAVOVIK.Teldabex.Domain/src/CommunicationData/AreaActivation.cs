/*
 * Curtain counts coded 0 to 2, each with several alias names, plus separate codes 16 to 18.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum AreaActivation : byte
{
    ZeroCurtain,
    OneCurtain,
    TwoCurtains,
    O = ZeroCurtain,
    I = OneCurtain,
    II = TwoCurtains,
    NONE = ZeroCurtain,
    Disabled = ZeroCurtain,
    Left = 16,
    Right = 17,
    RANDOM = 18,
}
