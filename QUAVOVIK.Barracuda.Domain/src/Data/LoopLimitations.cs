/*
 * Bounds for loops: per-loop ranges for depth, width, X offset and Y offset, and global ranges for
 * depth and width. ToString turns them into readable text. No member checks the values, so a
 * minimum may exceed its maximum.
 */
using System.Text;

namespace QUAVOVIK.Barracuda.Domain.Data;
#pragma warning disable
public class LoopLimitations
{
    /// <summary>
    /// By default the per-loop ranges sit inside the global ones: width 1500–7000 within 0–7000,
    /// and depth 1000–7000 within 0–7000.
    /// </summary>
    public double GlobalMaxWidthAllowed { get; set; } = 7000.0f;
    public double GlobalMaxDepthAllowed { get; set; } = 7000.0f;
    public double GlobalMinWidthAllowed { get; set; } = 0.0f;
    public double GlobalMinDepthAllowed { get; set; } = 0.0f;
    public double MinDepth { get; set; } = 1000.0f;
    public double MaxDepth { get; set; } = 7000.0f;
    public double MinWidth { get; set; } = 1500.0f;
    public double MaxWidth { get; set; } = 7000.0f;
    /// <summary>
    /// The X offset range is symmetric, -7000 to 7000, while the Y offset range starts at 0.
    /// </summary>
    public double MinXOffset { get; set; } = -7000.0f;
    public double MaxXOffset { get; set; } = 7000.0f;
    public double MinYOffset { get; set; } = 0.0f;
    public double MaxYOffset { get; set; } = 7000.0f;

    /// <summary>
    /// Prints the per-loop ranges first, then the global ones. Offsets have no global line. Numbers
    /// are formatted with the current culture.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();

        builder.AppendLine("---------------");
        builder.AppendLine("***Loop limitations***");
        builder.AppendLine($"Depth -> [{MinDepth} ; {MaxDepth}] ");
        builder.AppendLine($"Width -> [{MinWidth} ; {MaxWidth}]");
        builder.AppendLine($"XOffset -> [{MinXOffset} ; {MaxXOffset}]");
        builder.AppendLine($"YOffset -> [{MinYOffset} ; {MaxYOffset}]");
        builder.AppendLine("***GLOBAL***");
        builder.AppendLine($"GlobalDepth -> [{GlobalMinDepthAllowed} ; {GlobalMaxDepthAllowed}] ");
        builder.AppendLine($"GlobalWidth -> [{GlobalMinWidthAllowed} ; {GlobalMaxWidthAllowed}] ");
        builder.AppendLine("---------------");

        return builder.ToString();
    }
}
