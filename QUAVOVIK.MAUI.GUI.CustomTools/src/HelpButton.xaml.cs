/*
 * Shows a help message in a popup when this view is tapped. Three string bindable properties, each
 * defaulting to empty and binding two-way, hold the message, the confirm button label and the
 * popup title. The tap handler reads them at tap time and passes them to PopupGenerator.Show
 * inside a MessagePopup.
 */
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using MauiPopup;
using MauiPopup.Views;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

public partial class HelpButton : ContentView
{
    public static readonly BindableProperty HelpTextProperty = BindableProperty.Create(nameof(HelpText),
        typeof(string),
        typeof(HelpButton),
        string.Empty,
        BindingMode.TwoWay);

    public static readonly BindableProperty HelpOkButtonTextProperty = BindableProperty.Create(nameof(HelpOkButtonText),
        typeof(string),
        typeof(HelpButton),
        string.Empty,
        BindingMode.TwoWay);
    
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title),
        typeof(string),
        typeof(HelpButton),
        string.Empty,
        BindingMode.TwoWay);

    public string HelpText
    {
        get => (string)GetValue(HelpTextProperty);
        set => SetValue(HelpTextProperty, value);
    }

    public string HelpOkButtonText
    {
        get => (string)GetValue(HelpOkButtonTextProperty);
        set => SetValue(HelpOkButtonTextProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public HelpButton()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The values are set before the XAML loads, but the tap handler reads them on every tap, so
    /// later changes still show up.
    /// </summary>
    public HelpButton(string helpText, string helpOkButtonText, string title)
    {
        HelpText = helpText;
        HelpOkButtonText = helpOkButtonText;
        Title = title;
        InitializeComponent();
    }

    private async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        // A null or empty button label falls back to "Ok", so an unset property still gives a
        // labelled button. The alert level is passed as its enum name, "Info".
        await PopupGenerator.Show(new MessagePopup(HelpText,
            EnumAlertLevel.Info.ToString(),
            true,
            string.IsNullOrEmpty(HelpOkButtonText) ? "Ok" : HelpOkButtonText,
            title: Title));
    }
}
