/*
 * Adaptation levels coded 1 to 3, plus Continuous at 0x10; ON is an alias of On, and 0 has no
 * member.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum BackgroundAdaptation : byte
{
    Off = 0x01,
    Partial = 0x02,
    On = 0x03,
    ON = On,
    Continuous = 0x10,
}
