/*
 * Contact types coded 1 to 3; No and DirectContact equal NO, and ReverseContact equals NC.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum OutputConfigType : byte
{
    NO = 0x01,
    NC = 0x02,
    Pulse = 0x03,
    No = NO,
    DirectContact = NO,
    ReverseContact = NC,
}
