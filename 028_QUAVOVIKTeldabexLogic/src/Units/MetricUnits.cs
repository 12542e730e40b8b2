namespace QUAVOVIK.Teldabex.Logic.Units;

public enum MetricUnits
{
    Millimeters,
    Centimeters,
    Meters
}
