/*
 * Code-behind of a page's title bar whose XAML binds to the title, the back-icon visibility, an
 * optional icon and an optional image button with its command. A tap on the back icon runs
 * PreviousCommand when one is set, and otherwise navigates back itself. IsPreviousIconVisible
 * defaults to true, and the rest to empty or null.
 */
using System.Windows.Input;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

/// <summary>
/// Title bar of a page: a back arrow (runs PreviousCommand, or goes back when none is set), an optional icon,
/// the title, and an optional image button on the right.
/// </summary>
public partial class NavigationBar : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(NavigationBar), string.Empty);

    public static readonly BindableProperty IsPreviousIconVisibleProperty =
        BindableProperty.Create(nameof(IsPreviousIconVisible), typeof(bool), typeof(NavigationBar), true);

    public static readonly BindableProperty PreviousCommandProperty =
        BindableProperty.Create(nameof(PreviousCommand), typeof(ICommand), typeof(NavigationBar), null);

    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(NavigationBar), null);

    public static readonly BindableProperty ButtonImageSourceProperty =
        BindableProperty.Create(nameof(ButtonImageSource), typeof(ImageSource), typeof(NavigationBar), null);

    public static readonly BindableProperty ButtonImageCommandProperty =
        BindableProperty.Create(nameof(ButtonImageCommand), typeof(ICommand), typeof(NavigationBar), null);

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public bool IsPreviousIconVisible
    {
        get => (bool)GetValue(IsPreviousIconVisibleProperty);
        set => SetValue(IsPreviousIconVisibleProperty, value);
    }

    public ICommand PreviousCommand
    {
        get => (ICommand)GetValue(PreviousCommandProperty);
        set => SetValue(PreviousCommandProperty, value);
    }

    public ImageSource Icon
    {
        get => (ImageSource)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public ImageSource ButtonImageSource
    {
        get => (ImageSource)GetValue(ButtonImageSourceProperty);
        set => SetValue(ButtonImageSourceProperty, value);
    }

    public ICommand ButtonImageCommand
    {
        get => (ICommand)GetValue(ButtonImageCommandProperty);
        set => SetValue(ButtonImageCommandProperty, value);
    }

    public NavigationBar()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The method is async void, so a failed navigation is not reported to any caller.
    /// </summary>
    private async void PreviousIcon_OnTapped(object sender, TappedEventArgs e)
    {
        // A set command replaces the default navigation even when CanExecute is false; the tap
        // then does nothing.
        if (PreviousCommand != null)
        {
            if (PreviousCommand.CanExecute(null))
                PreviousCommand.Execute(null);
            return;
        }

        // Shell navigation to ".." goes one level back. Without a Shell, the page is popped only
        // when it is not the root, so a root page stays put.
        if (Shell.Current != null)
            await Shell.Current.GoToAsync("..");
        else if (Navigation.NavigationStack.Count > 1)
            await Navigation.PopAsync();
    }
}
