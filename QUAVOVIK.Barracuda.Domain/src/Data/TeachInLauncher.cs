namespace QUAVOVIK.Barracuda.Domain.Data;

/// <summary>
/// Byte-sized teach-in source. None is zero, and Inactive is an alias for it.
/// </summary>
public enum TeachInLauncher : byte
{
    None = 0x00,

    Mobile = 0x01,

    Button = 0x02,

    RemoteControl = 0x03,

    Inactive = None,

    FirstLauncher = 0x04,
}
