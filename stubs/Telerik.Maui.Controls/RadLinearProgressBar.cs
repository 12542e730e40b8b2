// Stand-in for Telerik UI for .NET MAUI: RadLinearProgressBar, a MAUI ProgressBar at (Value - Minimum) / (Maximum -
// Minimum) with CustomText shown beside it.
using System;
using Microsoft.Maui.Controls;

namespace Telerik.Maui.Controls;

public class RadLinearProgressBar : ContentView
{
    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(double), typeof(RadLinearProgressBar), 0d, propertyChanged: Update);

    public static readonly BindableProperty MinimumProperty =
        BindableProperty.Create(nameof(Minimum), typeof(double), typeof(RadLinearProgressBar), 0d, propertyChanged: Update);

    public static readonly BindableProperty MaximumProperty =
        BindableProperty.Create(nameof(Maximum), typeof(double), typeof(RadLinearProgressBar), 100d, propertyChanged: Update);

    public static readonly BindableProperty CustomTextProperty =
        BindableProperty.Create(nameof(CustomText), typeof(string), typeof(RadLinearProgressBar), propertyChanged: Update);

    private readonly ProgressBar _bar = new();
    private readonly Label _text = new();

    public RadLinearProgressBar()
    {
        Content = new VerticalStackLayout { Children = { _bar, _text } };
    }

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public double Minimum
    {
        get => (double)GetValue(MinimumProperty);
        set => SetValue(MinimumProperty, value);
    }

    public double Maximum
    {
        get => (double)GetValue(MaximumProperty);
        set => SetValue(MaximumProperty, value);
    }

    public string CustomText
    {
        get => (string)GetValue(CustomTextProperty);
        set => SetValue(CustomTextProperty, value);
    }

    private static void Update(BindableObject bindable, object oldValue, object newValue)
    {
        var bar = (RadLinearProgressBar)bindable;
        var range = bar.Maximum - bar.Minimum;
        bar._bar.Progress = range > 0 ? Math.Clamp((bar.Value - bar.Minimum) / range, 0, 1) : 0;
        bar._text.Text = bar.CustomText;
    }
}
