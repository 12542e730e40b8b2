/*
 * Draws a single loop whose position, size and colour come from bindable properties, optionally
 * alongside a stored initial loop. Draw resets the base values and computes the height. It then
 * draws the current loop as active with scale checking, draws the initial loop as inactive without
 * it, and finally hands over to the base designer.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.Designers;

public class SingleLoopDesigner : DesignerBase
{
    /// <summary>
    /// Holds an ARGB hex string that Color.FromArgb parses on every Draw.
    /// </summary>
    public static readonly BindableProperty LoopColorProperty =
        BindableProperty.Create(nameof(LoopColor), typeof(string), typeof(SingleLoopDesigner), "#73C0B426", BindingMode.OneWay);

    public string LoopColor
    {
        get => (string)GetValue(LoopColorProperty);
        set => SetValue(LoopColorProperty, value);
    }

    public static readonly BindableProperty XPositionProperty =
        BindableProperty.Create(nameof(XPosition), typeof(float), typeof(SingleLoopDesigner), 0.0f, BindingMode.OneWay);

    public float XPosition
    {
        get => (float)GetValue(XPositionProperty);
        set => SetValue(XPositionProperty, value);
    }

    public static readonly BindableProperty YPositionProperty =
        BindableProperty.Create(nameof(YPosition), typeof(float), typeof(SingleLoopDesigner), 0.0f, BindingMode.OneWay);

    public float YPosition
    {
        get => (float)GetValue(YPositionProperty);
        set => SetValue(YPositionProperty, value);
    }

    public static readonly BindableProperty LoopWidthProperty =
        BindableProperty.Create(nameof(LoopWidth), typeof(float), typeof(SingleLoopDesigner), 0.0f, BindingMode.OneWay);

    public float LoopWidth
    {
        get => (float)GetValue(LoopWidthProperty);
        set => SetValue(LoopWidthProperty, value);
    }

    public static readonly BindableProperty LoopDepthProperty =
        BindableProperty.Create(nameof(LoopDepth), typeof(float), typeof(SingleLoopDesigner), 0.0f, BindingMode.OneWay);

    public float LoopDepth
    {
        get => (float)GetValue(LoopDepthProperty);
        set => SetValue(LoopDepthProperty, value);
    }


    /// <summary>
    /// Snapshot set by SetInitialLoop. While it is null, no initial loop is drawn even if
    /// ShowInitialLoop is on.
    /// </summary>
    private LoopData? _initialLoop;
    
    public void SetInitialLoop(float xPosition, float yPosition, float loopWidth, float loopDepth, string loopColor)
    {
        // The values are copied into a fresh LoopData, so later changes to the bound properties do
        // not move this loop. It is marked inactive so it draws differently from the current loop.
        _initialLoop = new LoopData
        {
            XOffset = xPosition,
            YOffset = yPosition,
            Width = loopWidth,
            Depth = loopDepth,
            Color = Color.FromArgb(loopColor),
            IsActive = false
        };
    }

    public void Clear()
    {
        _initialLoop = null;
    }

    /// <summary>
    /// As an async void override, Init returns before SetBoomAndYawAngle completes, so Draw may run
    /// first.
    /// </summary>
    public override async void Init()
    {
        await SetBoomAndYawAngle();
    }

    public override void Draw(ICanvas canvas, RectF dirtyRect)
    {
        ResetDefaultValues();
        ComputeHeightInMeters(dirtyRect);

        // The current loop is rebuilt from the bound properties on every frame and is the only
        // loop allowed to change the scale.
        DrawLoop(canvas, dirtyRect, new LoopData
        {
            XOffset = XPosition,
            YOffset = YPosition,
            Width = LoopWidth,
            Depth = LoopDepth,
            Color = Color.FromArgb(LoopColor),
            IsActive = true
        }, true);

        if (GetViewerOptions().ShowInitialLoop && _initialLoop is not null)
        {
            // Drawn without the scale check, so it reuses the scale fitted to the current loop and
            // cannot trigger a redraw.
            DrawLoop(canvas, dirtyRect, _initialLoop, false);
        }

        var showAllLoops = GetViewerOptions().ShowAllLoops;
        base.Draw(canvas, dirtyRect);
    }

    /// <summary>
    /// checkScale decides whether this loop may adjust the scale. The true passed to
    /// CheckBorderAndUpdateScale contrasts with the multi-loop designer, which passes false.
    /// </summary>
    private void DrawLoop(ICanvas canvas, RectF dirtyRect, LoopData loopData, bool checkScale)
    {
        var loopDimensions = GetLoopDimensionsToScale(dirtyRect.Width, dirtyRect.Height,
            loopData.Depth, loopData.Width, loopData.YOffset);
        var loopPositions = GetLoopPositionsToScale(dirtyRect.Width, dirtyRect.Height,
            loopDimensions.depth, loopData.XOffset, loopData.YOffset);

        // When scaling is allowed and the check returns true, the loop is remeasured and drawn
        // again by recursion until the check returns false.
        if (checkScale && CheckBorderAndUpdateScale(dirtyRect, loopPositions.x, loopPositions.y,
                loopDimensions.depth, loopDimensions.width, true))
        {
            DrawLoop(canvas, dirtyRect, loopData, true);
            return;
        }

        DrawLoop(canvas, loopPositions.x, loopPositions.y, loopDimensions.depth, loopDimensions.width,
            loopData.Color, loopData.IsActive);
    }
}
