// Stand-in for Telerik UI for .NET MAUI: RadBusyIndicator. While IsBusy it shows an activity indicator with
// BusyContent under it and hides Content; otherwise it shows Content. Both stay in its visual tree, the hidden
// one with IsVisible false.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Telerik.Maui.Controls;

public enum AnimationType
{
    Animation1,
    Animation3,
    Animation8,
    Animation10,
}

[ContentProperty(nameof(Content))]
public class RadBusyIndicator : ContentView
{
    public static readonly BindableProperty IsBusyProperty =
        BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), false,
            propertyChanged: (b, _, _) => ((RadBusyIndicator)b).ShowState());

    public static new readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(RadBusyIndicator),
            propertyChanged: (b, _, n) => ((RadBusyIndicator)b)._contentHost.Content = (View)n);

    public static readonly BindableProperty BusyContentProperty =
        BindableProperty.Create(nameof(BusyContent), typeof(View), typeof(RadBusyIndicator),
            propertyChanged: (b, _, n) => ((RadBusyIndicator)b)._busyContentHost.Content = (View)n);

    public static readonly BindableProperty BusyContentTemplateProperty =
        BindableProperty.Create(nameof(BusyContentTemplate), typeof(ControlTemplate), typeof(RadBusyIndicator));

    public static readonly BindableProperty AnimationTypeProperty =
        BindableProperty.Create(nameof(AnimationType), typeof(AnimationType), typeof(RadBusyIndicator), AnimationType.Animation1);

    public static readonly BindableProperty AnimationContentColorProperty =
        BindableProperty.Create(nameof(AnimationContentColor), typeof(Color), typeof(RadBusyIndicator));

    public static readonly BindableProperty AnimationContentWidthRequestProperty =
        BindableProperty.Create(nameof(AnimationContentWidthRequest), typeof(double), typeof(RadBusyIndicator), -1d);

    public static readonly BindableProperty AnimationContentHeightRequestProperty =
        BindableProperty.Create(nameof(AnimationContentHeightRequest), typeof(double), typeof(RadBusyIndicator), -1d);

    private readonly ContentView _contentHost = new();
    private readonly ContentView _busyContentHost = new();
    private readonly VerticalStackLayout _busyView;

    public RadBusyIndicator()
    {
        // This stub always shows a plain MAUI ActivityIndicator and ignores AnimationType and
        // BusyContentTemplate; Telerik draws the animation that AnimationType selects and lays out
        // the busy view from BusyContentTemplate.
        var animation = new ActivityIndicator { IsRunning = true };
        animation.SetBinding(ActivityIndicator.ColorProperty, new Binding(nameof(AnimationContentColor), source: this));
        animation.SetBinding(WidthRequestProperty, new Binding(nameof(AnimationContentWidthRequest), source: this));
        animation.SetBinding(HeightRequestProperty, new Binding(nameof(AnimationContentHeightRequest), source: this));

        _busyView = new VerticalStackLayout { Children = { animation, _busyContentHost } };
        base.Content = new Grid { Children = { _contentHost, _busyView } };
        ShowState();
    }

    public bool IsBusy
    {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    public new View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public View BusyContent
    {
        get => (View)GetValue(BusyContentProperty);
        set => SetValue(BusyContentProperty, value);
    }

    public ControlTemplate BusyContentTemplate
    {
        get => (ControlTemplate)GetValue(BusyContentTemplateProperty);
        set => SetValue(BusyContentTemplateProperty, value);
    }

    public AnimationType AnimationType
    {
        get => (AnimationType)GetValue(AnimationTypeProperty);
        set => SetValue(AnimationTypeProperty, value);
    }

    public Color AnimationContentColor
    {
        get => (Color)GetValue(AnimationContentColorProperty);
        set => SetValue(AnimationContentColorProperty, value);
    }

    public double AnimationContentWidthRequest
    {
        get => (double)GetValue(AnimationContentWidthRequestProperty);
        set => SetValue(AnimationContentWidthRequestProperty, value);
    }

    public double AnimationContentHeightRequest
    {
        get => (double)GetValue(AnimationContentHeightRequestProperty);
        set => SetValue(AnimationContentHeightRequestProperty, value);
    }

    private void ShowState()
    {
        _busyView.IsVisible = IsBusy;
        _contentHost.IsVisible = !IsBusy;
    }
}
