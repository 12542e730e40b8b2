/*
 * Direction of a unit conversion; Unknown is the default zero value.
 */
namespace QUAVOVIK.Teldabex.Logic.Units;

public enum ConversionDirection
{
    Unknown,
    FromSensor,
    ToSensor
}
