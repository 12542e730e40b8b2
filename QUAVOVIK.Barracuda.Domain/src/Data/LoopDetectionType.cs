/*
 * Byte-sized detection kinds 1 to 3, plus 16 and 17. Zero has no name.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopDetectionType : byte
{
    Protection = 1,

    Presence = 2,

    Motion = 3,

    Puka = Presence,

    Movement = Motion,

    Opening = 16,

    Both = 17,
}
