/*
 * Narrow is 1 and Wide is 2, plus Custom at 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RFieldShape : byte
{
    Narrow = 0x01,
    Wide = 0x02,
    Custom = 0x10,
}
