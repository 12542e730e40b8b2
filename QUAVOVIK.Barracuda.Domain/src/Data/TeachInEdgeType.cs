namespace QUAVOVIK.Barracuda.Domain.Data;

/// <summary>
/// Byte-sized edge mode. Enabled equals Auto (0) and Disabled equals Manual (1).
/// </summary>
public enum TeachInEdgeType : byte
{
    Auto = 0x00,

    Manual = 0x01,

    Enabled = Auto,

    Disabled = Manual,
}
