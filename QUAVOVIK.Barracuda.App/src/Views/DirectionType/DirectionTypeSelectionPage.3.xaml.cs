/*
 * Code-behind for the direction type page that binds named controls to view model properties and
 * draws twelve Telerik radial gauge scales: eight inner arcs and four outer ones. Each scale is
 * filled by one bar range, colored from the view model when IsPresence is true and from a fixed
 * fallback color otherwise. The constructor binds the controls, runs InitiateBarGauges, then runs
 * UpdateUI through ReCalculateRates. Toggling the presence switch writes IsPresence to the view
 * model and runs UpdateUI again, which clears and rebuilds every range so the arcs follow the new
 * mode.
 */
using System.Collections.Concurrent;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using  QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.Barracuda.Logic;
using Telerik.Maui.Controls.Gauges;
using Color = Microsoft.Maui.Graphics.Color;

namespace QUAVOVIK.Barracuda.App.Views.DirectionType;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DirectionTypeSelectionPage : ContentPage
{
    /// <summary>
    /// Bindings and gauge setup both reach named controls, so they run after InitializeComponent.
    /// </summary>
    public DirectionTypeSelectionPage()
    {
        InitializeComponent();
        // Binding paths resolve against whatever BindingContext is set later, so they can be
        // attached before a view model exists.
        ApplyBindings();
        // InitiateBarGauges and UpdateUI set the same scale properties. UpdateUI runs second and
        // clears the ranges first, so its values are the ones the gauges hold once construction
        // ends.
        InitiateBarGauges();
        ReCalculateRates();
    }

    /// <summary>
    /// Binds by property name only; a property name the BindingContext does not have leaves that
    /// control at its default value instead of raising an error.
    /// </summary>
    private void ApplyBindings()
    {
        // The page title follows NavigationTitle, and previousButton runs PreviousCommand from the
        // same context.
        SetBinding(TitleProperty, nameof(DirectionTypeSelectionViewModel.NavigationTitle));
        previousButton.SetBinding(Button.CommandProperty, nameof(DirectionTypeSelectionViewModel.PreviousCommand));

        // Each loop view has its own visibility flag, but all three loop views and loopLabel's
        // text share the single LoopColor property.
        loop1.SetBinding(VisualElement.IsVisibleProperty, nameof(DirectionTypeSelectionViewModel.ShowLoop1));
        loop2.SetBinding(VisualElement.IsVisibleProperty, nameof(DirectionTypeSelectionViewModel.ShowLoop2));
        loop3.SetBinding(VisualElement.IsVisibleProperty, nameof(DirectionTypeSelectionViewModel.ShowLoop3));
        loop1.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.LoopColor));
        loop2.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.LoopColor));
        loop3.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.LoopColor));
        loopLabel.SetBinding(Label.TextColorProperty, nameof(DirectionTypeSelectionViewModel.LoopColor));

        // presenceSwitch shows IsPresence; OnSwitchToggled also writes the value back explicitly
        // before redrawing the gauges.
        presenceSwitch.SetBinding(Switch.IsToggledProperty, nameof(DirectionTypeSelectionViewModel.IsPresence));
        // One color property per section view. UpdateUI reads the same eight properties, in the
        // same order, for the inner gauge ranges when IsPresence is true.
        topSection.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.TopGaugeSectionColor));
        topRightSection.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.TopRightGaugeSectionColor));
        rightSection.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.RightGaugeSectionColor));
        bottomRightSection.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.BottomRightGaugeSectionColor));
        bottomSection.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.BottomGaugeSectionColor));
        bottomLeftSection.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.BottomLeftGaugeSectionColor));
        leftSection.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.LeftGaugeSectionColor));
        topLeftSection.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.TopLeftGaugeSectionColor));

        // The presence arrow group is visible only while IsPresence is true. The four straight
        // arrows reuse the color of their matching section.
        presenceArrows.SetBinding(VisualElement.IsVisibleProperty, nameof(DirectionTypeSelectionViewModel.IsPresence));
        topArrow.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.TopGaugeSectionColor));
        rightArrow.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.RightGaugeSectionColor));
        bottomArrow.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.BottomGaugeSectionColor));
        leftArrow.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.LeftGaugeSectionColor));
        // The diagonal arrows have their own color properties, which UpdateUI also uses for the
        // outer gauge ranges.
        arrowToBottom.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.ArrowToBottomColor));
        arrowToBottomRight.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.ArrowToBottomRightColor));

        // arrowToBottomLeft and arrowToRight, like presenceArrows, appear only when IsPresence is
        // true.
        arrowToBottomLeft.SetBinding(VisualElement.IsVisibleProperty, nameof(DirectionTypeSelectionViewModel.IsPresence));
        arrowToBottomLeft.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.ArrowToBottomLeftColor));

        arrowToRight.SetBinding(VisualElement.IsVisibleProperty, nameof(DirectionTypeSelectionViewModel.IsPresence));
        arrowToRight.SetBinding(VisualElement.BackgroundColorProperty, nameof(DirectionTypeSelectionViewModel.ArrowToRightColor));
    }

    /// <summary>
    /// Single entry point for redrawing the gauges; it only calls UpdateUI.
    /// </summary>
    private void ReCalculateRates()
    {
        UpdateUI();
    }

    /// <summary>
    /// Needs BindingContext to be a DirectionTypeSelectionViewModel: an unset context casts to null
    /// and the property write then throws. The event args are not read.
    /// </summary>
    private void OnSwitchToggled(object sender, ToggledEventArgs? e)
    {
        ((DirectionTypeSelectionViewModel)BindingContext).IsPresence = presenceSwitch.IsToggled;
        // Runs after the write so that UpdateUI reads the new IsPresence value.
        ReCalculateRates();
    }

    /// <summary>
    /// Rebuilds all twelve gauge scales from scratch on each call. Example: with IsPresence true,
    /// gauge1's range takes TopGaugeSectionColor; with IsPresence false or no view model, every
    /// range takes the fallback color.
    /// </summary>
    private void UpdateUI()
    {
// as gives null for a missing or different context instead of throwing.
DirectionTypeSelectionViewModel? viewModel = BindingContext as DirectionTypeSelectionViewModel;
// A null view model counts as not presence, so the viewModel! reads below only run when the view
// model is non-null.
bool isPresence = viewModel?.IsPresence ?? false;
// Clearing first keeps repeated calls from stacking ranges: after this method each gauge holds
// exactly one range.
gauge1.Scale.Ranges.Clear();
gauge2.Scale.Ranges.Clear();
gauge3.Scale.Ranges.Clear();
gauge4.Scale.Ranges.Clear();
gauge5.Scale.Ranges.Clear();
gauge6.Scale.Ranges.Clear();
gauge7.Scale.Ranges.Clear();
gauge8.Scale.Ranges.Clear();
gauge9.Scale.Ranges.Clear();
gauge10.Scale.Ranges.Clear();
gauge11.Scale.Ranges.Clear();
gauge12.Scale.Ranges.Clear();
// New data sources holding 0.0 replace the previous ones on every call.
arcTopGauge = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcTopRightGauge = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcRightGauge = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcBottomRightGauge = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcBottomGauge = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcBottomLeftGauge = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcLeftGauge = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcTopLeftGauge = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
// The four needle data sources are reset to 0.0 the same way.
arcTopRightGaugeNeedle = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcBottomRightGaugeNeedle = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcBottomLeftGaugeNeedle = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
arcTopLeftGaugeNeedle = new GaugeDataSource
{
    Data = new SingleValueGaugeData(0.0)
};
// Inner ring: gauge1 to gauge8 share radius 0.56 and a 45-degree sweep, with start angles stepping
// around the circle. For example, gauge1 covers 247 to 292 degrees.
gauge1.Scale.StartAngle = 247.0;
gauge1.Scale.SweepAngle = 45.0;
gauge1.Scale.Radius = 0.56;
// Tick text and tick marks are hidden, so only the colored bar is visible.
gauge1.Scale.Majorsteps.ShowTickText = false;
gauge1.Scale.Majorsteps.ShowTickMarks = false;
// The range spans the whole 0 to 9 scale, so the bar fills the entire 45-degree arc. The view
// model Color is turned into a hex string because Color.FromArgb takes a string.
BarScaleRange range1 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.TopGaugeSectionColor.ToHex() : "#4cCBD5E1"));
// Thickness and the start and end widths are the same for all twelve ranges in this method.
range1.Thickness = 20.0;
range1.EndThickness = 20.0;
range1.StartWidth = 0.065f;
range1.EndWidth = 0.065f;
gauge1.Scale.Ranges.Add(range1);
// Scale bounds of 0 to 9 match the range bounds, which is what makes the range cover the full arc.
gauge1.Scale.Minimum = 0.0;
gauge1.Scale.Maximum = 9.0;
// Ranges are drawn behind the scale rather than in front of it.
gauge1.Scale.ShowRangesInFront = false;
// gauge2 starts at 295, 48 degrees after gauge1, and takes the top-right section color.
gauge2.Scale.StartAngle = 295.0;
gauge2.Scale.SweepAngle = 45.0;
gauge2.Scale.Radius = 0.56;
gauge2.Scale.Majorsteps.ShowTickText = false;
gauge2.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range2 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.TopRightGaugeSectionColor.ToHex() : "#4cCBD5E1"));
range2.Thickness = 20.0;
range2.EndThickness = 20.0;
range2.StartWidth = 0.065f;
range2.EndWidth = 0.065f;
gauge2.Scale.Ranges.Add(range2);
gauge2.Scale.Minimum = 0.0;
gauge2.Scale.Maximum = 9.0;
gauge2.Scale.ShowRangesInFront = false;
// gauge3 starts at 337 and takes RightGaugeSectionColor.
gauge3.Scale.StartAngle = 337.0;
gauge3.Scale.SweepAngle = 45.0;
gauge3.Scale.Radius = 0.56;
gauge3.Scale.Majorsteps.ShowTickText = false;
gauge3.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range3 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.RightGaugeSectionColor.ToHex() : "#4cCBD5E1"));
range3.Thickness = 20.0;
range3.EndThickness = 20.0;
range3.StartWidth = 0.065f;
range3.EndWidth = 0.065f;
gauge3.Scale.Ranges.Add(range3);
gauge3.Scale.Minimum = 0.0;
gauge3.Scale.Maximum = 9.0;
gauge3.Scale.ShowRangesInFront = false;
// gauge4 starts at 25, past the 360-degree wrap that follows gauge3's 337, for the bottom-right
// section.
gauge4.Scale.StartAngle = 25.0;
gauge4.Scale.SweepAngle = 45.0;
gauge4.Scale.Radius = 0.56;
gauge4.Scale.Majorsteps.ShowTickText = false;
gauge4.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range4 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.BottomRightGaugeSectionColor.ToHex() : "#4cCBD5E1"));
range4.Thickness = 20.0;
range4.EndThickness = 20.0;
range4.StartWidth = 0.065f;
range4.EndWidth = 0.065f;
gauge4.Scale.Ranges.Add(range4);
gauge4.Scale.Minimum = 0.0;
gauge4.Scale.Maximum = 9.0;
gauge4.Scale.ShowRangesInFront = false;
// gauge5 at 67 uses the bottom section color.
gauge5.Scale.StartAngle = 67.0;
gauge5.Scale.SweepAngle = 45.0;
gauge5.Scale.Radius = 0.56;
gauge5.Scale.Majorsteps.ShowTickText = false;
gauge5.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range5 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.BottomGaugeSectionColor.ToHex() : "#4cCBD5E1"));
range5.Thickness = 20.0;
range5.EndThickness = 20.0;
range5.StartWidth = 0.065f;
range5.EndWidth = 0.065f;
gauge5.Scale.Ranges.Add(range5);
gauge5.Scale.Minimum = 0.0;
gauge5.Scale.Maximum = 9.0;
gauge5.Scale.ShowRangesInFront = false;
// gauge6 at 115 uses the bottom-left section color.
gauge6.Scale.StartAngle = 115.0;
gauge6.Scale.SweepAngle = 45.0;
gauge6.Scale.Radius = 0.56;
gauge6.Scale.Majorsteps.ShowTickText = false;
gauge6.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range6 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.BottomLeftGaugeSectionColor.ToHex() : "#4cCBD5E1"));
range6.Thickness = 20.0;
range6.EndThickness = 20.0;
range6.StartWidth = 0.065f;
range6.EndWidth = 0.065f;
gauge6.Scale.Ranges.Add(range6);
gauge6.Scale.Minimum = 0.0;
gauge6.Scale.Maximum = 9.0;
gauge6.Scale.ShowRangesInFront = false;
// gauge7 at 157 uses the left section color.
gauge7.Scale.StartAngle = 157.0;
gauge7.Scale.SweepAngle = 45.0;
gauge7.Scale.Radius = 0.56;
gauge7.Scale.Majorsteps.ShowTickText = false;
gauge7.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range7 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.LeftGaugeSectionColor.ToHex() : "#4cCBD5E1"));
range7.Thickness = 20.0;
range7.EndThickness = 20.0;
range7.StartWidth = 0.065f;
range7.EndWidth = 0.065f;
gauge7.Scale.Ranges.Add(range7);
gauge7.Scale.Minimum = 0.0;
gauge7.Scale.Maximum = 9.0;
gauge7.Scale.ShowRangesInFront = false;
// gauge8 at 205 closes the inner ring: its start plus 42 degrees reaches gauge1's 247.
gauge8.Scale.StartAngle = 205.0;
gauge8.Scale.SweepAngle = 45.0;
gauge8.Scale.Radius = 0.56;
gauge8.Scale.Majorsteps.ShowTickText = false;
gauge8.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range8 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.TopLeftGaugeSectionColor.ToHex() : "#4cCBD5E1"));
range8.Thickness = 20.0;
range8.EndThickness = 20.0;
range8.StartWidth = 0.065f;
range8.EndWidth = 0.065f;
gauge8.Scale.Ranges.Add(range8);
gauge8.Scale.Minimum = 0.0;
gauge8.Scale.Maximum = 9.0;
gauge8.Scale.ShowRangesInFront = false;
// Outer ring: gauge9 to gauge12 use radius 0.64, outside the inner arcs, with start angles 320,
// 140, 230 and 50, which are a quarter turn apart.
gauge9.Scale.StartAngle = 320.0;
gauge9.Scale.SweepAngle = 45.0;
gauge9.Scale.Radius = 0.64;
gauge9.Scale.Majorsteps.ShowTickText = false;
gauge9.Scale.Majorsteps.ShowTickMarks = false;
// The outer ranges take the diagonal arrow colors, here ArrowToBottomRightColor, under the same
// IsPresence rule as the inner ones.
BarScaleRange range9 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.ArrowToBottomRightColor.ToHex() : "#4cCBD5E1"));
range9.Thickness = 20.0;
range9.EndThickness = 20.0;
range9.StartWidth = 0.065f;
range9.EndWidth = 0.065f;
gauge9.Scale.Ranges.Add(range9);
gauge9.Scale.Minimum = 0.0;
gauge9.Scale.Maximum = 9.0;
gauge9.Scale.ShowRangesInFront = false;
// gauge10 at 140 takes ArrowToBottomLeftColor.
gauge10.Scale.StartAngle = 140.0;
gauge10.Scale.SweepAngle = 45.0;
gauge10.Scale.Radius = 0.64;
gauge10.Scale.Majorsteps.ShowTickText = false;
gauge10.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range10 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.ArrowToBottomLeftColor.ToHex() : "#4cCBD5E1"));
range10.Thickness = 20.0;
range10.EndThickness = 20.0;
range10.StartWidth = 0.065f;
range10.EndWidth = 0.065f;
gauge10.Scale.Ranges.Add(range10);
gauge10.Scale.Minimum = 0.0;
gauge10.Scale.Maximum = 9.0;
gauge10.Scale.ShowRangesInFront = false;
// gauge11 at 230 takes ArrowToRightColor.
gauge11.Scale.StartAngle = 230.0;
gauge11.Scale.SweepAngle = 45.0;
gauge11.Scale.Radius = 0.64;
gauge11.Scale.Majorsteps.ShowTickText = false;
gauge11.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range11 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.ArrowToRightColor.ToHex() : "#4cCBD5E1"));
range11.Thickness = 20.0;
range11.EndThickness = 20.0;
range11.StartWidth = 0.065f;
range11.EndWidth = 0.065f;
gauge11.Scale.Ranges.Add(range11);
gauge11.Scale.Minimum = 0.0;
gauge11.Scale.Maximum = 9.0;
gauge11.Scale.ShowRangesInFront = false;
// gauge12 at 50 takes ArrowToBottomColor, completing the four outer arcs.
gauge12.Scale.StartAngle = 50.0;
gauge12.Scale.SweepAngle = 45.0;
gauge12.Scale.Radius = 0.64;
gauge12.Scale.Majorsteps.ShowTickText = false;
gauge12.Scale.Majorsteps.ShowTickMarks = false;
BarScaleRange range12 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.ArrowToBottomColor.ToHex() : "#4cCBD5E1"));
range12.Thickness = 20.0;
range12.EndThickness = 20.0;
range12.StartWidth = 0.065f;
range12.EndWidth = 0.065f;
gauge12.Scale.Ranges.Add(range12);
gauge12.Scale.Minimum = 0.0;
gauge12.Scale.Maximum = 9.0;
gauge12.Scale.ShowRangesInFront = false;
}

/// <summary>
/// Sets up the same twelve scales and data sources, using initializer syntax for the ranges. Unlike
/// UpdateUI it adds ranges without clearing them first, so each call adds one more range per gauge.
/// </summary>
private void InitiateBarGauges()
{
    // Same null-safe view model lookup as UpdateUI; before a view model is set, every range takes
    // the fallback color.
    DirectionTypeSelectionViewModel? viewModel = BindingContext as DirectionTypeSelectionViewModel;
    bool isPresence = viewModel?.IsPresence ?? false;

    // Each of the eight section data sources starts at 0.0.
    arcTopGauge = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcTopRightGauge = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcRightGauge = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcBottomRightGauge = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcBottomGauge = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcBottomLeftGauge = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcLeftGauge = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcTopLeftGauge = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };

    // The four needle data sources for the diagonals also start at 0.0.
    arcTopRightGaugeNeedle = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcBottomRightGaugeNeedle = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcBottomLeftGaugeNeedle = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };
    arcTopLeftGaugeNeedle = new GaugeDataSource
    {
        Data = new SingleValueGaugeData(0.0)
    };

    // gauge1 to gauge8 get the same start angles, radius 0.56 and 45-degree sweep as in UpdateUI.
    gauge1.Scale.StartAngle = 247.0;
    gauge1.Scale.SweepAngle = 45.0;
    gauge1.Scale.Radius = 0.56;
    gauge1.Scale.Majorsteps.ShowTickText = false;
    gauge1.Scale.Majorsteps.ShowTickMarks = false;

    // Inner range colors follow the same section order as in UpdateUI, from top around to
    // top-left.
    BarScaleRange range1 = new BarScaleRange(0f, 9f, Color.FromArgb((isPresence ? viewModel!.TopGaugeSectionColor.ToHex() : "#4cCBD5E1")))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge1.Scale.Ranges.Add(range1);

    // Scale bounds 0 to 9 equal the range bounds, so the bar fills the arc end to end.
    gauge1.Scale.Minimum = 0.0;
    gauge1.Scale.Maximum = 9.0;
    gauge1.Scale.ShowRangesInFront = false;

    gauge2.Scale.StartAngle = 295.0;
    gauge2.Scale.SweepAngle = 45.0;
    gauge2.Scale.Radius = 0.56;
    gauge2.Scale.Majorsteps.ShowTickText = false;
    gauge2.Scale.Majorsteps.ShowTickMarks = false;

    BarScaleRange range2 = new BarScaleRange(0f, 9f, Color.FromArgb((isPresence ? viewModel!.TopRightGaugeSectionColor.ToHex() : "#4cCBD5E1")))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge2.Scale.Ranges.Add(range2);

    gauge2.Scale.Minimum = 0.0;
    gauge2.Scale.Maximum = 9.0;
    gauge2.Scale.ShowRangesInFront = false;

    // gauge3 starts at 337 with the right section color.
    gauge3.Scale.StartAngle = 337.0;
    gauge3.Scale.SweepAngle = 45.0;
    gauge3.Scale.Radius = 0.56;
    gauge3.Scale.Majorsteps.ShowTickText = false;
    gauge3.Scale.Majorsteps.ShowTickMarks = false;

    BarScaleRange range3 = new BarScaleRange(0f, 9f, Color.FromArgb((isPresence ? viewModel!.RightGaugeSectionColor.ToHex() : "#4cCBD5E1")))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge3.Scale.Ranges.Add(range3);

    gauge3.Scale.Minimum = 0.0;
    gauge3.Scale.Maximum = 9.0;
    gauge3.Scale.ShowRangesInFront = false;

    gauge4.Scale.StartAngle = 25.0;
    gauge4.Scale.SweepAngle = 45.0;
    gauge4.Scale.Radius = 0.56;
    gauge4.Scale.Majorsteps.ShowTickText = false;
    gauge4.Scale.Majorsteps.ShowTickMarks = false;

    BarScaleRange range4 = new BarScaleRange(0f, 9f, Color.FromArgb((isPresence ? viewModel!.BottomRightGaugeSectionColor.ToHex() : "#4cCBD5E1")))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge4.Scale.Ranges.Add(range4);

    gauge4.Scale.Minimum = 0.0;
    gauge4.Scale.Maximum = 9.0;
    gauge4.Scale.ShowRangesInFront = false;

    // gauge5 starts at 67 with the bottom section color.
    gauge5.Scale.StartAngle = 67.0;
    gauge5.Scale.SweepAngle = 45.0;
    gauge5.Scale.Radius = 0.56;
    gauge5.Scale.Majorsteps.ShowTickText = false;
    gauge5.Scale.Majorsteps.ShowTickMarks = false;

    BarScaleRange range5 = new BarScaleRange(0f, 9f, Color.FromArgb((isPresence ? viewModel!.BottomGaugeSectionColor.ToHex() : "#4cCBD5E1")))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge5.Scale.Ranges.Add(range5);

    gauge5.Scale.Minimum = 0.0;
    gauge5.Scale.Maximum = 9.0;
    gauge5.Scale.ShowRangesInFront = false;

    gauge6.Scale.StartAngle = 115.0;
    gauge6.Scale.SweepAngle = 45.0;
    gauge6.Scale.Radius = 0.56;
    gauge6.Scale.Majorsteps.ShowTickText = false;
    gauge6.Scale.Majorsteps.ShowTickMarks = false;

    BarScaleRange range6 = new BarScaleRange(0f, 9f, Color.FromArgb((isPresence ? viewModel!.BottomLeftGaugeSectionColor.ToHex() : "#4cCBD5E1")))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge6.Scale.Ranges.Add(range6);

    gauge6.Scale.Minimum = 0.0;
    gauge6.Scale.Maximum = 9.0;
    gauge6.Scale.ShowRangesInFront = false;

    // gauge7 starts at 157 with the left section color.
    gauge7.Scale.StartAngle = 157.0;
    gauge7.Scale.SweepAngle = 45.0;
    gauge7.Scale.Radius = 0.56;
    gauge7.Scale.Majorsteps.ShowTickText = false;
    gauge7.Scale.Majorsteps.ShowTickMarks = false;

    BarScaleRange range7 = new BarScaleRange(0f, 9f, Color.FromArgb((isPresence ? viewModel!.LeftGaugeSectionColor.ToHex() : "#4cCBD5E1")))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge7.Scale.Ranges.Add(range7);

    gauge7.Scale.Minimum = 0.0;
    gauge7.Scale.Maximum = 9.0;
    gauge7.Scale.ShowRangesInFront = false;

    gauge8.Scale.StartAngle = 205.0;
    gauge8.Scale.SweepAngle = 45.0;
    gauge8.Scale.Radius = 0.56;
    gauge8.Scale.Majorsteps.ShowTickText = false;
    gauge8.Scale.Majorsteps.ShowTickMarks = false;

    BarScaleRange range8 = new BarScaleRange(0f, 9f, Color.FromArgb((isPresence ? viewModel!.TopLeftGaugeSectionColor.ToHex() : "#4cCBD5E1")))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge8.Scale.Ranges.Add(range8);

    gauge8.Scale.Minimum = 0.0;
    gauge8.Scale.Maximum = 9.0;
    gauge8.Scale.ShowRangesInFront = false;

    // In this method the outer ring uses start angles -220, -140, 230 and 50, with radius 0.64 and
    // a 45-degree sweep.
    gauge9.Scale.StartAngle = -220.0;
    gauge9.Scale.SweepAngle = 45.0;
    gauge9.Scale.Radius = 0.64;
    gauge9.Scale.Majorsteps.ShowTickText = false;
    gauge9.Scale.Majorsteps.ShowTickMarks = false;

    // Here gauge9 takes ArrowToBottomColor, or the fallback color when not in presence mode.
    BarScaleRange range9 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.ArrowToBottomColor.ToHex() : "#4cCBD5E1"))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge9.Scale.Ranges.Add(range9);

    gauge9.Scale.Minimum = 0.0;
    gauge9.Scale.Maximum = 9.0;
    gauge9.Scale.ShowRangesInFront = false;

    gauge10.Scale.StartAngle = -140.0;
    gauge10.Scale.SweepAngle = 45.0;
    gauge10.Scale.Radius = 0.64;
    gauge10.Scale.Majorsteps.ShowTickText = false;
    gauge10.Scale.Majorsteps.ShowTickMarks = false;

    // gauge10 takes ArrowToBottomRightColor in this method.
    BarScaleRange range10 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.ArrowToBottomRightColor.ToHex() : "#4cCBD5E1"))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge10.Scale.Ranges.Add(range10);

    gauge10.Scale.Minimum = 0.0;
    gauge10.Scale.Maximum = 9.0;
    gauge10.Scale.ShowRangesInFront = false;

    gauge11.Scale.StartAngle = 230.0;
    gauge11.Scale.SweepAngle = 45.0;
    gauge11.Scale.Radius = 0.64;
    gauge11.Scale.Majorsteps.ShowTickText = false;
    gauge11.Scale.Majorsteps.ShowTickMarks = false;

    // gauge11 takes ArrowToBottomLeftColor in this method.
    BarScaleRange range11 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.ArrowToBottomLeftColor.ToHex() : "#4cCBD5E1"))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
    };
    gauge11.Scale.Ranges.Add(range11);

    gauge11.Scale.Minimum = 0.0;
    gauge11.Scale.Maximum = 9.0;
    gauge11.Scale.ShowRangesInFront = false;

    gauge12.Scale.StartAngle = 50.0;
    gauge12.Scale.SweepAngle = 45.0;
    gauge12.Scale.Radius = 0.64;
    gauge12.Scale.Majorsteps.ShowTickText = false;
    gauge12.Scale.Majorsteps.ShowTickMarks = false;

    // gauge12 takes ArrowToRightColor in this method.
    BarScaleRange range12 = new BarScaleRange(0f, 9f, Color.FromArgb(isPresence ? viewModel!.ArrowToRightColor.ToHex() : "#4cCBD5E1"))
    {
        Thickness = 20.0,
        EndThickness = 20.0,
        StartWidth = 0.065f,
        EndWidth = 0.065f
};
gauge12.Scale.Ranges.Add(range12);

// Bounds 0 to 9 again match the range, so the last outer arc is filled end to end.
gauge12.Scale.Minimum = 0.0;
gauge12.Scale.Maximum = 9.0;
gauge12.Scale.ShowRangesInFront = false;
}
}
