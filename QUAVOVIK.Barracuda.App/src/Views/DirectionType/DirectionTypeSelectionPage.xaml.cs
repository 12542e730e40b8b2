/*
 * Turns a tap on a circular gauge into a direction angle that snaps to 45-degree steps and passes
 * it to the view model, and also handles the all-directions toggle and the flip toggle. The tap's
 * offset from the centre becomes an angle in degrees, shifted by the gauge's start angle, wrapped
 * into 0–360 and rounded to the nearest step. The centre and the shift come from the layout once
 * it has loaded. The flip state is read from preferences and written back to them, and after it is
 * set the start angles and selected directions are reset. The first change shows the confirm
 * button and marks the view model as changed.
 */
using System.Diagnostics.CodeAnalysis;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views.DirectionType;

public partial class DirectionTypeSelectionPage : ContentPage
{
    /// <summary>
    /// Stays at (0,0) until ContentPage_Loaded sets it to half the grid's requested width and
    /// height, so taps made before that are measured from the corner.
    /// </summary>
    private Point _center = new Point();

    /// <summary>
    /// Holds the active gauge's start angle, either 90 or 270 when flipped, and is added to every
    /// tap angle.
    /// </summary>
    private double _rotationAngle;

    private readonly DirectionTypeSelectionViewModel _viewModel;

    private double _angleStep = 45;

    public DirectionTypeSelectionPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<DirectionTypeSelectionViewModel>();
        BindingContext = _viewModel;
        _viewModel.IsFlipped = Preferences.Default.Get("viewer_options_flip_viewer", false);
        InitStartAngle();
    }

    private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
    {
        var point = e.GetPosition((View) sender!);
        var tx = point!.Value.X - _center.X;
        var ty = point!.Value.Y - _center.Y;
        // Atan2 returns -180 to 180 degrees from the positive X axis, and screen Y grows downward,
        // so angles increase clockwise.
        var rad = Math.Atan2(ty, tx);
        var deg = rad * 180.0 / Math.PI;
        // A single wrap is enough because -180..180 plus 90 or 270 stays within -90..450. For
        // example, a tap straight above the centre gives -90, plus 90 is 0.
        deg = deg + _rotationAngle;
        if (deg > 360)
        {
            deg = deg - 360;
        }
        else if (deg < 0)
        {
            deg = deg + 360;
        }
        deg = GetClosestNumber(deg, _angleStep);
        // An angle of 350 rounds up to 360, which is folded to 0 so the view model only receives 0
        // to 315.
        if (deg == 360)
        {
            deg = 0;
        }

        _viewModel.ChangeSelectedDirection((int) deg);

        if (!ConfirmStickyButton.IsVisible)
        {
            ConfirmStickyButton.Show();
            _viewModel.IsChanged = true;
        }
    }

    /// <summary>
    /// Rounds the magnitude to the nearest multiple of step and then restores the sign, and ties
    /// round up. With 22.5 and 45 the bounds are 0 and 45, and since 22.5 &lt; 22.5 is false the
    /// result is 45. With 100 the result is 90.
    /// </summary>
    private double GetClosestNumber(double value, double step)
    {
        var absolute = Math.Abs(value);

        step = Math.Abs(step);
        var lower = absolute - (absolute % step);
        var upper = lower + step;
        var closest = absolute - lower < upper - absolute ? lower : upper;
        return closest * Math.Sign(value);
    }

    private void ContentPage_Loaded(object? sender, EventArgs e)
    {
        var gauge = _viewModel.LoopDetectionType == LoopDetectionType.Presence ? GaugePresence : Gauge;
        _rotationAngle = gauge.StartAngle;
        _center = new Point(TappedZoneGrid.WidthRequest / 2, TappedZoneGrid.HeightRequest / 2);
    }

    private void TapGestureRecognizer_Tapped_1(object? sender, TappedEventArgs e)
    {
        // Switching all directions off reloads the earlier selection instead of keeping the full
        // set.
        _viewModel.IsAllDirectionActivated = !_viewModel.IsAllDirectionActivated;
        if (!_viewModel.IsAllDirectionActivated)
        {
            _viewModel.LoadPreviousItems();
        }

        if (!ConfirmStickyButton.IsVisible)
        {
            ConfirmStickyButton.Show();
            _viewModel.IsChanged = true;
        }
    }

    private void TapGestureRecognizer_OnTapped(object? sender, TappedEventArgs e)
    {
        _viewModel.IsFlipped = !_viewModel.IsFlipped;
        Preferences.Default.Set("viewer_options_flip_viewer", _viewModel.IsFlipped);
        MultiLoopViewerUpdater.UpdateViewers(Logic.Viewer.UpdateViewerReason.SetBackgroundColorAndCrossTarget);
        InitStartAngle();
    }

    private void InitStartAngle()
    {
        // Both gauges get the same start angle, so it does not matter which assignment sets
        // _rotationAngle last.
        GaugePresence.StartAngle = _viewModel.IsFlipped ? 270 : 90;
        _rotationAngle = GaugePresence.StartAngle;
        Gauge.StartAngle = _viewModel.IsFlipped ? 270 : 90;
        _rotationAngle = Gauge.StartAngle;
        _viewModel.ResetAllColors();
        _viewModel.InitSelectedDirections();
    }
}
