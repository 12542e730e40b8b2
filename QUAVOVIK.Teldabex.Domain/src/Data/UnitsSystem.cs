/*
 * Unknown is 0; the upper-case, US and USER names are aliases of Metric, Imperial and Default.
 */
namespace QUAVOVIK.Teldabex.Domain.Data;

public enum UnitsSystem
{
    Unknown = 0,
    Metric = 1,
    Imperial = 2,
    METRIC = Metric,
    IMPERIAL = Imperial,
    ImperialUS = Imperial,
    US = Imperial,
    Default = 3,
    USER = Default,
}
