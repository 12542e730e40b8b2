/*
 * Binding converter for several values that returns true only when every bound value converts to
 * true. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;

namespace QUAVOVIK.Teldabex.App.Helpers
{
    public class AndConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Convert.ToBoolean treats null as false and any non-zero number as true, and accepts
            // "true" or "false" strings. An empty values array yields true.
            return values.All(System.Convert.ToBoolean);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
