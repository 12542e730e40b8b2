// Stand-in for Telerik UI for .NET MAUI: RadComboBox, a MAUI Picker (pick by setting SelectedItem or SelectedIndex) that shows
// DisplayMemberPath, raises SelectionChanged, and in Multiple mode toggles each picked item in SelectedItems.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Telerik.Maui.Controls;

public enum ComboBoxSelectionMode
{
    Single,
    Multiple,
}

/// <summary>
/// Built on Picker, so there is no typing or search box; IsDropDownOpen only holds a value, and
/// setting it to true opens nothing, unlike Telerik, which opens the drop-down.
/// </summary>
public class RadComboBox : Picker
{
    public static readonly BindableProperty DisplayMemberPathProperty =
        BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(RadComboBox),
            propertyChanged: (b, _, n) => ((RadComboBox)b).ItemDisplayBinding = n is string path ? new Binding(path) : null);

    public static readonly BindableProperty SelectionModeProperty =
        BindableProperty.Create(nameof(SelectionMode), typeof(ComboBoxSelectionMode), typeof(RadComboBox), ComboBoxSelectionMode.Single);

    public static readonly BindableProperty SelectedItemsProperty =
        BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(RadComboBox),
            defaultValueCreator: _ => new ObservableCollection<object>(),
            propertyChanged: (b, o, n) => ((RadComboBox)b).OnSelectedItemsChanged(o as IList<object>, n as IList<object>));

    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(RadComboBox),
            propertyChanged: (b, _, n) => ((RadComboBox)b).Title = (string)n);

    public static readonly BindableProperty IsDropDownOpenProperty =
        BindableProperty.Create(nameof(IsDropDownOpen), typeof(bool), typeof(RadComboBox), false, BindingMode.TwoWay);

    public static readonly BindableProperty IsDropDownClosedOnSelectionProperty =
        BindableProperty.Create(nameof(IsDropDownClosedOnSelection), typeof(bool), typeof(RadComboBox), true);

    /// <summary>
    /// The clear button, drop-down height, padding and every template below only hold values in
    /// this stub; Telerik uses them to draw the clear button, the drop-down, the selection box and
    /// the tokens.
    /// </summary>
    public static readonly BindableProperty IsClearButtonVisibleProperty =
        BindableProperty.Create(nameof(IsClearButtonVisible), typeof(bool), typeof(RadComboBox), true);

    public static readonly BindableProperty DropDownHeightProperty =
        BindableProperty.Create(nameof(DropDownHeight), typeof(double), typeof(RadComboBox), -1d);

    public static readonly BindableProperty BorderColorProperty = RadBorder.BorderColorProperty;

    public static readonly BindableProperty BorderThicknessProperty = RadBorder.BorderThicknessProperty;

    public static readonly BindableProperty CornerRadiusProperty = RadBorder.CornerRadiusProperty;

    public static readonly BindableProperty PaddingProperty =
        BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(RadComboBox), default(Thickness));

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadComboBox));

    public static readonly BindableProperty SelectedItemTemplateProperty =
        BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(RadComboBox));

    public static readonly BindableProperty SelectionBoxTemplateProperty =
        BindableProperty.Create(nameof(SelectionBoxTemplate), typeof(DataTemplate), typeof(RadComboBox));

    public static readonly BindableProperty TokenTemplateProperty =
        BindableProperty.Create(nameof(TokenTemplate), typeof(DataTemplate), typeof(RadComboBox));

    public static readonly BindableProperty ShowMoreTemplateProperty =
        BindableProperty.Create(nameof(ShowMoreTemplate), typeof(DataTemplate), typeof(RadComboBox));

    private object _previousSelection;

    public RadComboBox()
    {
        OnSelectedItemsChanged(null, SelectedItems);
        SelectedIndexChanged += OnPickerSelectedIndexChanged;
    }

    public event EventHandler<ComboBoxSelectionChangedEventArgs> SelectionChanged;

    public string DisplayMemberPath
    {
        get => (string)GetValue(DisplayMemberPathProperty);
        set => SetValue(DisplayMemberPathProperty, value);
    }

    public ComboBoxSelectionMode SelectionMode
    {
        get => (ComboBoxSelectionMode)GetValue(SelectionModeProperty);
        set => SetValue(SelectionModeProperty, value);
    }

    public IList<object> SelectedItems
    {
        get => (IList<object>)GetValue(SelectedItemsProperty);
        set => SetValue(SelectedItemsProperty, value);
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public bool IsDropDownOpen
    {
        get => (bool)GetValue(IsDropDownOpenProperty);
        set => SetValue(IsDropDownOpenProperty, value);
    }

    public bool IsDropDownClosedOnSelection
    {
        get => (bool)GetValue(IsDropDownClosedOnSelectionProperty);
        set => SetValue(IsDropDownClosedOnSelectionProperty, value);
    }

    public bool IsClearButtonVisible
    {
        get => (bool)GetValue(IsClearButtonVisibleProperty);
        set => SetValue(IsClearButtonVisibleProperty, value);
    }

    public double DropDownHeight
    {
        get => (double)GetValue(DropDownHeightProperty);
        set => SetValue(DropDownHeightProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public Thickness BorderThickness
    {
        get => (Thickness)GetValue(BorderThicknessProperty);
        set => SetValue(BorderThicknessProperty, value);
    }

    public Thickness CornerRadius
    {
        get => (Thickness)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public Thickness Padding
    {
        get => (Thickness)GetValue(PaddingProperty);
        set => SetValue(PaddingProperty, value);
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

    public DataTemplate SelectionBoxTemplate
    {
        get => (DataTemplate)GetValue(SelectionBoxTemplateProperty);
        set => SetValue(SelectionBoxTemplateProperty, value);
    }

    public DataTemplate TokenTemplate
    {
        get => (DataTemplate)GetValue(TokenTemplateProperty);
        set => SetValue(TokenTemplateProperty, value);
    }

    public DataTemplate ShowMoreTemplate
    {
        get => (DataTemplate)GetValue(ShowMoreTemplateProperty);
        set => SetValue(ShowMoreTemplateProperty, value);
    }

    // Runs once Picker has settled SelectedItem and SelectedIndex.
    private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
    {
        var item = SelectedItem;

        if (SelectionMode == ComboBoxSelectionMode.Multiple)
        {
            // A pick in the drop-down list toggles the item in SelectedItems (whose change raises SelectionChanged);
            // clearing the pick (SelectedIndex -1) toggles nothing.
            if (item == null)
            {
                return;
            }

            if (!SelectedItems.Remove(item))
            {
                SelectedItems.Add(item);
            }
        }
        else
        {
            var previous = _previousSelection;
            _previousSelection = item;

            if (!Equals(previous, item))
            {
                SelectionChanged?.Invoke(this, new ComboBoxSelectionChangedEventArgs(
                    item == null ? Array.Empty<object>() : new[] { item },
                    previous == null ? Array.Empty<object>() : new[] { previous }));
            }
        }

        if (IsDropDownClosedOnSelection)
        {
            IsDropDownOpen = false;
        }
    }

    private void OnSelectedItemsChanged(IList<object> oldItems, IList<object> newItems)
    {
        if (oldItems is INotifyCollectionChanged oldObserved)
        {
            oldObserved.CollectionChanged -= OnSelectedItemsCollectionChanged;
        }

        if (newItems is INotifyCollectionChanged newObserved)
        {
            newObserved.CollectionChanged += OnSelectedItemsCollectionChanged;
        }
    }

    private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        => SelectionChanged?.Invoke(this, new ComboBoxSelectionChangedEventArgs(
            e.NewItems?.Cast<object>().ToList() ?? new List<object>(),
            e.OldItems?.Cast<object>().ToList() ?? new List<object>()));
}
