/*
 * Content view with one bindable IsIndeterminate flag, false by default, which its XAML can bind
 * to.
 */
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views.Components;

public partial class ProgressBarCV : ContentView
{
    /// <summary>
    /// Being a BindableProperty lets the flag be set from XAML bindings and raise change
    /// notifications.
    /// </summary>
    public static readonly BindableProperty IsIndeterminateProperty =
        BindableProperty.Create(nameof(IsIndeterminate), typeof(bool), typeof(ProgressBarCV), false);

    public bool IsIndeterminate
    {
        get => (bool)GetValue(IsIndeterminateProperty);
        set => SetValue(IsIndeterminateProperty, value);
    }

    public ProgressBarCV()
    {
        InitializeComponent();
    }
}
