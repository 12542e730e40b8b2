/*
 * Check rule for a dump value: none, a min/max range or enabled values. Each has aliases.
 */
namespace QUAVOVIK.Barracuda.Domain.Dump;

public enum DumpDataCheckType
{
    NoCheck = 0,

    MinAndMaxValues = 1,

    EnabledValues = 2,

    None = NoCheck,

    Empty = NoCheck,

    IntRangeCheck = MinAndMaxValues,

    EnumCheck = EnabledValues,
}
