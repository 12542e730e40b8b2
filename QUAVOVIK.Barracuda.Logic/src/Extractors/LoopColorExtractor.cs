/*
 * Resolves display colours for loops and detection types from application resources and turns them
 * into ARGB hex strings with a chosen alpha. Colour lookups go through GetColorFromResources. The
 * transparency helpers render a colour as "#RRGGBB" and insert a two-digit alpha after the "#".
 * UpdateTransparency then parses that text back into a Color.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Application = Microsoft.Maui.Controls.Application;
using Color = Microsoft.Maui.Graphics.Color;

namespace QUAVOVIK.Barracuda.Logic.Extractors;

public static class LoopColorExtractor
{
	/// <summary>
	/// These are the alpha prefixes UpdateTransparency inserts: this one when no detection is
	/// active, DetectionTransparency otherwise.
	/// </summary>
	private static string DefaultTransparency => "66";
	private static string DetectionTransparency => "D9";

	public static string GetStringColor(LoopIdentification? identification) => GetColor(identification).ToArgbHex(false);

	public static Color GetColor(LoopIdentification? identification) =>
		identification switch
		{
			LoopIdentification.Left => GetColorFromResources("Loop1Color"),
			LoopIdentification.Right => GetColorFromResources("Loop2Color"),
			LoopIdentification.And => GetColorFromResources("Loop3Color"),
			_ => Color.FromArgb("#8CFFFF00")
		};

	/// <summary>
	/// Returns text rather than a Color; for example, a resource colour #3366FF with the default
	/// alpha gives "#663366FF".
	/// </summary>
	public static string GetStringColorFromDetectionType(LoopDetectionType detectionType, string transparency = "66") =>
		GetColorFromDetectionType(detectionType).AddTransparency(transparency);

	public static Color GetColorFromDetectionType(LoopDetectionType detectionType) =>
		detectionType switch
		{
			LoopDetectionType.Motion => GetColorFromResources("LoopDetectionTypeMotionColor"),
			LoopDetectionType.Presence => GetColorFromResources("LoopDetectionTypePresenceColor"),
			LoopDetectionType.Protection => GetColorFromResources("LoopDetectionTypeProtectionColor"),
			_ => Color.FromArgb("#8CA3A3A3")
		};

	public static Color UpdateTransparency(Color loopColor, bool detection) =>
		Color.FromArgb(InternalUpdateTransparency(loopColor, detection ? DetectionTransparency : DefaultTransparency));

	/// <summary>
	/// The key must exist in the current application's resources and hold a Color.
	/// </summary>
	private static Color GetColorFromResources(string keyName) => (Color)Application.Current?.Resources[keyName]!;

	private static string AddTransparency(this Color color, string transparency = "66") =>
		color.ToArgbHex(false).Insert(1, transparency);

	private static string AddTransparency(this string color, string transparency = "66") => color.Insert(1, transparency);

	/// <summary>
	/// Both branches yield "#" + transparency + RRGGBB. A colour with alpha renders as "#AARRGGBB",
	/// its two alpha digits are removed and the new ones inserted, so #FF3366FF with "D9" becomes
	/// "#D93366FF".
	/// </summary>
	public static string InternalUpdateTransparency(Color loopColor, string transparency) =>
		loopColor.Alpha == 0 ? loopColor.AddTransparency(transparency) : loopColor.ToArgbHex(true).Remove(1, 2).AddTransparency(transparency);
}
