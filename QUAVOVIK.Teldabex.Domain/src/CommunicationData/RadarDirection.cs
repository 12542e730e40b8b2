/*
 * Direction modes coded 0x00 to 0x08, plus Straight at 0x10; Bi, UniPRM and UniPRMAway only
 * re-spell BI, UniPrm and UniPrmAway.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RadarDirection : byte
{
    Off = 0x00,
    BI = 0x01,
    Uni = 0x02,
    UniPrm = 0x03,
    UniAway = 0x04,
    UniPrmAway = 0x05,
    BiAuto = 0x06,
    UniAuto = 0x07,
    PrmAuto = 0x08,
    Bi = BI,
    UniPRM = UniPrm,
    UniPRMAway = UniPrmAway,
    Straight = 0x10,
}
