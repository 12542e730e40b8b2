/*
 * Byte-sized on/off flag. Deactivated is another name for Off.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum AntiMasking : byte
{
    Off = 0,

    On = 1,

    Deactivated = Off,
}
