using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using System;
using System.Linq;

namespace QUAVOVIK.Teldabex.Logic.Units
{
    public static class UnitsConverter
    {
        private static UnitsSystem UnitsSystemUsedByUser { get; set; } = UnitsSystem.Metric;

        public static void Init()
        {
            UnitsSystemUsedByUser = CommonUserManager.GetUserInfo()?.UserUnitsSystem switch
            {
                QUAVOVIK.MAUI.CommonItems.UserAccount.Domain.UserUnitsSystem.Metric => UnitsSystem.Metric,
                QUAVOVIK.MAUI.CommonItems.UserAccount.Domain.UserUnitsSystem.US => UnitsSystem.US,
                _ => UnitsSystem.Metric
            };
        }

        public static decimal Convert(decimal valueInMmOrInches, ConversionDirection direction = ConversionDirection.FromSensor, bool metricValueInMeters = false)
        {
            /*
             * from sensor -> user
             * metricValueInMeters = true - Metric return value type is in meters;
             * metricValueInMeters = false - Metric return value type is in millimeters;
             * convert m to mm -> *1000 
             * convert mm to m -> /1000
             * mm inherited by sensor value
             */

            return (UnitsSystemUsedByUser, direction) switch
            {
                (UnitsSystem.Metric, ConversionDirection.ToSensor) => metricValueInMeters ? valueInMmOrInches * 1000 : valueInMmOrInches,
                (UnitsSystem.Metric, ConversionDirection.FromSensor) => metricValueInMeters ? valueInMmOrInches / 1000 : valueInMmOrInches,
                (UnitsSystem.US, ConversionDirection.ToSensor) => GetMillimetersFromInches(valueInMmOrInches),
                (UnitsSystem.US, ConversionDirection.FromSensor) => GetInchesFromMillimeters(valueInMmOrInches),
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        public static decimal Convert(decimal value, UnitsSystem fromUnits, UnitsSystem toUnits, MetricUnits from, MetricUnits returnedMetricUnits)
        {
            /*
             * Example: convert 833 mm / 32.8 inch to meters (0.833) or 83.3 cm
             * Example: convert 32.8 inch / 833 mm to meters (0.833 m) or 83.3 cm
             * Example: convert 0.833 m to 833 mm / 32.8 inch
             * Example: convert 83.3 cm to 833 mm / 32.8 inch
             */

            // default fromUnits, toUnits to user units -> Example: convert 32.8 inch / 833 mm (imperial) -> to meters (0.833 m) or 83.3 cm;
            // userTo -> result -> custom Units
            // userFrom -> Value to Convert -> Custom Units
            if (fromUnits == UnitsSystem.Default)
                fromUnits = UnitsSystemUsedByUser;

            if (toUnits == UnitsSystem.Default)
                toUnits = UnitsSystemUsedByUser;

            return (fromUnits, toUnits) switch
            {
                (UnitsSystem.Metric, UnitsSystem.Metric) => ConvertMetricUnits(value, from, returnedMetricUnits),
                (UnitsSystem.Metric, UnitsSystem.US) => GetInchesFromMillimeters(ConvertMetricUnits(value, from, MetricUnits.Millimeters)),
                (UnitsSystem.US, UnitsSystem.US) => value,
                (UnitsSystem.US, UnitsSystem.Metric) => ConvertMetricUnits(GetMillimetersFromInches(value), MetricUnits.Millimeters, returnedMetricUnits),
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        public static decimal ConvertMetricUnits(decimal valueToConvert, MetricUnits from, MetricUnits to) => (from, to) switch
        {
            (MetricUnits.Millimeters, MetricUnits.Millimeters) => valueToConvert,
            (MetricUnits.Millimeters, MetricUnits.Centimeters) => valueToConvert / 10,
            (MetricUnits.Millimeters, MetricUnits.Meters) => valueToConvert / 1000,

            (MetricUnits.Centimeters, MetricUnits.Centimeters) => valueToConvert,
            (MetricUnits.Centimeters, MetricUnits.Millimeters) => valueToConvert * 10,
            (MetricUnits.Centimeters, MetricUnits.Meters) => valueToConvert / 100,

            (MetricUnits.Meters, MetricUnits.Meters) => valueToConvert,
            (MetricUnits.Meters, MetricUnits.Millimeters) => valueToConvert * 1000,
            (MetricUnits.Meters, MetricUnits.Centimeters) => valueToConvert * 100,

            _ => throw new ArgumentOutOfRangeException(nameof(from), from, null)
        };

        public static UnitsSystem GetUserUnitsSystem() => UnitsSystemUsedByUser;
        public static decimal GetMillimetersFromInches(decimal valueInInches, int precision = 0) => decimal.Round((valueInInches * 254) / 10, precision);
        public static decimal GetInchesFromMillimeters(decimal valueInMm, int precision = 1) => decimal.Round((valueInMm * 10) / 254, precision);
    }
}
