/*
 * Radar immunity levels 1–9 are bytes 1–9; Low is 0x10, which is 16, not 10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RImmunity : byte
{
    RLevel_1 = 0x01,
    RLevel_2 = 0x02,
    RLevel_3 = 0x03,
    RLevel_4 = 0x04,
    RLevel_5 = 0x05,
    RLevel_6 = 0x06,
    RLevel_7 = 0x07,
    RLevel_8 = 0x08,
    RLevel_9 = 0x09,
    Low = 0x10
}
