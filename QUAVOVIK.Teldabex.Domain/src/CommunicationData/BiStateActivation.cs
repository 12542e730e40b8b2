/*
 * Two-state switch coded 0 and 1; every other name is an alias of one of these, and
 * default(BiStateActivation) is Off.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum BiStateActivation : byte
{
    Off = 0x00,
    On = 0x01,
    Enable = On,
    Enabled = On,
    Activated = On,
    Activation = On,
    Supported = On,
    Disable = Off,
    Disabled = Off,
    Deactivated = Off,
}
