/*
 * Door kinds coded 0x00 to 0x05, plus TypeQ at 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum DoorType : byte
{
    Other = 0x00,
    Double = 0x01,
    SingleLeft = 0x02,
    SingleRight = 0x03,
    Curved = 0x04,
    Folding = 0x05,
    TypeQ = 0x10,
}
