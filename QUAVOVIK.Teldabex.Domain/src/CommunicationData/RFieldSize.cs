/*
 * Only one byte code is named: Custom, which is 0x10 (16).
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum RFieldSize : byte
{
    Custom = 0x10
}
