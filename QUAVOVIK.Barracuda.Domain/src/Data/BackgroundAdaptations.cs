/*
 * Byte-sized mode: off, on or auto. Activate is an alias for On.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum BackgroundAdaptations : byte
{
    Off = 0,

    On = 1,

    Auto = 2,

    Activate = On,
}
