namespace QUAVOVIK.Barracuda.App.Enums;

public enum Operation
{
    Unknown,
    Read,
    Write
}
