/*
 * Kit modes coded 0 and 1, plus Kit1 at 0x10; KITONLY_MODE is another name for KitOnly.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum KitMode : byte
{
    Single = 0x00,
    KitOnly = 0x01,
    KITONLY_MODE = KitOnly,
    Kit1 = 0x10,
}
