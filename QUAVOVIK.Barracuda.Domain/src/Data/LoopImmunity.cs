/*
 * Byte-sized levels Immunity1 to Immunity5, stored as 0 to 4, one below the number in each name.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopImmunity : byte
{
    Immunity1 = 0,
    Immunity2 = 1,
    Immunity3 = 2,
    Immunity4 = 3,
    Immunity5 = 4,
    R4 = Immunity4,
}
