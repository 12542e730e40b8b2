namespace QUAVOVIK.Barracuda.Domain.Data;

/// <summary>
/// Byte-sized teach-in command starting at 1. Resume is an alias for Continue (2).
/// </summary>
public enum TeachInCommand : byte
{
    Abort = 0x01,

    Continue = 0x02,

    Cancel = 0x03,

    Resume = Continue,
}
