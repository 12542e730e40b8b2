/*
 * None is 0, Auto and Manual take 1 and 2 implicitly, and Open is fixed at 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum LastTeachInType : byte
{
    None = 0x00,
    Auto,
    Manual,
    Open = 0x10,
}
