/*
 * Each teach-in code has a single bit set: 0x01, 0x02, 0x04 and 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum TeachInType : byte
{
    Auto = 0x01,
    Manual = 0x02,
    Door = 0x04,
    Quick = 0x10,
}
