// Stand-in for CommunityToolkit.Maui.Core: the colour helpers that replace one RGB component.
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Core.Extensions;

public static class ColorConversionExtensions
{
    /// <summary>
    /// No 0-to-1 range check is made here; the toolkit throws ArgumentOutOfRangeException for such
    /// a value.
    /// </summary>
    public static Color WithRed(this Color baseColor, double newR) => new((float)newR, baseColor.Green, baseColor.Blue, baseColor.Alpha);

    public static Color WithGreen(this Color baseColor, double newG) => new(baseColor.Red, (float)newG, baseColor.Blue, baseColor.Alpha);

    public static Color WithBlue(this Color baseColor, double newB) => new(baseColor.Red, baseColor.Green, (float)newB, baseColor.Alpha);
}
