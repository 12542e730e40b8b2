/*
 * Preset profiles coded 1 to 3, plus Disabled at 0x10; 0 has no name.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum PresettingType : byte
{
    Standard = 0x01,
    CriticalEnvironment = 0x02,
    ShoppingStreet = 0x03,
    Disabled = 0x10,
}
