/*
 * Off, On and Auto are coded 0 to 2; Disabled is another name for Off.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum TriStateActivation : byte
{
    Off = 0x00,
    On = 0x01,
    Auto = 0x02,
    Disabled = Off,
}
