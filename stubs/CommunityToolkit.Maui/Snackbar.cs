// Stand-in for CommunityToolkit.Maui: Snackbar.Make(...).Show(). Showing raises the static Shown event (sender:
// the snackbar) so the host can print its text; nothing else is drawn.
using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Core
{
    public class SnackbarOptions
    {
        public Color BackgroundColor { get; set; }

        public Color TextColor { get; set; }

        public CornerRadius CornerRadius { get; set; }

        public Microsoft.Maui.Font Font { get; set; }

        public Microsoft.Maui.Font ActionButtonFont { get; set; }

        public Color ActionButtonTextColor { get; set; }
    }

    public interface ISnackbar
    {
        string Text { get; }

        string ActionButtonText { get; }

        Action Action { get; }

        TimeSpan Duration { get; }

        SnackbarOptions VisualOptions { get; }

        Task Show(CancellationToken token = default);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    public class Snackbar : ISnackbar
    {
        public static event EventHandler Shown;

        public string Text { get; init; }

        public string ActionButtonText { get; init; }

        public Action Action { get; init; }

        public TimeSpan Duration { get; init; }

        public SnackbarOptions VisualOptions { get; init; }

        public static ISnackbar Make(string message, Action action = null, string actionButtonText = "OK",
            TimeSpan? duration = null, SnackbarOptions visualOptions = null)
            => new Snackbar
            {
                Text = message,
                Action = action,
                ActionButtonText = actionButtonText,
                Duration = duration ?? TimeSpan.FromSeconds(3),
                VisualOptions = visualOptions ?? new SnackbarOptions(),
            };

        /// <summary>
        /// Nothing is drawn and the task completes at once. Duration, VisualOptions and Action go
        /// unused and no dismissal follows, whereas the toolkit shows a native snackbar that closes
        /// after Duration and whose button runs Action.
        /// </summary>
        public Task Show(CancellationToken token = default)
        {
            Shown?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }
    }
}
