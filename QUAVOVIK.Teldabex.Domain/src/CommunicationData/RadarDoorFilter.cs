/*
 * Filter levels coded 0 to 3; OpeningToClosingReductionOff is another name for Off.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RadarDoorFilter : byte
{
    Off = 0x00,
    Low = 0x01,
    Medium = 0x02,
    High = 0x03,
    OpeningToClosingReductionOff = Off,
}
