using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.Settings;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.Designers;

/// <summary>
/// Common part of the viewers' drawings: a plan seen from above with the sensor at the middle of the first
/// edge, the distance from the sensor along the height of the view and the lateral offset along its width
/// (meters). It keeps the scale (meters shown over the view's height), draws the sensor, the boom and the
/// yaw angle, and draws loops and targets for the designers.
/// </summary>
public abstract class DesignerBase : BindableObject, IDrawable
{
    private const string FlipViewerPreferenceKey = "viewer_options_flip_viewer";
    private const float DefaultHeightInMeters = 6f;
    private const float MaxHeightInMeters = 100f;
    private const short StraightYawAngle = 90;
    private const short YawAngleZoneInDegrees = 20;

    // Target colors by status (the debug legend, ViewerTargetColorsPopup, shows the same colors).
    private static readonly Dictionary<AreaTargetStatus, Color> TargetColors = new()
    {
        { AreaTargetStatus.Object_NoType, Color.FromArgb("#808080") },
        { AreaTargetStatus.Object_Type0, Color.FromArgb("#1E90FF") },
        { AreaTargetStatus.Object_Type1, Color.FromArgb("#32CD32") },
        { AreaTargetStatus.Object_Type2, Color.FromArgb("#FFA500") },
        { AreaTargetStatus.Object_Type3, Color.FromArgb("#8A2BE2") },
        { AreaTargetStatus.Object_Type4, Color.FromArgb("#DC143C") },
        { AreaTargetStatus.Debug, Color.FromArgb("#FF00FF") },
        { AreaTargetStatus.TargetStateMachine_Init, Color.FromArgb("#00CED1") },
        { AreaTargetStatus.TargetStateMachine_Track, Color.FromArgb("#228B22") },
        { AreaTargetStatus.TargetStateMachine_Lost, Color.FromArgb("#B22222") },
        { AreaTargetStatus.TargetStateMachine_Ghost, Color.FromArgb("#C0C0C0") },
        { AreaTargetStatus.TargetStateMachine_Unknown, Color.FromArgb("#000000") }
    };

    private ViewerSettings _viewerSettings;
    private float? _boomReferenceFromSensorInMeters;
    private short? _yawAngleFromSensor;
    private string _scale;

    public static readonly BindableProperty BoomReferenceInMetersProperty =
        BindableProperty.Create(nameof(BoomReferenceInMeters), typeof(float?), typeof(DesignerBase), default(float?), BindingMode.OneWay);

    /// <summary>Boom length given by the page (manual values); the sensor's value is used when none is given.</summary>
    public float? BoomReferenceInMeters
    {
        get => (float?)GetValue(BoomReferenceInMetersProperty);
        set => SetValue(BoomReferenceInMetersProperty, value);
    }

    public static readonly BindableProperty YawAngleProperty =
        BindableProperty.Create(nameof(YawAngle), typeof(short?), typeof(DesignerBase), default(short?), BindingMode.OneWay);

    /// <summary>Yaw angle as the sensor keeps it (90 = straight) given by the page; the sensor's value is used when none is given.</summary>
    public short? YawAngle
    {
        get => (short?)GetValue(YawAngleProperty);
        set => SetValue(YawAngleProperty, value);
    }

    /// <summary>The scale shown under the viewer.</summary>
    public string Scale
    {
        get => _scale;
        private set
        {
            if (_scale == value)
            {
                return;
            }

            _scale = value;
            OnPropertyChanged();
        }
    }

    protected float HeightInMeters { get; private set; } = DefaultHeightInMeters;

    public abstract void Init();

    public virtual void Draw(ICanvas canvas, RectF dirtyRect)
    {
        var pixelsPerMeter = GetPixelsPerMeter(dirtyRect.Height);
        var sensorX = dirtyRect.Width / 2;
        var options = GetViewerOptions();

        var boomInMeters = BoomReferenceInMeters ?? _boomReferenceFromSensorInMeters ?? 0f;
        if (boomInMeters > 0)
        {
            canvas.StrokeColor = Colors.DimGray;
            canvas.StrokeSize = 4;
            canvas.DrawLine(sensorX, 2, sensorX + boomInMeters * pixelsPerMeter, 2);
        }

        var yawAngle = (YawAngle ?? _yawAngleFromSensor ?? StraightYawAngle) - StraightYawAngle;
        if (options.ShowYawAngleZones)
        {
            canvas.StrokeDashPattern = new float[] { 4, 4 };
            DrawDirection(canvas, dirtyRect, sensorX, yawAngle - YawAngleZoneInDegrees, Colors.Gray);
            DrawDirection(canvas, dirtyRect, sensorX, yawAngle + YawAngleZoneInDegrees, Colors.Gray);
            canvas.StrokeDashPattern = null;
        }

        if (options.ShowYawAngle)
        {
            DrawDirection(canvas, dirtyRect, sensorX, yawAngle, Colors.OrangeRed);
        }

        canvas.FillColor = Colors.Black;
        canvas.FillRectangle(sensorX - 6, 0, 12, 8);

        Scale = GetScaleText();
    }

    /// <summary>Reads the boom length and the yaw angle from the sensor.</summary>
    public async Task SetBoomAndYawAngle()
    {
        var referenceValues = await DependencyResolver.Resolve<IViewerDataFetcher>().GetReferenceValues();

        _boomReferenceFromSensorInMeters = referenceValues.Item1 / 1000f;
        _yawAngleFromSensor = referenceValues.Item2;
    }

    public ViewerSettings GetViewerOptions()
    {
        return _viewerSettings ??= new ViewerSettings
        {
            ShowInitialLoop = true,
            FlipViewer = Preferences.Default.Get(FlipViewerPreferenceKey, false),
            ViewerTargetStatus = AppSessionContext.ViewerTargetStatus
        };
    }

    public void UpdateViewerOptions(ViewerSettings viewerSettings)
    {
        _viewerSettings = viewerSettings;
        Preferences.Default.Set(FlipViewerPreferenceKey, viewerSettings.FlipViewer);
    }

    /// <summary>Takes the flip option again from the preferences (another page changed it).</summary>
    public void UpdateFlipOption()
    {
        GetViewerOptions().FlipViewer = Preferences.Default.Get(FlipViewerPreferenceKey, false);
    }

    protected void ResetDefaultValues()
    {
        HeightInMeters = DefaultHeightInMeters;
    }

    /// <summary>Scale for one loop: the boom gives the reference, the loop's borders grow it when needed.</summary>
    protected void ComputeHeightInMeters(RectF dirtyRect)
    {
        UpdateScaleToBoomLength(dirtyRect);
    }

    /// <summary>Scale showing the farthest of the loops.</summary>
    protected void ComputeOverallHeightInMeters(RectF dirtyRect, IEnumerable<LoopData> loops)
    {
        var farthest = loops.Select(x => x.YOffset + x.Width).DefaultIfEmpty(0f).Max();
        HeightInMeters = Math.Clamp(farthest * 1.1f, DefaultHeightInMeters, MaxHeightInMeters);
    }

    /// <summary>Scale showing the whole boom on each side of the sensor.</summary>
    protected void UpdateScaleToBoomLength(RectF dirtyRect)
    {
        var boomInMeters = BoomReferenceInMeters ?? _boomReferenceFromSensorInMeters ?? 0f;
        if (boomInMeters <= 0 || dirtyRect.Width <= 0)
        {
            return;
        }

        var heightForBoom = boomInMeters * 2.2f * dirtyRect.Height / dirtyRect.Width;
        HeightInMeters = Math.Clamp(Math.Max(HeightInMeters, heightForBoom), DefaultHeightInMeters, MaxHeightInMeters);
    }

    protected (float depth, float width) GetLoopDimensionsToScale(float canvasWidth, float canvasHeight, float depth, float width, float yOffset)
    {
        var pixelsPerMeter = GetPixelsPerMeter(canvasHeight);
        return (depth * pixelsPerMeter, width * pixelsPerMeter);
    }

    /// <summary>Top-left corner of a loop centered on its lateral offset.</summary>
    protected (float x, float y) GetLoopPositionsToScale(float canvasWidth, float canvasHeight, float depth, float xOffset, float yOffset)
    {
        var pixelsPerMeter = GetPixelsPerMeter(canvasHeight);
        return (canvasWidth / 2 + xOffset * pixelsPerMeter - depth / 2, yOffset * pixelsPerMeter);
    }

    /// <summary>
    /// Grows the scale when the loop leaves the view (keeping a margin around it when asked); true when the
    /// scale changed and the loop must be placed again.
    /// </summary>
    protected bool CheckBorderAndUpdateScale(RectF dirtyRect, float x, float y, float depth, float width, bool keepMargin)
    {
        var margin = keepMargin ? dirtyRect.Height * 0.1f : 0f;
        var outside = x < margin || y < 0 || x + depth > dirtyRect.Width - margin || y + width > dirtyRect.Height - margin;
        if (!outside || HeightInMeters >= MaxHeightInMeters)
        {
            return false;
        }

        HeightInMeters = Math.Min(HeightInMeters * 1.25f, MaxHeightInMeters);
        return true;
    }

    protected void DrawLoop(ICanvas canvas, float x, float y, float depth, float width, Color color, bool isActive)
    {
        color ??= Colors.Gray;
        if (isActive)
        {
            canvas.FillColor = color;
            canvas.FillRectangle(x, y, depth, width);
        }

        canvas.StrokeColor = color.WithAlpha(1f);
        canvas.StrokeSize = 2;
        canvas.StrokeDashPattern = isActive ? null : new float[] { 6, 4 };
        canvas.DrawRectangle(x, y, depth, width);
        canvas.StrokeDashPattern = null;
    }

    protected void DrawAreaTarget(ICanvas canvas, RectF dirtyRect, AreaTarget target)
    {
        var pixelsPerMeter = GetPixelsPerMeter(dirtyRect.Height);
        canvas.FillColor = TargetColors.GetValueOrDefault(target.Status, Colors.DarkSlateGray).WithAlpha(0.6f);
        canvas.FillRectangle(dirtyRect.Width / 2 + target.PositionX * pixelsPerMeter, target.PositionY * pixelsPerMeter,
            Math.Max(target.Width * pixelsPerMeter, 3), Math.Max(target.Height * pixelsPerMeter, 3));
    }

    protected void DrawFmcwTarget(ICanvas canvas, RectF dirtyRect, FmcwTarget target)
    {
        var pixelsPerMeter = GetPixelsPerMeter(dirtyRect.Height);
        var width = Math.Max(target.Width * pixelsPerMeter, 6);
        var height = Math.Max(target.Height * pixelsPerMeter, 6);
        canvas.FillColor = Colors.DarkSlateGray.WithAlpha(0.6f);
        canvas.FillEllipse(dirtyRect.Width / 2 + target.CenterXPosition * pixelsPerMeter - width / 2,
            target.CenterYPosition * pixelsPerMeter - height / 2, width, height);
    }

    private float GetPixelsPerMeter(float canvasHeight) => canvasHeight / HeightInMeters;

    private static void DrawDirection(ICanvas canvas, RectF dirtyRect, float sensorX, double angleInDegrees, Color color)
    {
        var radians = angleInDegrees * Math.PI / 180;
        var length = dirtyRect.Height * 2;
        canvas.StrokeColor = color;
        canvas.StrokeSize = 1.5f;
        canvas.DrawLine(sensorX, 0, sensorX + (float)(Math.Sin(radians) * length), (float)(Math.Cos(radians) * length));
    }

    private string GetScaleText()
    {
        var units = UnitsConverter.GetUserUnitsSystem() == UnitsSystem.Metric
            ? CommonResources.GENERAL_UNITS_METER_SHORT
            : CommonResources.GENERAL_UNITS_INCH_SHORT;
        var height = UnitsConverter.ConvertToString((decimal)HeightInMeters, UnitsSystem.Metric, UnitsSystem.Default, true);
        return $"{AppResources.VIEWER_SCALE} {height} {units}";
    }
}
