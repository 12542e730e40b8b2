// Stand-in for Telerik UI for .NET MAUI: RadBadgeView, its Content with a badge label (BadgeText) over it, shown
// when BadgeVisibility is Visible.
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Telerik.Maui.Controls;

[ContentProperty(nameof(Content))]
public class RadBadgeView : ContentView
{
    public static new readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(RadBadgeView),
            propertyChanged: (b, _, n) => ((RadBadgeView)b)._contentHost.Content = (View)n);

    public static readonly BindableProperty BadgeTextProperty =
        BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(RadBadgeView),
            propertyChanged: (b, _, n) => ((RadBadgeView)b)._badge.Text = (string)n);

    public static readonly BindableProperty BadgeVisibilityProperty =
        BindableProperty.Create(nameof(BadgeVisibility), typeof(Visibility), typeof(RadBadgeView), Visibility.Visible,
            propertyChanged: (b, _, n) => ((RadBadgeView)b)._badge.IsVisible = (Visibility)n == Visibility.Visible);

    public static readonly BindableProperty BadgeHorizontalAlignmentProperty =
        BindableProperty.Create(nameof(BadgeHorizontalAlignment), typeof(LayoutAlignment), typeof(RadBadgeView), LayoutAlignment.End,
            propertyChanged: (b, _, n) => ((RadBadgeView)b)._badge.HorizontalOptions = new LayoutOptions((LayoutAlignment)n, false));

    private readonly ContentView _contentHost = new();
    /// <summary>
    /// The badge here is a plain Label with no background or shape, unlike the Telerik badge, which
    /// is drawn as a styled marker.
    /// </summary>
    private readonly Label _badge = new() { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };

    public RadBadgeView()
    {
        base.Content = new Grid { Children = { _contentHost, _badge } };
    }

    public new View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public string BadgeText
    {
        get => (string)GetValue(BadgeTextProperty);
        set => SetValue(BadgeTextProperty, value);
    }

    public Visibility BadgeVisibility
    {
        get => (Visibility)GetValue(BadgeVisibilityProperty);
        set => SetValue(BadgeVisibilityProperty, value);
    }

    public LayoutAlignment BadgeHorizontalAlignment
    {
        get => (LayoutAlignment)GetValue(BadgeHorizontalAlignmentProperty);
        set => SetValue(BadgeHorizontalAlignmentProperty, value);
    }
}
