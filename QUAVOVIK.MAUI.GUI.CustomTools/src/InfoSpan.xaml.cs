/*
 * Code-behind of a label with an info icon that reacts to taps. A tap goes to Command when one is
 * set, and otherwise opens a message popup with HelpText, HelpTitle and an OK button through
 * PopupGenerator. HorizontalTextAlignment is not bound in XAML; its change callback moves the
 * named InfoGrid instead.
 */
using System.Windows.Input;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

/// <summary>
/// A text followed by an info icon. A tap runs Command when one is set, else shows HelpText in a MessagePopup
/// (as HelpButton does).
/// </summary>
public partial class InfoSpan : ContentView
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(InfoSpan), string.Empty);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(InfoSpan), null);

    public static readonly BindableProperty HelpTextProperty =
        BindableProperty.Create(nameof(HelpText), typeof(string), typeof(InfoSpan), string.Empty);

    public static readonly BindableProperty HelpTitleProperty =
        BindableProperty.Create(nameof(HelpTitle), typeof(string), typeof(InfoSpan), string.Empty);

    public static readonly BindableProperty HelpOkButtonTextProperty =
        BindableProperty.Create(nameof(HelpOkButtonText), typeof(string), typeof(InfoSpan), string.Empty);

    public static readonly BindableProperty TextStyleProperty =
        BindableProperty.Create(nameof(TextStyle), typeof(Style), typeof(InfoSpan), null);

    /// <summary>
    /// MAUI calls propertyChanged only on a real change, so the default Start never reaches
    /// InfoGrid through the callback and the grid keeps its XAML layout until another value is set.
    /// </summary>
    public static readonly BindableProperty HorizontalTextAlignmentProperty =
        BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(InfoSpan), TextAlignment.Start,
            propertyChanged: HorizontalTextAlignmentChanged);

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public string HelpText
    {
        get => (string)GetValue(HelpTextProperty);
        set => SetValue(HelpTextProperty, value);
    }

    public string HelpTitle
    {
        get => (string)GetValue(HelpTitleProperty);
        set => SetValue(HelpTitleProperty, value);
    }

    public string HelpOkButtonText
    {
        get => (string)GetValue(HelpOkButtonTextProperty);
        set => SetValue(HelpOkButtonTextProperty, value);
    }

    public Style TextStyle
    {
        get => (Style)GetValue(TextStyleProperty);
        set => SetValue(TextStyleProperty, value);
    }

    public TextAlignment HorizontalTextAlignment
    {
        get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
        set => SetValue(HorizontalTextAlignmentProperty, value);
    }

    public InfoSpan()
    {
        InitializeComponent();
    }

    private static void HorizontalTextAlignmentChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Guards the cast, because the static callback receives the bindable only as a
        // BindableObject.
        if (bindable is InfoSpan infoSpan)
        {
            // Center maps to Center and End to End, while Start and any other value, such as
            // Justify, fall back to Start.
            infoSpan.InfoGrid.HorizontalOptions = (TextAlignment)newValue switch
            {
                TextAlignment.Center => LayoutOptions.Center,
                TextAlignment.End => LayoutOptions.End,
                _ => LayoutOptions.Start
            };
        }
    }

    /// <summary>
    /// Being async void, any exception from the popup is not returned to a caller and reaches the
    /// synchronization context instead.
    /// </summary>
    private async void InfoSpan_OnTapped(object sender, TappedEventArgs e)
    {
        // A set Command takes priority: the method returns even when CanExecute is false, so
        // HelpText is then never shown.
        if (Command != null)
        {
            if (Command.CanExecute(null))
                Command.Execute(null);
            return;
        }

        // With no help text and no command, a tap does nothing.
        if (string.IsNullOrEmpty(HelpText))
            return;

        // The alert level is sent as the enum's name, and an empty HelpOkButtonText falls back to
        // the label "Ok".
        await PopupGenerator.Show(new MessagePopup(HelpText,
            EnumAlertLevel.Info.ToString(),
            true,
            string.IsNullOrEmpty(HelpOkButtonText) ? "Ok" : HelpOkButtonText,
            title: HelpTitle));
    }
}
