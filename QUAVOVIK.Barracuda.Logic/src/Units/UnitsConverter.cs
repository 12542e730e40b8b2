using System;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using MetroLog;

namespace QUAVOVIK.Barracuda.Logic.Units;

public static class UnitsConverter
{
    private static readonly ILogger Logger = LoggerFactory.GetLogger("UnitsConverter");
    private static UnitsSystem UnitsSystemUsedByUser { get; set; } = UnitsSystem.Metric;

    private static decimal SensorBaseUnit { get; set; } = 250M;
    private static decimal MetricStep { get; set; } = 250M;
    private static decimal ImperialStep { get; set; } = 10M;

    // This method should be call at the begin of the application
    public static void Init(decimal unitBaseInMm, decimal metricStepInMm, decimal imperialStepInInches)
    {
        SensorBaseUnit = unitBaseInMm;
        MetricStep = metricStepInMm;
        ImperialStep = imperialStepInInches;

        UnitsSystemUsedByUser = CommonUserManager.GetUserInfo()?.UserUnitsSystem switch
        {
            UserUnitsSystem.Metric => UnitsSystem.Metric,
            UserUnitsSystem.Imperial => UnitsSystem.Imperial,
            _ => UnitsSystem.Metric
        };
    }

    /// <summary>
    /// Convert the value from the sensor raw value to the user units system, or from the user units system to the sensor units system
    /// </summary>
    /// <param name="value">valueInMillimeters or valueInInches</param>
    /// <param name="direction">The direction you want to apply to the conversion (FromSensor or ToSensor)</param>
    /// <param name="metricValueInMeters">If the valueInMillimeters is in meters, this option allow to select the factor that need to be applied</param>
    /// <returns>The value with the right conversion</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static decimal Convert(decimal value, ConversionDirection direction = ConversionDirection.FromSensor, bool metricValueInMeters = false)
    {
        return (UnitsSystemUsedByUser, direction) switch
        {
            (UnitsSystem.Metric, ConversionDirection.FromSensor) => GetMillimetersFromSensorRawValue(value) / (metricValueInMeters ? 1000 : 1),
            (UnitsSystem.Metric, ConversionDirection.ToSensor) => GetSensorRawValueFromMillimeters(value * (metricValueInMeters ? 1000 : 1)),
            (UnitsSystem.Imperial, ConversionDirection.FromSensor) => GetInchesFromSensorRawValue(value),
            (UnitsSystem.Imperial, ConversionDirection.ToSensor) => GetSensorRawValueFromInches(value),
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// Convert the value from the sensors to a user value or from user value to sensor
    /// </summary>
    /// <param name="value">The source value</param>
    /// <param name="fromUnits">The source units system</param>
    /// <param name="toUnits">The target units system</param>
    /// <param name="getMetricValueInMeters">If you want the result to be in meters, set this options value to true</param>
    /// <returns>The value with the right conversion</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static decimal Convert(decimal value, UnitsSystem fromUnits, UnitsSystem toUnits, bool getMetricValueInMeters = false)
    {
        if (fromUnits == UnitsSystem.Default)
            fromUnits = UnitsSystemUsedByUser;

        if (toUnits == UnitsSystem.Default)
            toUnits = UnitsSystemUsedByUser;

        return (fromUnits, toUnits) switch
        {
            (UnitsSystem.Metric, UnitsSystem.Metric) => value / (getMetricValueInMeters ? 1000 : 1),
            (UnitsSystem.Metric, UnitsSystem.Imperial) => GetInchesFromMillimeters(value),
            (UnitsSystem.Imperial, UnitsSystem.Imperial) => value,
            (UnitsSystem.Imperial, UnitsSystem.Metric) => GetMillimetersFromInches(value) / (getMetricValueInMeters ? 1000 : 1),
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// Convert in meters from the source value of the user system units
    /// </summary>
    /// <param name="valueInMetersOrInches">The value based on user units system, sent in meters or in inches</param>
    /// <returns>The value in meters</returns>
    public static decimal ConvertToMeters(decimal valueInMetersOrInches)
    {
        return UnitsSystemUsedByUser switch
        {
            UnitsSystem.Metric => valueInMetersOrInches,
            UnitsSystem.Imperial => GetMillimetersFromInches(valueInMetersOrInches) / 1000,
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    public static string ConvertToString(decimal value, UnitsSystem fromUnits, UnitsSystem toUnits, bool metricValueInMeters = false, string metricFormat = "0.00", string imperialFormat = "#####")
    {
        if (UnitsSystemUsedByUser == UnitsSystem.Imperial && metricValueInMeters)
        {
            value = GetConvertedNumberToBase(value * 1000, MetricStep, MetricStep);
        }

        var result = Convert(value, fromUnits, toUnits);

        return UnitsSystemUsedByUser == UnitsSystem.Metric
            ? result.ToString(metricFormat) ?? ""
            : result.ToString(imperialFormat) ?? "";
    }

    public static decimal GetUnitsStep(bool metricValueInMeters = false)
    {
        return UnitsSystemUsedByUser switch
        {
            UnitsSystem.Metric => MetricStep / (metricValueInMeters ? 1000 : 1),
            UnitsSystem.Imperial => ImperialStep,
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    public static UnitsSystem GetUserUnitsSystem()
    {
        return UnitsSystemUsedByUser;
    }

    private static decimal GetSensorRawValueFromMillimeters(decimal valueInMillimeters)
    {
        valueInMillimeters = GetConvertedNumberToBase(valueInMillimeters, MetricStep, MetricStep);

        return GetConvertedNumberToBase(valueInMillimeters, MetricStep, SensorBaseUnit);
    }

    private static decimal GetMillimetersFromSensorRawValue(decimal sensorValue)
    {
        sensorValue = GetConvertedNumberToBase(sensorValue, SensorBaseUnit, SensorBaseUnit);

        return GetConvertedNumberToBase(sensorValue, SensorBaseUnit, MetricStep);
    }

    private static decimal GetSensorRawValueFromInches(decimal valueInInches)
    {
        valueInInches = GetConvertedNumberToBase(valueInInches, ImperialStep, ImperialStep);

        return GetConvertedNumberToBase(valueInInches, ImperialStep, SensorBaseUnit);
    }

    private static decimal GetInchesFromSensorRawValue(decimal sensorValue)
    {
        sensorValue = GetConvertedNumberToBase(sensorValue, SensorBaseUnit, SensorBaseUnit);

        return GetConvertedNumberToBase(sensorValue, SensorBaseUnit, ImperialStep);
    }

    /// <summary>
    /// Return the closest value that is a multiple of the base metric step in millimeters.
    /// Warning the result may be less or supper than the original value.
    /// </summary>
    public static decimal GetMillimetersFromInches(decimal value)
    {
        return GetConvertedNumberToBase(value, ImperialStep, MetricStep);
    }

    /// <summary>
    /// Return the closest value that is a multiple of the base imperial step in inches.
    /// Warning the result may be less or supper than the original value.
    /// </summary>
    public static decimal GetInchesFromMillimeters(decimal value)
    {
        return GetConvertedNumberToBase(value, MetricStep, ImperialStep);
    }

    /// <summary>
    /// Return the closest value that is a multiple of the base step.
    /// Warning the result may be less or supper than the original value.
    /// </summary>
    private static decimal GetConvertedNumberToBase(decimal value, decimal step, decimal convertToBase)
    {
        if (value == 0)
            return 0;

        if (value % step != 0)
        {
            var precisionValue = 1.0M / step;
            var finalResult = Math.Round(value * precisionValue, MidpointRounding.ToEven) * convertToBase;

            Logger.Warn($"Value {value} is not a multiple of {step}. Closest value returned is {finalResult}");
            return finalResult;
        }

        return value / step * convertToBase;
    }
}
