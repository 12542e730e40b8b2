// Stand-in for Telerik UI for .NET MAUI: RadTabView, a content view showing a header strip (one tappable
// TabViewHeaderItem per TabViewItem) and the selected item's Content; SelectionChanged is raised when the
// selected index changes after the first selection.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Telerik.Maui.Controls;

public enum TabViewHeaderPosition
{
    Top,
    Bottom,
}

[ContentProperty(nameof(Content))]
public class TabViewItem : Element
{
    public static readonly BindableProperty HeaderTextProperty =
        BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TabViewItem));

    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(TabViewItem));

    public static readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(TabViewItem),
            propertyChanged: (b, _, _) => ((TabViewItem)b).Owner?.ShowSelectedContent());

    public static readonly BindableProperty IsSelectedProperty =
        BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(TabViewItem), false,
            propertyChanged: (b, _, n) => ((TabViewItem)b).OnIsSelectedChanged((bool)n));

    internal RadTabView Owner { get; set; }

    public string HeaderText
    {
        get => (string)GetValue(HeaderTextProperty);
        set => SetValue(HeaderTextProperty, value);
    }

    public ImageSource ImageSource
    {
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    private void OnIsSelectedChanged(bool isSelected)
    {
        if (isSelected && Owner != null)
        {
            Owner.SelectedItem = this;
        }
    }
}

// The strip that holds the header items; HeaderStyle is applied to it.
public class TabViewHeader : HorizontalStackLayout
{
    /// <summary>
    /// BorderColor is stored but never drawn in this stub, while the Telerik header strip shows a
    /// border in that color.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TabViewHeader));

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }
}

// One header of the strip (image and text); a tap selects its item. HeaderItemStyle is applied to it and its
// visual state is "Selected" or "Normal".
public class TabViewHeaderItem : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(TabViewHeaderItem));

    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(TabViewHeaderItem));

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabViewHeaderItem));

    public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TabViewHeaderItem), 14d);

    public static readonly BindableProperty FontFamilyProperty =
        BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(TabViewHeaderItem));

    public static readonly BindableProperty HorizontalTextAlignmentProperty =
        BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(TabViewHeaderItem), TextAlignment.Center);

    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TabViewHeaderItem));

    public static readonly BindableProperty CornerRadiusProperty =
        BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(TabViewHeaderItem), default(Thickness));

    public static readonly BindableProperty ContentPaddingProperty =
        BindableProperty.Create(nameof(ContentPadding), typeof(Thickness), typeof(TabViewHeaderItem), default(Thickness));

    /// <summary>
    /// ImagePosition is never read: the stub's constructor always stacks the image above the text,
    /// while Telerik places the image on the side this property names.
    /// </summary>
    public static readonly BindableProperty ImagePositionProperty =
        BindableProperty.Create(nameof(ImagePosition), typeof(Button.ButtonContentLayout.ImagePosition), typeof(TabViewHeaderItem), Button.ButtonContentLayout.ImagePosition.Top);

    public static readonly BindableProperty ImageSpacingProperty =
        BindableProperty.Create(nameof(ImageSpacing), typeof(double), typeof(TabViewHeaderItem), 0d);

    public static readonly BindableProperty ImageWidthProperty =
        BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(TabViewHeaderItem), -1d);

    public static readonly BindableProperty ImageHeightProperty =
        BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(TabViewHeaderItem), -1d);

    public TabViewHeaderItem()
    {
        var image = new Image();
        image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
        image.SetBinding(WidthRequestProperty, new Binding(nameof(ImageWidth), source: this));
        image.SetBinding(HeightRequestProperty, new Binding(nameof(ImageHeight), source: this));

        var label = new Label();
        label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
        label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
        label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
        label.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding(nameof(HorizontalTextAlignment), source: this));

        var stack = new StackLayout { Children = { image, label } };
        stack.SetBinding(StackLayout.SpacingProperty, new Binding(nameof(ImageSpacing), source: this));
        stack.SetBinding(PaddingProperty, new Binding(nameof(ContentPadding), source: this));
        Content = stack;
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ImageSource ImageSource
    {
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public string FontFamily
    {
        get => (string)GetValue(FontFamilyProperty);
        set => SetValue(FontFamilyProperty, value);
    }

    public TextAlignment HorizontalTextAlignment
    {
        get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
        set => SetValue(HorizontalTextAlignmentProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public Thickness CornerRadius
    {
        get => (Thickness)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public Thickness ContentPadding
    {
        get => (Thickness)GetValue(ContentPaddingProperty);
        set => SetValue(ContentPaddingProperty, value);
    }

    public Button.ButtonContentLayout.ImagePosition ImagePosition
    {
        get => (Button.ButtonContentLayout.ImagePosition)GetValue(ImagePositionProperty);
        set => SetValue(ImagePositionProperty, value);
    }

    public double ImageSpacing
    {
        get => (double)GetValue(ImageSpacingProperty);
        set => SetValue(ImageSpacingProperty, value);
    }

    public double ImageWidth
    {
        get => (double)GetValue(ImageWidthProperty);
        set => SetValue(ImageWidthProperty, value);
    }

    public double ImageHeight
    {
        get => (double)GetValue(ImageHeightProperty);
        set => SetValue(ImageHeightProperty, value);
    }
}

[ContentProperty(nameof(Items))]
public class RadTabView : ContentView
{
    public static readonly BindableProperty SelectedIndexProperty =
        BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(RadTabView), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadTabView)b).OnSelectedIndexChanged((int)o, (int)n));

    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(TabViewItem), typeof(RadTabView), null, BindingMode.TwoWay,
            propertyChanged: (b, _, n) => ((RadTabView)b).SelectedIndex = ((RadTabView)b).Items.IndexOf((TabViewItem)n));

    public static readonly BindableProperty HeaderPositionProperty =
        BindableProperty.Create(nameof(HeaderPosition), typeof(TabViewHeaderPosition), typeof(RadTabView), TabViewHeaderPosition.Top,
            propertyChanged: (b, _, _) => ((RadTabView)b).PlaceHeader());

    public static readonly BindableProperty HeaderStyleProperty =
        BindableProperty.Create(nameof(HeaderStyle), typeof(Style), typeof(RadTabView),
            propertyChanged: (b, _, n) => ((RadTabView)b)._header.Style = (Style)n);

    public static readonly BindableProperty HeaderItemStyleProperty =
        BindableProperty.Create(nameof(HeaderItemStyle), typeof(Style), typeof(RadTabView),
            propertyChanged: (b, _, _) => ((RadTabView)b).BuildHeaders());

    /// <summary>
    /// IsContentSwipeEnabled is stored but no swipe gesture is handled here, so content never
    /// changes on a swipe, unlike Telerik's RadTabView, which switches tabs when content is swiped
    /// while this is true.
    /// </summary>
    public static readonly BindableProperty IsContentSwipeEnabledProperty =
        BindableProperty.Create(nameof(IsContentSwipeEnabled), typeof(bool), typeof(RadTabView), true);

    /// <summary>
    /// BorderThickness is stored but never applied to any view in this stub, while Telerik draws
    /// the control's border with it.
    /// </summary>
    public static readonly BindableProperty BorderThicknessProperty =
        BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(RadTabView), default(Thickness));

    private readonly TabViewHeader _header = new();
    private readonly ContentView _contentHost = new();
    private readonly Grid _layout = new() { RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) } };

    public RadTabView()
    {
        Items.CollectionChanged += OnItemsChanged;
        _layout.Add(_header);
        _layout.Add(_contentHost);
        PlaceHeader();
        Content = _layout;
    }

    public event EventHandler SelectionChanged;

    public ObservableCollection<TabViewItem> Items { get; } = new();

    public int SelectedIndex
    {
        get => (int)GetValue(SelectedIndexProperty);
        set => SetValue(SelectedIndexProperty, value);
    }

    public TabViewItem SelectedItem
    {
        get => (TabViewItem)GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public TabViewHeaderPosition HeaderPosition
    {
        get => (TabViewHeaderPosition)GetValue(HeaderPositionProperty);
        set => SetValue(HeaderPositionProperty, value);
    }

    public Style HeaderStyle
    {
        get => (Style)GetValue(HeaderStyleProperty);
        set => SetValue(HeaderStyleProperty, value);
    }

    public Style HeaderItemStyle
    {
        get => (Style)GetValue(HeaderItemStyleProperty);
        set => SetValue(HeaderItemStyleProperty, value);
    }

    public bool IsContentSwipeEnabled
    {
        get => (bool)GetValue(IsContentSwipeEnabledProperty);
        set => SetValue(IsContentSwipeEnabledProperty, value);
    }

    public Thickness BorderThickness
    {
        get => (Thickness)GetValue(BorderThicknessProperty);
        set => SetValue(BorderThicknessProperty, value);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        foreach (var item in Items)
        {
            SetInheritedBindingContext(item, BindingContext);
        }
    }

    internal void ShowSelectedContent() => _contentHost.Content = SelectedItem?.Content;

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (var item in e.NewItems?.Cast<TabViewItem>() ?? Enumerable.Empty<TabViewItem>())
        {
            item.Owner = this;
            SetInheritedBindingContext(item, BindingContext);
        }

        BuildHeaders();

        // The first item (or the one marked IsSelected) is selected as items arrive, without SelectionChanged.
        var initial = Items.FirstOrDefault(i => i.IsSelected) ?? Items.FirstOrDefault();

        if (SelectedIndex < 0 && initial != null)
        {
            SelectedItem = initial;
        }
    }

    private void BuildHeaders()
    {
        _header.Clear();

        foreach (var item in Items)
        {
            var header = new TabViewHeaderItem { Style = HeaderItemStyle, AutomationId = item.AutomationId };
            header.SetBinding(TabViewHeaderItem.TextProperty, new Binding(nameof(TabViewItem.HeaderText), source: item));
            header.SetBinding(TabViewHeaderItem.ImageSourceProperty, new Binding(nameof(TabViewItem.ImageSource), source: item));
            header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedItem = item) });
            _header.Add(header);
        }

        UpdateHeaderStates();
    }

    private void PlaceHeader()
    {
        var bottom = HeaderPosition == TabViewHeaderPosition.Bottom;
        _layout.RowDefinitions[0].Height = bottom ? GridLength.Star : GridLength.Auto;
        _layout.RowDefinitions[1].Height = bottom ? GridLength.Auto : GridLength.Star;
        Grid.SetRow(_header, bottom ? 1 : 0);
        Grid.SetRow(_contentHost, bottom ? 0 : 1);
    }

    private void UpdateHeaderStates()
    {
        for (var i = 0; i < _header.Count; i++)
        {
            VisualStateManager.GoToState((VisualElement)_header[i], i == SelectedIndex ? "Selected" : "Normal");
        }
    }

    private void OnSelectedIndexChanged(int oldIndex, int newIndex)
    {
        var item = newIndex >= 0 && newIndex < Items.Count ? Items[newIndex] : null;

        foreach (var other in Items)
        {
            other.IsSelected = other == item;
        }

        SelectedItem = item;
        ShowSelectedContent();
        UpdateHeaderStates();

        if (oldIndex >= 0)
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
