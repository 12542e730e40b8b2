/*
 * Binding converter that returns a bool: true only for a non-empty string, and false for null,
 * empty text or non-string values, which the cast turns into null.
 */
using System;

namespace QUAVOVIK.MAUI.GUI.CustomTools.Converters
{
    public class StringToVisibilityConverter : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
