/*
 * Byte-sized on/off switch: Off is 0 and On is 1. All other names are aliases for these two.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum Activation : byte
{
    Off = 0,
    On = 1,
    Enable = On,
    Enabled = On,
    Activated = On,
    Active = On,
    True = On,
    Disable = Off,
    Disabled = Off,
    Deactivated = Off,
}
