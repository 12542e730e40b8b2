/*
 * Hold-time codes: p05s is 0x00, _1s to _9s equal their byte value, and Automatic is 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RadarHoldTime : byte
{
    p05s = 0x00,
    _1s = 0x01,
    _2s = 0x02,
    _3s = 0x03,
    _4s = 0x04,
    _5s = 0x05,
    _6s = 0x06,
    _7s = 0x07,
    _8s = 0x08,
    _9s = 0x09,
    Automatic = 0x10
}
