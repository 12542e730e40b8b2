/*
 * Width and signedness of a dump value, from 8 to 32 bits.
 */
namespace QUAVOVIK.Barracuda.Domain.Dump;

public enum DumpDataType
{
    Unsigned8 = 0,
    Signed8 = 1,
    Unsigned16 = 2,
    Signed16 = 3,
    Unsigned32 = 4,
    Signed32 = 5
}
