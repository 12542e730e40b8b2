/*
 * Byte-sized output modes 0 to 4. Every other name is an alias for NO (0) or NC (1).
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopOutputLogic : byte
{
    NO = 0,
    NC = 1,
    PulseAtEntry = 2,
    PulsesAtEntry = 3,
    PulseAtExit = 4,
    No = NO,
    NormallyConnected = NC,
    Normal = NO,
    Reverse = NC,
    NormallyEnergized = NO,
    NormallyUnenergized = NC,
}
