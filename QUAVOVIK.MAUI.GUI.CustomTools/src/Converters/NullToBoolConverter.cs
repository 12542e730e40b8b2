/*
 * Binding converter that yields true when the bound value is non-null and false for null, whatever
 * the target type, parameter or culture.
 */
using System;

namespace QUAVOVIK.MAUI.GUI.CustomTools.Converters
{
    public class NullToBoolConverter : Microsoft.Maui.Controls.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
