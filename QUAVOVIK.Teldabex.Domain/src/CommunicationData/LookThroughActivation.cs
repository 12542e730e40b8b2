/*
 * Off, On and Partial are coded 0 to 2; Disabled is another name for Off.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum LookThroughActivation : byte
{
    Off = 0x00,
    On = 0x01,
    Partial = 0x02,
    Disabled = Off,
}
