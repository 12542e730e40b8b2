/*
 * Inside and Outside are coded 0 and 1, plus Left at 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum MountingSide : byte
{
    Inside = 0x00,
    Outside = 0x01,
    Left = 0x10,
}
