/*
 * Shows a popup that lists ConfigurationListItem rows and closes with the tapped item as its
 * result. The items constructor runs CreateStackLayout once per item, in list order. Each call
 * appends a row and then a one-pixel separator to ContentStackLayout. Most bindable properties are
 * copied into the views only while a row is built, so setting them after construction leaves
 * existing rows unchanged. On each tap, the row reads SelectionMode, SelectionColor and the two
 * background colors again. A view model is created as the binding context and given a reference
 * back to the popup.
 */
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.GUI.CustomTools.ViewModels;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;

namespace QUAVOVIK.MAUI.GUI.CustomTools;
public partial class ListBottomSheet : Popup
{
    #region Properties

    /// <summary>
    /// Every property here is two-way bindable and has a default value; CreateStackLayout copies
    /// the current value into each new row.
    /// </summary>
    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ConfigurationList), Color.FromArgb("#FFFFFF"), BindingMode.TwoWay);
    public static readonly BindableProperty DisabledBackgroundColorProperty = BindableProperty.Create(nameof(DisabledBackgroundColor), typeof(Color), typeof(ConfigurationList), Color.FromArgb("#F9F9F9"), BindingMode.TwoWay);
    public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ConfigurationList), Color.FromArgb("#EEEEEE"), BindingMode.TwoWay);
    /// <summary>
    /// EnumSelectionMode.None only suppresses the tap highlight; a tapped row still closes the
    /// popup.
    /// </summary>
    public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(EnumSelectionMode), typeof(ConfigurationList), EnumSelectionMode.Single, BindingMode.TwoWay);
    public static readonly BindableProperty SelectionColorProperty = BindableProperty.Create(nameof(SelectionColor), typeof(Color), typeof(ConfigurationList), Colors.LightGray, BindingMode.TwoWay);
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ConfigurationList), new Thickness(25, 10, 25, 10), BindingMode.TwoWay);
    public static readonly BindableProperty IconWidthProperty = BindableProperty.Create(nameof(IconWidth), typeof(double), typeof(ConfigurationList), 25d, BindingMode.TwoWay);
    public static readonly BindableProperty IconHeightProperty = BindableProperty.Create(nameof(IconHeight), typeof(double), typeof(ConfigurationList), 25d, BindingMode.TwoWay);
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ConfigurationList), string.Empty, BindingMode.TwoWay);
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ConfigurationList), Color.FromArgb("#1F325B"), BindingMode.TwoWay);
    public static readonly BindableProperty DisabledTextColorProperty = BindableProperty.Create(nameof(DisabledTextColor), typeof(Color), typeof(ConfigurationList), Color.FromArgb("#9E9E9E"), BindingMode.TwoWay);
    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(ConfigurationList), FontAttributes.None, BindingMode.TwoWay);
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(ConfigurationList), "OpenSans-Semibold.ttf", BindingMode.TwoWay);
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ConfigurationList), 16d, BindingMode.TwoWay);
    public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(ConfigurationList), false, BindingMode.TwoWay);
    public static readonly BindableProperty SideTextColorProperty = BindableProperty.Create(nameof(SideTextColor), typeof(Color), typeof(ConfigurationList), Color.FromArgb("#636465"), BindingMode.TwoWay);
    public static readonly BindableProperty SideTextFontAttributesProperty = BindableProperty.Create(nameof(SideTextFontAttributes), typeof(FontAttributes), typeof(ConfigurationList), FontAttributes.None, BindingMode.TwoWay);
    public static readonly BindableProperty SideTextFontFamilyProperty = BindableProperty.Create(nameof(SideTextFontFamily), typeof(string), typeof(ConfigurationList), "OpenSans-Regular.ttf", BindingMode.TwoWay);
    public static readonly BindableProperty SideTextFontSizeProperty = BindableProperty.Create(nameof(SideTextFontSize), typeof(double), typeof(ConfigurationList), 16d, BindingMode.TwoWay);
    public Color BackgroundColor
    {
        get => (Color)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }
    public Color DisabledBackgroundColor
    {
        get => (Color)GetValue(DisabledBackgroundColorProperty);
        set => SetValue(DisabledBackgroundColorProperty, value);
    }
    public Color SeparatorColor
    {
        get => (Color)GetValue(SeparatorColorProperty);
        set => SetValue(SeparatorColorProperty, value);
    }
    public EnumSelectionMode SelectionMode
    {
        get => (EnumSelectionMode)GetValue(SelectionModeProperty);
        set => SetValue(SelectionModeProperty, value);
    }
    public Color SelectionColor
    {
        get => (Color)GetValue(SelectionColorProperty);
        set => SetValue(SelectionColorProperty, value);
    }
    public Thickness Padding
    {
        get => (Thickness)GetValue(PaddingProperty);
        set => SetValue(PaddingProperty, value);
    }
    public double IconWidth
    {
        get => (double)GetValue(IconWidthProperty);
        set => SetValue(IconWidthProperty, value);
    }
    public double IconHeight
    {
        get => (double)GetValue(IconHeightProperty);
        set => SetValue(IconHeightProperty, value);
    }
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }
    public Color DisabledTextColor
    {
        get => (Color)GetValue(DisabledTextColorProperty);
        set => SetValue(DisabledTextColorProperty, value);
    }
    public FontAttributes FontAttributes
    {
        get => (FontAttributes)GetValue(FontAttributesProperty);
        set => SetValue(FontAttributesProperty, value);
    }
    public string FontFamily
    {
        get => (string)GetValue(FontFamilyProperty);
        set => SetValue(FontFamilyProperty, value);
    }
    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }
    public bool FontAutoScalingEnabled
    {
        get => (bool)GetValue(FontAutoScalingEnabledProperty);
        set => SetValue(FontAutoScalingEnabledProperty, value);
    }
    public Color SideTextColor
    {
        get => (Color)GetValue(SideTextColorProperty);
        set => SetValue(SideTextColorProperty, value);
    }
    public FontAttributes SideTextFontAttributes
    {
        get => (FontAttributes)GetValue(SideTextFontAttributesProperty);
        set => SetValue(SideTextFontAttributesProperty, value);
    }
    public string SideTextFontFamily
    {
        get => (string)GetValue(SideTextFontFamilyProperty);
        set => SetValue(SideTextFontFamilyProperty, value);
    }
    public double SideTextFontSize
    {
        get => (double)GetValue(SideTextFontSizeProperty);
        set => SetValue(SideTextFontSizeProperty, value);
    }

    #endregion
    /// <summary>
    /// Created once per popup in the parameterless constructor and used as the binding context for
    /// the popup's whole lifetime.
    /// </summary>
    private readonly ListBottomSheetViewModel _viewModel;

    public ListBottomSheet()
	{
        InitializeComponent();
        _viewModel = new ListBottomSheetViewModel();
        BindingContext = _viewModel;
        // The view model keeps this back-reference to the popup, and nothing in this class clears
        // it.
        _viewModel.CurrentPopup = this;
	}

    /// <summary>
    /// Chaining to this() runs InitializeComponent first, so ContentStackLayout exists before any
    /// rows are added. An empty list leaves the popup with no rows, and a null list throws at the
    /// foreach. Rows appear in list order.
    /// </summary>
    public ListBottomSheet(List<ConfigurationListItem> items) : this()
    {
        foreach (var item in items)
        {
            CreateStackLayout(item);
        }
    }

    /// <summary>
    /// Builds one tappable row for the item: a StackLayout holding a two-column Grid, with an
    /// optional icon in the Auto column and the text label in the Star column. The row is then
    /// appended to ContentStackLayout, followed by a separator.
    /// </summary>
    private void CreateStackLayout(ConfigurationListItem item)
    {
        // contenedor general
        StackLayout stackLayout = new StackLayout
        {
            BackgroundColor = item.IsDisabled ? DisabledBackgroundColor : BackgroundColor,
            Padding = Padding
        };

        // One recognizer is shared by the row and by the text span, so tapping either the text or
        // the surrounding padding selects the item.
        TapGestureRecognizer tapGestureRecognizerSelectItem = new TapGestureRecognizer();
        tapGestureRecognizerSelectItem.Tapped += async (s, e) =>
        {
            // The handler only posts this work to the main thread and returns at once; the color
            // changes and Close must run on the UI thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // For read-only items, or when SelectionMode is None, the highlight is skipped,
                // but the popup still closes below.
                if (SelectionMode != EnumSelectionMode.None && !item.IsReadOnly)
                {
                    // The highlight lasts only for the 1 ms delay. The normal color is then
                    // recomputed from the current BackgroundColor or DisabledBackgroundColor.
                    stackLayout.BackgroundColor = SelectionColor;

                    // efecto de tocado por unos milisegundos del item seleccionado
                    await Task.Delay(1);
                    stackLayout.BackgroundColor = item.IsDisabled ? DisabledBackgroundColor : BackgroundColor;
                }

                // Closes the popup with the tapped item as its result. IsDisabled is not checked
                // here, so disabled rows can be chosen too; in this class, disabling changes only
                // their colors.
                Close(item);
            });
        };

        // interior del contenedor
        Grid contentGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Star } }
        };

        // Icono del Item
        if (!string.IsNullOrEmpty(item.Icon))
        {
            // The icon is created only when Icon is non-empty. Without it, column 0 is empty and
            // its Auto width collapses to zero, so the text starts at the row's left edge.
            var icon = new Microsoft.Maui.Controls.Image
            {
                Source = item.Icon,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = IconHeight,
                WidthRequest = IconWidth,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // Replaces the one-time Source with a binding to item.Icon, so a later change to Icon
            // shows up if the item raises property-change notifications. A row built with an empty
            // Icon has no image to update.
            icon.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, new Binding(nameof(ConfigurationListItem.Icon), source: item));
            contentGrid.Children.Add(icon);
            Grid.SetColumn(icon, 0);
        }

        // texto del item
        Span textSpan = new Span
        {
            TextColor = item.IsDisabled ? DisabledTextColor : TextColor,
            FontFamily = FontFamily,
            FontAttributes = FontAttributes,
            FontSize = FontSize,
            FontAutoScalingEnabled = FontAutoScalingEnabled
        };
        // Only the text is bound to the item. Its color and font are fixed when the row is built;
        // for example, a row built while IsDisabled was false keeps TextColor even if the item is
        // disabled later.
        textSpan.SetBinding(Span.TextProperty, new Binding(nameof(ConfigurationListItem.Text), source: item));
        // Gives the span the same tap handler as the row, so tapping the text behaves like tapping
        // anywhere else on the row.
        textSpan.GestureRecognizers.Add(tapGestureRecognizerSelectItem);

        // The label sits in the Star column and word-wraps within the remaining width. Its 5-unit
        // top and bottom padding adds to the row's own Padding.
        Label nameLabel = new Label
        {
            VerticalOptions = LayoutOptions.Start,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Start,
            LineBreakMode = LineBreakMode.WordWrap,
            FontAutoScalingEnabled = FontAutoScalingEnabled,
            Padding = new Thickness(0, 5, 0, 5),
            FormattedText = new FormattedString
            {
                Spans =
                {
                    textSpan
                }
            }
        };

        contentGrid.Children.Add(nameLabel);
        Grid.SetColumn(nameLabel, 1);

        stackLayout.Children.Add(contentGrid);
        // Row-level tap target that covers the padding and icon area outside the text span.
        stackLayout.GestureRecognizers.Add(tapGestureRecognizerSelectItem);

        // Rows and separators alternate in ContentStackLayout: row, separator, row, separator.
        ContentStackLayout.Add(stackLayout); // contenedor del item de la lista

        // adiciono un schisme
        var Schisme = new BoxView
        {
            HeightRequest = 1,
            Color = SeparatorColor,
            HorizontalOptions = LayoutOptions.Fill
        };
        // A separator follows every row, including the last one, so a list of three items adds six
        // children.
        ContentStackLayout.Add(Schisme);
    }
}
