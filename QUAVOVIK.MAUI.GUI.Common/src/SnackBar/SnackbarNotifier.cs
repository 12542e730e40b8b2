/*
 * Shows a snackbar with white text, 16-point system fonts and rounded corners. The background
 * color comes from the message type. The caller can add an action button with its text and set a
 * duration in seconds.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Font = Microsoft.Maui.Font;

namespace QUAVOVIK.MAUI.GUI.Common.SnackBar;

public static class SnackBarNotifier
{
    public static void Notify(
        SnackBarType type,
        string message,
        double? durationInSeconds = 2,
        Action action = null,
        String actionButtonText = "")
    {
        var snackbarOptions = new SnackbarOptions
        {
            BackgroundColor = ExtractBackgroundColorFromType(type),
            TextColor = Colors.White,
            CornerRadius = new CornerRadius(10),
            Font = Font.SystemFontOfSize(16),
            ActionButtonFont = Font.SystemFontOfSize(16),
            ActionButtonTextColor = Colors.White
        };

        // Null maps to TimeSpan.MaxValue, the longest duration available; the default 2 becomes a
        // two-second TimeSpan.
        var duration = durationInSeconds.HasValue 
            ? TimeSpan.FromSeconds(durationInSeconds.Value) 
            : TimeSpan.MaxValue;

        var snackbar = Snackbar.Make(
            message,
            action,
            actionButtonText,
            duration,
            snackbarOptions);

        snackbar.Show();
    }

    /// <summary>
    /// Info and any other enum value share one color, so a new SnackBarType gets Info's color until
    /// it is listed here.
    /// </summary>
    private static Color ExtractBackgroundColorFromType(SnackBarType type) =>
        type switch
        {
            SnackBarType.Success => Color.FromArgb("#66CC66"),
            SnackBarType.Error => Color.FromArgb("#D63232"),
            SnackBarType.Info => Color.FromArgb("#5D5DFF"),
            _ => Color.FromArgb("#5D5DFF")
        };
}
