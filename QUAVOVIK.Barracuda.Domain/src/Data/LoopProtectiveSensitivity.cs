/*
 * Byte-sized sensitivity level: Low 0, Medium 1, High 2.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopProtectiveSensitivity : byte
{
    Low = 0,
    Medium = 1,
    High = 2,
}
