/*
 * Wraps a ProgressBar whose bar sweeps while IsIndeterminate is true: setting the flag starts a
 * dispatcher timer, and each tick either advances the bar or stops the timer.
 */
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views.Components;

/// <summary>
/// Progress bar of the teach-in steps; while IsIndeterminate is set it runs from empty to full again and again.
/// </summary>
public class ProgressBarCV : ContentView
{
    public static readonly BindableProperty IsIndeterminateProperty =
        BindableProperty.Create(nameof(IsIndeterminate), typeof(bool), typeof(ProgressBarCV), false,
            propertyChanged: IsIndeterminateChanged);

    private readonly ProgressBar _progressBar = new() { Margin = new Thickness(30, 20, 30, 0) };
    private bool _running;

    public ProgressBarCV()
    {
        Content = _progressBar;
    }

    public bool IsIndeterminate
    {
        get => (bool)GetValue(IsIndeterminateProperty);
        set => SetValue(IsIndeterminateProperty, value);
    }

    private static void IsIndeterminateChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var progressBarCv = (ProgressBarCV)bindable;
        // _running keeps a second timer from starting when the flag goes off and on again before a
        // tick has stopped the first one.
        if ((bool)newValue && !progressBarCv._running)
        {
            progressBarCv._running = true;
            progressBarCv.Dispatcher.StartTimer(TimeSpan.FromMilliseconds(50), progressBarCv.Step);
        }
    }

    private bool Step()
    {
        // Returning false ends the timer, and the progress goes back to empty for the next start.
        if (!IsIndeterminate)
        {
            _running = false;
            _progressBar.Progress = 0;
            return false;
        }

        // A tick every 50 ms adds 0.02, so a sweep takes about 50 ticks, roughly 2.5 s, before it
        // resets to 0.
        _progressBar.Progress = _progressBar.Progress >= 1 ? 0 : _progressBar.Progress + 0.02;
        return true;
    }
}
