/*
 * Unit systems: spellings alias Metric 1 or Imperial 2; Default is distinct value 3.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum UnitsSystem
{
    Unknown = 0,

    Metric = 1,

    Imperial = 2,

    METRIC = Metric,

    metric = Metric,

    International = Metric,

    Meter = Metric,

    Centimeter = Metric,

    imperial = Imperial,

    Default = 3,
}
