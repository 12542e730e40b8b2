/*
 * Builds the direction selection page in code: a navigation bar, a scrolling area with a multi
 * loop viewer, a tappable zone holding two radial gauges and eight direction arrows, two option
 * rows and a confirm button. Everything is bound by property path to the page's binding context.
 * The eight-section gauge is visible while IsPresence is false and the four-section gauge while it
 * is true; both have ranges a little under one axis unit wide. The main controls are kept in
 * fields and registered by name in the page's name scope.
 */
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls.Shapes;
using Telerik.Maui.Controls.Gauges;
using NameScope = Microsoft.Maui.Controls.Internals.NameScope;
using Path = Microsoft.Maui.Controls.Shapes.Path;
using RadGaugeBase = Telerik.Maui.Controls.RadGaugeBase;
using RadRadialGauge = Telerik.Maui.Controls.RadRadialGauge;

namespace QUAVOVIK.Barracuda.App.Views.DirectionType;

public partial class DirectionTypeSelectionPage : ContentPage
{
    /// <summary>
    /// Assigned only in InitializeComponent, and also reachable by name through the page's name
    /// scope.
    /// </summary>
    private MultiLoopViewer MultiLoopViewer;
    private Grid TappedZoneGrid;
    private RadRadialGauge Gauge;
    private RadRadialGauge GaugePresence;
    private StickyButton ConfirmStickyButton;

    /// <summary>
    /// Replaces the page's Resources with a dictionary holding only the converter, so every style
    /// key read afterwards comes from the application resources through GetStaticResource.
    /// </summary>
    private void InitializeComponent()
    {
        var invertedBoolConverter = new InvertedBoolConverter();
        Resources = new ResourceDictionary
        {
            { "InvertedBoolConverter", invertedBoolConverter }
        };
        SetValue(BackgroundProperty, GetStaticResource("PrimaryBackground"));
        Loaded += ContentPage_Loaded;

        var rootGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        rootGrid.SetValue(BackgroundProperty, GetStaticResource("PrimaryBackground"));

        var navigationBar = new NavigationBar();
        Grid.SetRow(navigationBar, 0);
        navigationBar.SetBinding(NavigationBar.TextProperty, "NavigationTitle");
        navigationBar.SetValue(NavigationBar.IsPreviousIconVisibleProperty, true);
        navigationBar.SetBinding(NavigationBar.PreviousCommandProperty, "PreviousCommand");
        rootGrid.Children.Add(navigationBar);

        var contentLayout = new StackLayout();
        var scrollView = new ScrollView { Orientation = ScrollOrientation.Vertical };
        Grid.SetRow(scrollView, 1);

        MultiLoopViewer = new MultiLoopViewer();
        MultiLoopViewer.SetValue(MultiLoopViewer.OriginProperty, SourcePage.ViewerPage);
        MultiLoopViewer.SetValue(MultiLoopViewer.ShowRealTimeTargetsSettingsProperty, false);
        MultiLoopViewer.SetValue(MultiLoopViewer.AutomaticBoomReferenceProperty, true);
        MultiLoopViewer.SetValue(MultiLoopViewer.AutomaticYawAngleProperty, true);
        MultiLoopViewer.SetValue(MultiLoopViewer.ShowWireProperty, false);
        MultiLoopViewer.SetValue(BackgroundProperty, GetStaticResource("SecondaryBackground"));
        MultiLoopViewer.SetBinding(MultiLoopViewer.ShowLoop1Property, "ShowLoop1");
        MultiLoopViewer.SetBinding(MultiLoopViewer.ShowLoop2Property, "ShowLoop2");
        MultiLoopViewer.SetBinding(MultiLoopViewer.ShowLoop3Property, "ShowLoop3");
        MultiLoopViewer.SetBinding(MultiLoopViewer.Loop1ColorProperty, "LoopColor");
        MultiLoopViewer.SetBinding(MultiLoopViewer.Loop2ColorProperty, "LoopColor");
        MultiLoopViewer.SetBinding(MultiLoopViewer.Loop3ColorProperty, "LoopColor");
        contentLayout.Children.Add(MultiLoopViewer);

        var sectionsGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };

        var titleLayout = new StackLayout();
        Grid.SetRow(titleLayout, 0);
        titleLayout.SetValue(BackgroundProperty, GetStaticResource("PrimaryBackground"));
        var titleLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(30, 15, 30, 15),
            Text = AppResources.DIRECTION_TYPE_SELECT_DIRECTIONS
        };
        titleLabel.SetValue(StyleProperty, GetStaticResource("LightTextLabelStyle"));
        titleLabel.SetValue(Label.TextColorProperty, GetStaticResource("GreyColor"));
        titleLayout.Children.Add(titleLabel);
        sectionsGrid.Children.Add(titleLayout);

        var zoneLayout = new StackLayout { Orientation = StackOrientation.Vertical };
        Grid.SetRow(zoneLayout, 1);
        zoneLayout.SetValue(BackgroundProperty, GetStaticResource("SecondaryBackground"));

        TappedZoneGrid = new Grid
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 325,
            HeightRequest = 325,
            Margin = new Thickness(0, 12, 0, 12)
        };
        TappedZoneGrid.SetBinding(BackgroundColorProperty, "LoopColor");
        var zoneTapGesture = new TapGestureRecognizer();
        zoneTapGesture.Tapped += TapGestureRecognizer_Tapped;
        TappedZoneGrid.GestureRecognizers.Add(zoneTapGesture);

        Gauge = new RadRadialGauge
        {
            StartAngle = 90,
            SweepAngle = 360,
            AutomationId = "DirectionTypeSelectionPage_Gauge_Gauge"
        };
        Gauge.SetBinding(IsVisibleProperty, new Binding("IsPresence", converter: invertedBoolConverter));
        Gauge.SetValue(RadGaugeBase.AxisProperty, CreateAxis(8.99));
        Gauge.SetValue(RadGaugeBase.RangesProperty, CreateRanges(
            CreateRange("TopGaugeSectionColor", 8.47, 9.42),
            CreateRange("TopRightGaugeSectionColor", 1.47, 2.43),
            CreateRange("RightGaugeSectionColor", 2.47, 3.43),
            CreateRange("BottomRightGaugeSectionColor", 3.47, 4.43),
            CreateRange("BottomGaugeSectionColor", 4.47, 5.43),
            CreateRange("BottomLeftGaugeSectionColor", 5.47, 6.43),
            CreateRange("LeftGaugeSectionColor", 6.47, 7.43),
            CreateRange("TopLeftGaugeSectionColor", 7.47, 8.43)));
        TappedZoneGrid.Children.Add(Gauge);

        GaugePresence = new RadRadialGauge
        {
            StartAngle = 90,
            SweepAngle = 360,
            AutomationId = "DirectionTypeSelectionPage_GaugePresence_Gauge"
        };
        GaugePresence.SetBinding(IsVisibleProperty, "IsPresence");
        GaugePresence.SetValue(RadGaugeBase.AxisProperty, CreateAxis(4.99));
        GaugePresence.SetValue(RadGaugeBase.RangesProperty, CreateRanges(
            CreateRange("TopGaugeSectionColor", 4.47, 5.43),
            CreateRange("RightGaugeSectionColor", 1.47, 2.43),
            CreateRange("BottomGaugeSectionColor", 2.47, 3.43),
            CreateRange("LeftGaugeSectionColor", 3.47, 4.43)));
        TappedZoneGrid.Children.Add(GaugePresence);

        var arrowsGrid = new Grid
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill
        };

        var arrowToBottom = CreateArrow("ArrowToBottomColor",
            "M13 16.8434L16.59 13.1143L18 14.583L12 20.833L6 14.583L7.41 13.1143L11 16.8434L11 4.16634L13 4.16634L13 16.8434Z",
            25, new Thickness(0, 0, 0, 260));
        arrowsGrid.Children.Add(arrowToBottom);

        var arrowToBottomRight = CreateArrow("ArrowToBottomRightColor",
            "M19.8918 22.0361L14.6962 22.0434L14.6962 24.0868L23.3917 24.0868L23.3917 15.3913L21.3483 15.3913L21.341 20.5869L12.5223 11.7682L11.0731 13.2174L19.8918 22.0361Z",
            20, new Thickness(0, 0, 185, 185));
        arrowToBottomRight.SetBinding(IsVisibleProperty, new Binding("IsPresence", converter: invertedBoolConverter));
        arrowsGrid.Children.Add(arrowToBottomRight);

        var arrowToBottomLeft = CreateArrow("ArrowToBottomLeftColor",
            "M13.898 19.8927L13.8907 14.6972L11.8473 14.6972L11.8473 23.3927L20.5428 23.3927L20.5428 21.3492L15.3472 21.342L24.1659 12.5233L22.7166 11.074L13.898 19.8927Z",
            20, new Thickness(185, 0, 0, 185));
        Grid.SetRow(arrowToBottomLeft, 0);
        Grid.SetColumn(arrowToBottomLeft, 2);
        arrowToBottomLeft.SetBinding(IsVisibleProperty, new Binding("IsPresence", converter: invertedBoolConverter));
        arrowsGrid.Children.Add(arrowToBottomLeft);

        var arrowToRight = CreateArrow("ArrowToRightColor",
            "M16.8439 11L13.1147 7.41L14.5835 6L20.8335 12L14.5835 18L13.1147 16.59L16.8439 13H4.16683V11H16.8439Z",
            25, new Thickness(0, 0, 260, 0));
        Grid.SetRow(arrowToRight, 1);
        Grid.SetColumn(arrowToRight, 0);
        arrowsGrid.Children.Add(arrowToRight);

        var arrowToLeft = CreateArrow("ArrowToLeftColor",
            "M8.15609 13L11.8853 16.59L10.4165 18L4.1665 12L10.4165 6L11.8853 7.41L8.15609 11L20.8332 11L20.8332 13L8.15609 13Z",
            25, new Thickness(260, 0, 0, 0));
        Grid.SetRow(arrowToLeft, 1);
        Grid.SetColumn(arrowToLeft, 2);
        arrowsGrid.Children.Add(arrowToLeft);

        var arrowToUpRight = CreateArrow("ArrowToUpRightColor",
            "M22.0361 15.3797L22.0434 20.5753L24.0868 20.5753L24.0868 11.8798L15.3913 11.8798L15.3913 13.9232L20.5869 13.9305L11.7682 22.7492L13.2174 24.1984L22.0361 15.3797Z",
            20, new Thickness(0, 185, 185, 0));
        Grid.SetRow(arrowToUpRight, 2);
        Grid.SetColumn(arrowToUpRight, 0);
        arrowToUpRight.SetBinding(IsVisibleProperty, new Binding("IsPresence", converter: invertedBoolConverter));
        arrowsGrid.Children.Add(arrowToUpRight);

        var arrowToUp = CreateArrow("ArrowToUpColor",
            "M11 8.15657L7.41 11.8857L6 10.417L12 4.16699L18 10.417L16.59 11.8857L13 8.15658L13 20.8337L11 20.8337L11 8.15657Z",
            25, new Thickness(0, 260, 0, 0));
        Grid.SetRow(arrowToUp, 2);
        Grid.SetColumn(arrowToUp, 0);
        Grid.SetColumnSpan(arrowToUp, 3);
        arrowsGrid.Children.Add(arrowToUp);

        var arrowToUpLeft = CreateArrow("ArrowToUpLeftColor",
            "M16.0423 14.1045L21.2379 14.0972L21.2379 12.0538L12.5424 12.0538L12.5424 20.7493L14.5858 20.7493L14.5931 15.5537L23.4118 24.3724L24.861 22.9232L16.0423 14.1045Z",
            20, new Thickness(185, 185, 0, 0));
        Grid.SetRow(arrowToUpLeft, 2);
        Grid.SetColumn(arrowToUpLeft, 2);
        arrowToUpLeft.SetBinding(IsVisibleProperty, new Binding("IsPresence", converter: invertedBoolConverter));
        arrowsGrid.Children.Add(arrowToUpLeft);

        TappedZoneGrid.Children.Add(arrowsGrid);
        zoneLayout.Children.Add(TappedZoneGrid);
        sectionsGrid.Children.Add(zoneLayout);

        var optionsLayout = new StackLayout { Margin = new Thickness(0, 0, 0, 30) };
        Grid.SetRow(optionsLayout, 2);
        optionsLayout.Children.Add(CreateSeparator());
        optionsLayout.Children.Add(CreateOptionRow(AppResources.DIRECTION_TYPE_ALL_DIRECTIONS, "IsAllDirectionActivated", TapGestureRecognizer_Tapped_1));
        optionsLayout.Children.Add(CreateSeparator());
        optionsLayout.Children.Add(CreateOptionRow(AppResources.LOOP_VIEWER_OPTIONS_FLIP_VIEWER, "IsFlipped", TapGestureRecognizer_OnTapped));
        sectionsGrid.Children.Add(optionsLayout);

        contentLayout.Children.Add(sectionsGrid);
        scrollView.Content = contentLayout;
        rootGrid.Children.Add(scrollView);

        ConfirmStickyButton = new StickyButton();
        Grid.SetRow(ConfirmStickyButton, 3);
        ConfirmStickyButton.SetValue(BackgroundProperty, GetStaticResource("SecondaryBackgroundColor"));
        ConfirmStickyButton.SetValue(StickyButton.PrimaryButtonStyleProperty, GetStaticResource("PrimaryButton"));
        ConfirmStickyButton.SetBinding(StickyButton.CommandProperty, "ConfirmCommand");
        ConfirmStickyButton.SetValue(StickyButton.TextProperty, CommonResources.GENERAL_CONFIRM);
        ConfirmStickyButton.SetBinding(StickyButton.IsEnabledProperty, "IsConfirmButtonEnabled");
        rootGrid.Children.Add(ConfirmStickyButton);

        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        RegisterName(nameScope, "MultiLoopViewer", MultiLoopViewer);
        RegisterName(nameScope, "TappedZoneGrid", TappedZoneGrid);
        RegisterName(nameScope, "Gauge", Gauge);
        RegisterName(nameScope, "GaugePresence", GaugePresence);
        RegisterName(nameScope, "ConfirmStickyButton", ConfirmStickyButton);

        Content = rootGrid;
    }

    /// <summary>
    /// Registers the element under the given name and uses that name as its StyleId only when no
    /// StyleId was set before.
    /// </summary>
    private static void RegisterName(Microsoft.Maui.Controls.Internals.INameScope nameScope, string name, Element element)
    {
        nameScope.RegisterName(name, element);
        element.StyleId ??= name;
    }

    /// <summary>
    /// Looks in the page's own resources first, then in the application's. Returns null when
    /// neither holds the key or there is no current application.
    /// </summary>
    private object GetStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }

    /// <summary>
    /// The axis runs from 1 to maximum with a step of 1, so 8.99 leaves room for whole-number ticks
    /// 1 to 8 and 4.99 for ticks 1 to 4.
    /// </summary>
    private static GaugeLinearAxis CreateAxis(double maximum)
    {
        var axis = new GaugeLinearAxis();
        axis.SetValue(GaugeAxisBase.MaximumProperty, maximum);
        axis.SetValue(GaugeAxisBase.MinimumProperty, 1d);
        axis.SetValue(GaugeAxisBase.ShowLabelsProperty, true);
        axis.SetValue(GaugeLinearAxis.StepProperty, 1d);
        axis.SetValue(GaugeAxisBase.StrokeThicknessProperty, 0d);
        axis.SetValue(GaugeAxisBase.TickThicknessProperty, 1d);
        axis.SetValue(GaugeAxisBase.TickLengthProperty, 5d);
        axis.SetValue(GaugeAxisBase.TickOffsetProperty, -35d);
        axis.SetValue(GaugeAxisBase.LabelOffsetProperty, -55d);
        return axis;
    }

    /// <summary>
    /// Puts the ranges into one definition that is 25 thick at both ends, keeping the order in
    /// which they are given.
    /// </summary>
    private static GaugeRangesDefinition CreateRanges(params GaugeRange[] ranges)
    {
        var definition = new GaugeRangesDefinition
        {
            EndThickness = 25,
            StartThickness = 25,
            Offset = 0
        };
        foreach (var range in ranges)
            definition.Ranges.Add(range);
        return definition;
    }

    /// <summary>
    /// From and To are fixed while the color follows the named view model property through binding.
    /// For example, 2.47 to 3.43 covers a little under one unit, starting just past the 2 tick.
    /// </summary>
    private static GaugeRange CreateRange(string colorPath, double from, double to)
    {
        var range = new GaugeRange();
        range.SetBinding(GaugeRange.ColorProperty, colorPath);
        range.SetValue(GaugeRangeBase.FromProperty, from);
        range.SetValue(GaugeRangeBase.ToProperty, to);
        return range;
    }

    /// <summary>
    /// Height is fixed at 25 while width varies (25 for straight arrows, 20 for diagonal ones). The
    /// Uniform aspect keeps the path's proportions inside that box, and the fill is bound to
    /// colorPath.
    /// </summary>
    private static Path CreateArrow(string colorPath, string data, double width, Thickness margin)
    {
        var arrow = new Path
        {
            Data = (Geometry)new PathGeometryConverter().ConvertFromInvariantString(data),
            HeightRequest = 25,
            WidthRequest = width,
            Aspect = Stretch.Uniform,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Margin = margin
        };
        arrow.SetBinding(Shape.FillProperty, colorPath);
        return arrow;
    }

    private BoxView CreateSeparator()
    {
        var separator = new BoxView();
        separator.SetValue(StyleProperty, GetStaticResource("SeparatorStyle"));
        return separator;
    }

    /// <summary>
    /// The label takes the star column and the bound switch the auto column. The transparent tap
    /// zone shares the switch column and is added last, so it lies over the switch and the tapped
    /// handler receives those taps.
    /// </summary>
    private Grid CreateOptionRow(string text, string toggledPath, EventHandler<TappedEventArgs> tapped)
    {
        var row = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        row.SetValue(BackgroundProperty, GetStaticResource("SecondaryBackground"));
        row.SetValue(StyleProperty, GetStaticResource("GridSwitchStyle"));

        var label = new Label();
        Grid.SetColumn(label, 0);
        label.SetValue(StyleProperty, GetStaticResource("LabelTextStyle"));
        label.Text = text;
        label.VerticalOptions = LayoutOptions.Center;
        row.Children.Add(label);

        var toggle = new Switch();
        Grid.SetColumn(toggle, 1);
        toggle.SetBinding(Switch.IsToggledProperty, toggledPath);
        toggle.VerticalOptions = LayoutOptions.Center;
        row.Children.Add(toggle);

        var tapZone = new StackLayout
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill,
            Background = Brush.Transparent
        };
        Grid.SetColumn(tapZone, 1);
        var tapGesture = new TapGestureRecognizer();
        tapGesture.Tapped += tapped;
        tapZone.GestureRecognizers.Add(tapGesture);
        row.Children.Add(tapZone);

        return row;
    }
}
