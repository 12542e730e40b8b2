namespace QUAVOVIK.Barracuda.App.Enums;

public enum Operation
{
    Unknown,
    Read,
    Write,

    // Name a caller uses for the value above
    Undefined = Unknown
}
