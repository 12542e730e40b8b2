// Stand-in for Telerik UI for .NET MAUI: RadAccordion and its items. Each AccordionItem shows its Header and,
// while expanded, its Content; a tap on the AccordionItemHeader expands or collapses the item.
using System.Linq;
using Microsoft.Maui.Controls;

namespace Telerik.Maui.Controls;

public enum AccordionIndicatorLocation
{
    Start,
    End,
}

public class RadAccordion : VerticalStackLayout
{
    public static readonly BindableProperty CanCollapseAllItemsProperty =
        BindableProperty.Create(nameof(CanCollapseAllItems), typeof(bool), typeof(RadAccordion), false);

    public bool CanCollapseAllItems
    {
        get => (bool)GetValue(CanCollapseAllItemsProperty);
        set => SetValue(CanCollapseAllItemsProperty, value);
    }

    // An item may collapse unless it is the only expanded one and all items may not be collapsed.
    internal bool CanCollapse(AccordionItem item)
        => CanCollapseAllItems || Children.OfType<AccordionItem>().Any(i => i != item && i.IsExpanded);
}

[ContentProperty(nameof(Content))]
public class AccordionItem : ContentView
{
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(View), typeof(AccordionItem),
            propertyChanged: (b, _, n) => ((AccordionItem)b)._headerHost.Content = (View)n);

    public static new readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(AccordionItem),
            propertyChanged: (b, _, n) => ((AccordionItem)b)._contentHost.Content = (View)n);

    public static readonly BindableProperty IsExpandedProperty =
        BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(AccordionItem), false, BindingMode.TwoWay,
            propertyChanged: (b, _, n) => ((AccordionItem)b)._contentHost.IsVisible = (bool)n);

    private readonly ContentView _headerHost = new();
    private readonly ContentView _contentHost = new() { IsVisible = false };

    public AccordionItem()
    {
        base.Content = new VerticalStackLayout { Children = { _headerHost, _contentHost } };
    }

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public new View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    internal void Toggle()
    {
        if (!IsExpanded)
        {
            IsExpanded = true;
        }
        else if ((Parent as RadAccordion)?.CanCollapse(this) != false)
        {
            IsExpanded = false;
        }
    }
}

public class AccordionItemHeader : ContentView
{
    /// <summary>
    /// No expand indicator is drawn in this stub, so IndicatorLocation and IndicatorMargin only
    /// hold their values; the Telerik header shows an expand/collapse indicator placed by them.
    /// </summary>
    public static readonly BindableProperty IndicatorLocationProperty =
        BindableProperty.Create(nameof(IndicatorLocation), typeof(AccordionIndicatorLocation), typeof(AccordionItemHeader), AccordionIndicatorLocation.Start);

    public static readonly BindableProperty IndicatorMarginProperty =
        BindableProperty.Create(nameof(IndicatorMargin), typeof(Thickness), typeof(AccordionItemHeader), default(Thickness));

    public AccordionItemHeader()
    {
        GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(ToggleItem) });
    }

    public AccordionIndicatorLocation IndicatorLocation
    {
        get => (AccordionIndicatorLocation)GetValue(IndicatorLocationProperty);
        set => SetValue(IndicatorLocationProperty, value);
    }

    public Thickness IndicatorMargin
    {
        get => (Thickness)GetValue(IndicatorMarginProperty);
        set => SetValue(IndicatorMarginProperty, value);
    }

    private void ToggleItem()
    {
        Element element = this;

        while (element != null && element is not AccordionItem)
        {
            element = element.Parent;
        }

        (element as AccordionItem)?.Toggle();
    }
}
