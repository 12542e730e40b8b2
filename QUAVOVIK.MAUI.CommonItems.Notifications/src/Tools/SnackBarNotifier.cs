using CommunityToolkit.Maui.Alerts;

namespace QUAVOVIK.MAUI.CommonItems.Notifications.Tools
{
    /// <summary>
    /// Class to display a snackbar to the user
    /// </summary>
    internal static class SnackBarNotifier
    {
        /// <summary>
        /// Method to display a SnackBar with provided information and optional action
        /// </summary>
        /// <param name="type"> SnackBarType to display the right colored SnackBar </param>
        /// <param name="message"> Message to display for the snackbar </param>
        /// <param name="durationInSeconds"> Maximum time the snackbar should be displayed (Default 2) </param>
        /// <param name="action"> Action triggered by the action button </param>
        /// <param name="actionButtonText"> Text attached to the action (displayed on a button) </param>
        public static void Notify(SnackBarType type, string message, double? durationInSeconds = 2, Action? action = null, string actionButtonText = "")
        {
            //Define a specific snackbar appearance
            var options = new CommunityToolkit.Maui.Core.SnackbarOptions
            {
                BackgroundColor = ExtractBackgroundColorFromType(type),
                TextColor = Microsoft.Maui.Graphics.Colors.White,
                CornerRadius = new Microsoft.Maui.CornerRadius(10),
                Font = Microsoft.Maui.Font.SystemFontOfSize(16),
                ActionButtonFont = Microsoft.Maui.Font.SystemFontOfSize(16),
                ActionButtonTextColor = Microsoft.Maui.Graphics.Colors.White,
            };

            //Show Snackbar to user with options defined
            Snackbar.Make(message, 
                action, 
                actionButtonText, 
                !durationInSeconds.HasValue ? TimeSpan.MaxValue : TimeSpan.FromSeconds(durationInSeconds.Value), 
                options).Show();
        }

        /// <summary>
        /// Method to get the background color as a mauiColor for a specific type
        /// </summary>
        /// <param name="type"> Type </param>
        /// <returns> Color to display </returns>
        private static Microsoft.Maui.Graphics.Color ExtractBackgroundColorFromType(SnackBarType type)
        {
            switch (type)
            {
                case SnackBarType.Success:
                    return Microsoft.Maui.Graphics.Color.FromArgb("#66CC66");
                case SnackBarType.Error:
                    return Microsoft.Maui.Graphics.Color.FromArgb("#D63232");
                case SnackBarType.Info:
                default:
                    return Microsoft.Maui.Graphics.Color.FromArgb("#5D5DFF");
            }
        }
    }

    /// <summary>
    /// Types of colors to apply to SnackBARs/Toasts
    /// </summary>
    enum SnackBarType
    {
        Unknown = 0,
        Success,
        Error,
        Info
    }
}
