namespace QUAVOVIK.Barracuda.Domain.Data;

public enum TestInputResponseType : byte
{
    R1 = 0,
    R2 = 1,
    R1R2 = 2,
    R3 = 3,
    R1R3 = 4,
    R2R3 = 5,
    R1R2R3 = 6,
    NoResponse = 7,
}
