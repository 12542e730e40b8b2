namespace QUAVOVIK.Barracuda.Domain.Data;

public enum UnitsSystem
{
    Unknown = 0,

    Metric = 1,

    Imperial = 2
}
