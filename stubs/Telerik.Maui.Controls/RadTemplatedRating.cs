// Stand-in for Telerik UI for .NET MAUI: RadTemplatedRating, a row of five items built from SelectedItemTemplate
// (up to Value) and ItemTemplate (after it); a tap on the n-th item sets Value to n and raises ValueChanged.
using System;
using Microsoft.Maui.Controls;

namespace Telerik.Maui.Controls;

public class RadTemplatedRating : ContentView
{
    /// <summary>
    /// The count is fixed at five here, while Telerik's rating exposes ItemsCount as a settable
    /// property.
    /// </summary>
    private const int ItemsCount = 5;

    public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(nameof(Value), typeof(double), typeof(RadTemplatedRating), 0d, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadTemplatedRating)b).OnValueChanged((double)o, (double)n));

    public static readonly BindableProperty ItemsSpacingProperty =
        BindableProperty.Create(nameof(ItemsSpacing), typeof(double), typeof(RadTemplatedRating), 0d,
            propertyChanged: (b, _, n) => ((RadTemplatedRating)b)._items.Spacing = (double)n);

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadTemplatedRating),
            propertyChanged: (b, _, _) => ((RadTemplatedRating)b).BuildItems());

    public static readonly BindableProperty SelectedItemTemplateProperty =
        BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(RadTemplatedRating),
            propertyChanged: (b, _, _) => ((RadTemplatedRating)b).BuildItems());

    private readonly HorizontalStackLayout _items = new();

    public RadTemplatedRating()
    {
        Content = _items;
        BuildItems();
    }

    public event EventHandler<ValueChangedEventArgs> ValueChanged;

    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public double ItemsSpacing
    {
        get => (double)GetValue(ItemsSpacingProperty);
        set => SetValue(ItemsSpacingProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    public DataTemplate SelectedItemTemplate
    {
        get => (DataTemplate)GetValue(SelectedItemTemplateProperty);
        set => SetValue(SelectedItemTemplateProperty, value);
    }

    private void OnValueChanged(double oldValue, double newValue)
    {
        BuildItems();
        ValueChanged?.Invoke(this, new ValueChangedEventArgs(oldValue, newValue));
    }

    private void BuildItems()
    {
        _items.Clear();

        for (var position = 1; position <= ItemsCount; position++)
        {
            var value = position;
            var template = position <= Value ? SelectedItemTemplate : ItemTemplate;
            var item = new ContentView { Content = template?.CreateContent() as View };
            item.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Value = value) });
            _items.Add(item);
        }
    }
}
