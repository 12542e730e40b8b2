namespace QUAVOVIK.Barracuda.Domain.Command.Loop;

public enum LoopIdentification : byte
{
    Unknown = 0,
    Loop1 = 1,
    Loop2 = 2,
    Loop3 = 3,
}
