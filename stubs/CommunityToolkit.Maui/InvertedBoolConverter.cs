// Stand-in for CommunityToolkit.Maui: InvertedBoolConverter (true <-> false, both ways).
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Converters;

public class InvertedBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Invert(value);

    private static bool Invert(object value)
        => value is bool flag ? !flag : throw new ArgumentException("Value is expected to be of type bool.", nameof(value));
}
