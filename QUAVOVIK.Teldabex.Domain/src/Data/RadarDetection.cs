/*
 * Off is 0 and ON is 1; NoDetection is another name for Off.
 */
namespace QUAVOVIK.Teldabex.Domain.Data;

public enum RadarDetection : byte
{
    Off = 0x00,
    ON = 0x01,
    NoDetection = Off,
}
