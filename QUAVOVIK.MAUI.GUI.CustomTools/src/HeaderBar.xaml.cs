/*
 * Code-behind of a header view whose XAML binds to four bindable properties: header text, header
 * image, button text and button command. Each CLR property only wraps GetValue and SetValue on its
 * BindableProperty, so XAML bindings and direct sets read and write the same store. The texts
 * default to empty strings and the image and command to null.
 */
using System.Windows.Input;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

/// <summary>
/// Header of a device page: an image, a text (the device name) and a button (e.g. disconnect).
/// </summary>
public partial class HeaderBar : ContentView
{
    public static readonly BindableProperty HeaderTextProperty =
        BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(HeaderBar), string.Empty);

    public static readonly BindableProperty HeaderImageSourceProperty =
        BindableProperty.Create(nameof(HeaderImageSource), typeof(ImageSource), typeof(HeaderBar), null);

    public static readonly BindableProperty ButtonTextProperty =
        BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(HeaderBar), string.Empty);

    public static readonly BindableProperty ButtonCommandProperty =
        BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(HeaderBar), null);

    public string HeaderText
    {
        get => (string)GetValue(HeaderTextProperty);
        set => SetValue(HeaderTextProperty, value);
    }

    public ImageSource HeaderImageSource
    {
        get => (ImageSource)GetValue(HeaderImageSourceProperty);
        set => SetValue(HeaderImageSourceProperty, value);
    }

    public string ButtonText
    {
        get => (string)GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }

    public ICommand ButtonCommand
    {
        get => (ICommand)GetValue(ButtonCommandProperty);
        set => SetValue(ButtonCommandProperty, value);
    }

    /// <summary>
    /// InitializeComponent loads the XAML, and the bindings to these properties only exist after it
    /// has run.
    /// </summary>
    public HeaderBar()
    {
        InitializeComponent();
    }
}
