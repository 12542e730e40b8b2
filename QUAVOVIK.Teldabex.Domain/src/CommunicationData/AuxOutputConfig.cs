/*
 * Two contact modes, NO as 1 and NC as 2; the enum's default value 0 matches neither.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum AuxOutputConfig : byte
{
    NO = 0x01,
    NC = 0x02
}
