using QUAVOVIK.Barracuda.Domain.Command.Loop;

namespace QUAVOVIK.Barracuda.Logic.Units;

public enum ConversionDirection
{
    Unknown,
    FromSensor,
    ToSensor,

    // Name the callers use for the direction above
    FromTechnicalUnit = FromSensor
}
