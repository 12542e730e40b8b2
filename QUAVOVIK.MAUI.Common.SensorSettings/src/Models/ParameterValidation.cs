/*
 * Pairs a parameter's display name with its current value, which may be null.
 */
namespace QUAVOVIK.MAUI.Common.SensorSettings.Models;
public class ParameterValidation
{
    public string Name { get; set; }

    public object? CurrentValue { get; set; }
}
