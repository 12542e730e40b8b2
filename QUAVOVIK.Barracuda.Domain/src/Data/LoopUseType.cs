/*
 * Byte-sized use category numbered from 0, with no aliases.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopUseType : byte
{
    Ticket = 0,

    Camera = 1,

    Safety = 2,

    Bell = 3,

    Opening = 4,

    Light = 5,

    Misc = 6,

    LaneInbound = 7,
}
