/*
 * Byte reset codes; All and FactoryReset alias Full (2).
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum FactoryResetType : byte
{
    Partial = 1,

    Full = 2,

    Loop1 = 3,

    Loop2 = 4,

    Loop3 = 5,

    All = Full,

    FactoryReset = Full,

    Classic = 6,
}
