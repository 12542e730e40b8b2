/*
 * Length units; CM and METER are aliases sharing the same values.
 */
namespace QUAVOVIK.Teldabex.Logic.Units;

public enum MetricUnits
{
    Millimeters,
    Centimeters,
    Meters,
    CM = Centimeters,
    METER = Meters
}
