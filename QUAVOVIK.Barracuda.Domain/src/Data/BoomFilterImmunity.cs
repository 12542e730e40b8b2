/*
 * Byte-sized level from Low to High, with NoImmunity set apart at 16.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum BoomFilterImmunity : byte
{
    Low = 0,
    Medium = 1,
    High = 2,
    NoImmunity = 16,
}
