/*
 * Byte-sized preset choices starting at 1, so zero has no name. Loop1 to Loop3 are aliases for the
 * reset values.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum PreSettingsType : byte
{
    ResetLoop1 = 1,

    ResetLoop2 = 2,

    ResetLoop3 = 3,

    Loop1 = ResetLoop1,

    Loop2 = ResetLoop2,

    Loop3 = ResetLoop3,

    AllLoops = 4,

    SavedValuesLoop1 = 5,

    SavedValuesLoop2 = 6,

    Configuration = 7,
}
