/*
 * One-way binding converter that gives true only for a non-empty string.
 */
using System.Globalization;

namespace QUAVOVIK.Barracuda.App.Helpers
{
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, non-string values and "" give false, while " " gives true because only
            // emptiness is checked.
            if (value is string str && !string.IsNullOrEmpty(str))
                return true;

            return false;
        }

        /// <summary>
        /// Back-conversion throws, so the converter suits only one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
