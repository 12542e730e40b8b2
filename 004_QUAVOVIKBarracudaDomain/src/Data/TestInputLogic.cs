namespace QUAVOVIK.Barracuda.Domain.Data;

public enum TestInputLogic : byte
{
    ActiveLow = 0,

    ActiveHigh = 1
}
