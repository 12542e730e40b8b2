/*
 * Second field size levels 0–9 are bytes 0–9; Custom is 0x10, which is 16, not 10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RadarSecondFieldSize : byte
{
    Level_0 = 0x00,
    Level_1 = 0x01,
    Level_2 = 0x02,
    Level_3 = 0x03,
    Level_4 = 0x04,
    Level_5 = 0x05,
    Level_6 = 0x06,
    Level_7 = 0x07,
    Level_8 = 0x08,
    Level_9 = 0x09,
    Custom = 0x10
}
