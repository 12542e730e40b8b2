/*
 * Multi-binding converter that yields true only when every bound value converts to true;
 * back-conversion throws.
 */
using System.Globalization;

namespace QUAVOVIK.Barracuda.App.Helpers;

public class AndConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // All returns true for an empty array; Convert.ToBoolean gives false for null but throws
        // on a string other than "true" or "false".
        return values.All(System.Convert.ToBoolean);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
