/*
 * Draws a set of loops and their detection targets on a MAUI graphics canvas. Callers register
 * loops with AddLoopData, then push targets with SetTargets or clear them with ResetTargets. Draw
 * fits the scale to the loops it will show, paints those loops, lets the base designer draw, and
 * paints targets last. The target lists are replaced and read under _locker. Area targets that
 * belong to a loop recolour that loop instead of being drawn.
 */
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Extractors;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Graphics;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.Designers;

public class MultiLoopDesigner : DesignerBase
{
    /// <summary>
    /// Guards AreaTargets and FmcwTargets, which SetTargets and ResetTargets replace while Draw
    /// reads them.
    /// </summary>
    private readonly object _locker = new();

    public MultiLoopDesigner()
    {
        
    }

    /// <summary>
    /// Holds at most one entry per Identification, because AddLoopData rejects duplicates.
    /// </summary>
    private List<LoopData> LoopData { get; set; } = new();
    /// <summary>
    /// Null or empty means no FMCW targets are drawn.
    /// </summary>
    private List<FmcwTarget>? FmcwTargets { get; set; } = new();
    /// <summary>
    /// Null or empty means no area targets are drawn, and DrawFmcwTargets gets its turn.
    /// </summary>
    private List<AreaTarget>? AreaTargets { get; set; } = new();
    /// <summary>
    /// When false, only active loops are measured and drawn. A loop must be visible either way.
    /// </summary>
    public bool DrawInactiveLoop { get; set; }

    public override void Init()
    {
    }

    public override void Draw(ICanvas canvas, RectF dirtyRect)
    {
        ResetDefaultValues();
        // The height is computed from exactly the loops that the following loop draws, so the
        // scale fits what actually appears.
        ComputeOverallHeightInMeters(dirtyRect,
            LoopData.Where(x => x.IsVisible && (DrawInactiveLoop || x.IsActive)).OrderByDescending(x => x.YOffset + x.Width));

        var show = false;
        // Sorting by far edge (YOffset + Width), largest first, paints the longest-reaching loops
        // first so shorter ones land on top. For example, a loop ending at 12 is drawn before one
        // ending at 8.
        foreach (var loop in LoopData.OrderByDescending(x => x.YOffset + x.Width))
        {
            if (loop.IsVisible)
            {
                if (DrawInactiveLoop || loop.IsActive)
                {
                    DrawLoop(canvas, dirtyRect, loop);
                    show = true;
                }
            }
        }

        // With no loop drawn, the scale is taken from the boom length instead.
        if (!show)
        {
            UpdateScaleToBoomLength(dirtyRect);
        }
        // Base drawing comes after the loops and before the targets, so the targets sit above
        // both.
        base.Draw(canvas, dirtyRect);

        DrawTargets(canvas, dirtyRect);
    }

    public void AddLoopData(LoopData? loopData)
    {
        // A loop whose Identification is already present is ignored, so the first instance wins.
        // This keeps SingleOrDefault in UpdateLoopVisibility from ever meeting two matches.
        if (loopData is null || LoopData.Any(x => x.Identification == loopData.Identification))
        {
            return;
        }
        
        LoopData.Add(loopData);
    }
    
    public void AddLoopData(List<LoopData>? loopData)
    {
        if (loopData is null)
        {
            return;
        }

        foreach (var loop in loopData)
        {
            AddLoopData(loop);
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so a caller's changes show up in the next Draw.
    /// </summary>
    public List<LoopData> GetLoopData()
    {
        return LoopData;
    }

    public void ClearLoopData()
    {
        LoopData.Clear();
    }

    public void UpdateLoopVisibility(LoopIdentification identification, bool isVisible, Color color)
    {
        // An unknown identification is ignored.
        var loop = LoopData.SingleOrDefault(x => x.Identification == identification);
        if (loop is null)
        {
            return;
        }
        
        loop.IsVisible = isVisible;
        loop.Color = color;
    }

    public void SetTargets<T>(T targets)
    {
        lock (_locker)
        {
            // Only null and the two list types are handled, and any other type is ignored. The
            // null case clears both target lists but, unlike ResetTargets, leaves the loop colours
            // unchanged.
            switch (targets)
            {
                case null:
                    AreaTargets = null;
                    FmcwTargets = null;
                    return;
                case List<AreaTarget> areaTargets:
                    ManageAreaTargets(areaTargets);
                    break;
                case List<FmcwTarget> fmcwTargets:
                    // The caller's list is stored by reference.
                    FmcwTargets = fmcwTargets;
                    break;
            }
        }
    }

    public void ResetTargets()
    {
        lock (_locker)
        {
            AreaTargets = null;
            FmcwTargets = null;

            // Gives every loop the transparency that a loop receives when its detection flag is
            // false.
            LoopData.ForEach(x => x.Color = LoopColorExtractor.UpdateTransparency(x.Color, false));
        }
    }
    
    /// <summary>
    /// Splits targets by whether they carry a loop. Loop-bound targets recolour their loop and are
    /// broadcast, and only the rest are kept for drawing.
    /// </summary>
    private void ManageAreaTargets(List<AreaTarget> targets)
    {
        var detection = targets.Where(x => x.Loop.HasValue).ToList();
        foreach (LoopIdentification loop in System.Enum.GetValues(typeof(LoopIdentification)))
        {
            if (loop == LoopIdentification.Undefined)
            {
                continue;
            }

            // Only the first detection for each loop decides that loop's transparency.
            var loopTarget = detection.FirstOrDefault(x => x.Loop.HasValue && x.Loop.Value == loop);
            if (loopTarget != null)
            {
                var loopData = LoopData.FirstOrDefault(x => x.Identification == loop);
                if (loopData != null)
                {
                    loopData.Color = LoopColorExtractor.UpdateTransparency(loopData.Color, loopTarget.DetectionOnLoop);
                }
            }
        }
        // Listeners receive every loop-bound target, including ones whose loop has no LoopData
        // entry.
        WeakReferenceMessenger.Default.Send(new LoopDetectionMessage(detection));

        // Targets without a loop are the only ones drawn as area targets.
        AreaTargets = targets.Where(x => x.Loop.HasValue == false).ToList();
    }

    private void DrawLoop(ICanvas canvas, RectF dirtyRect, LoopData loopData)
    {
        var loopDimensions = GetLoopDimensionsToScale(dirtyRect.Width, dirtyRect.Height, loopData.Depth,
            loopData.Width, loopData.YOffset);
        var loopPositions = GetLoopPositionsToScale(dirtyRect.Width, dirtyRect.Height, loopDimensions.depth,
            loopData.XOffset, loopData.YOffset);

        // When the check returns true, the loop is measured and drawn again by recursion. The
        // recursion stops only once the check returns false.
        if (CheckBorderAndUpdateScale(dirtyRect, loopPositions.x, loopPositions.y, loopDimensions.depth,
                loopDimensions.width, false))
        {
            DrawLoop(canvas, dirtyRect, loopData);
            return;
        }

        DrawLoop(canvas, loopPositions.x, loopPositions.y, loopDimensions.depth, loopDimensions.width, loopData.Color,
            loopData.IsActive);
    }

    private void DrawTargets(ICanvas canvas, RectF dirtyRect)
    {
        // Area targets take precedence, so FMCW targets are drawn only when there are no area
        // targets.
        if (DrawAreaTargets(canvas, dirtyRect))
        {
            return;
        }

        DrawFmcwTargets(canvas, dirtyRect);
    }
    
    private bool DrawAreaTargets(ICanvas canvas, RectF dirtyRect)
    {
        lock (_locker)
        {
            if (AreaTargets is null || AreaTargets.Count == 0)
            {
                return false;
            }

            foreach (var target in AreaTargets)
            {
                DrawAreaTarget(canvas, dirtyRect, target);
            }

            return true;
        }
    }

    private bool DrawFmcwTargets(ICanvas canvas, RectF dirtyRect)
    {
        lock (_locker)
        {
            if (FmcwTargets is null || FmcwTargets.Any() is false)
            {
                return false;
            }

            foreach (var target in FmcwTargets)
            {
                DrawFmcwTarget(canvas, dirtyRect, target);
            }

            return true;
        }
    }
}
