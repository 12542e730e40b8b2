/*
 * Byte-sized test input mode: Off 0, On 1, Auto 2.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum TestInputMode : byte
{
    Off = 0,

    On = 1,

    Auto = 2
}
