/*
 * Byte-sized mode: off, activation or closing. Selection sits apart at 16.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopParkMode : byte
{
    Off = 0,
    Activation = 1,
    Closing = 2,
    Start = Activation,
    End = Closing,
    Selection = 16,
}
