namespace QUAVOVIK.Barracuda.Domain.Data;

public enum Activation : byte
{
    Off = 0,
    On = 1
}
