/*
 * Byte-sized loop identifier: loops 1 to 3, with 0 meaning unset. Every other name is an alias for
 * one of these four values.
 */
namespace QUAVOVIK.Barracuda.Domain.Command.Loop;

public enum LoopIdentification : byte
{
    Unknown = 0,
    Loop1 = 1,
    Loop2 = 2,
    Loop3 = 3,
    Undefined = Unknown,
    NotSpecified = Unknown,
    One = Loop1,
    Two = Loop2,
    Three = Loop3,
    Id1 = Loop1,
    Id2 = Loop2,
    Id3 = Loop3,
    LOOP_1 = Loop1,
    LOOP_2 = Loop2,
    LOOP_3 = Loop3,
    Left = Loop1,
    Right = Loop2,
    And = Loop3,
}
