// Stand-in for Telerik UI for .NET MAUI: converter that turns a string into "has text".
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Telerik.Maui.Controls;

public class StringToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => !string.IsNullOrEmpty(value as string);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
