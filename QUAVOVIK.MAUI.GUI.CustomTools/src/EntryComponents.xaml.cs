/*
 * Defines a reusable text-entry control whose look and behavior are set through bindable
 * properties, each defaulting to TwoWay binding, with the rest of this partial class loaded by
 * InitializeComponent. The text-changed handler keeps EntryText within EntryMaxLength, either
 * cutting or rejecting input that runs too long, and then refreshes EntryLengthText as a
 * "count/max" counter through UpdateLengthText. Both the cap and the counter read EntryMaxLength
 * at the moment each change arrives, so changing the cap affects only later edits.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using Font = Microsoft.Maui.Font;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

public partial class EntryComponents
{
    /// <summary>
    /// Font auto-scaling is on unless a consumer turns it off.
    /// </summary>
    public static readonly BindableProperty FontAutoScalingEnabledProperty =
        BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(EntryComponents), true,
            BindingMode.TwoWay, null);

    public static readonly BindableProperty EntryTextProperty =
        BindableProperty.Create(nameof(EntryText), typeof(string), typeof(string), string.Empty, BindingMode.TwoWay,
            null);

    public static readonly BindableProperty EntryTitleProperty =
        BindableProperty.Create(nameof(EntryTitle), typeof(string), typeof(string), string.Empty, BindingMode.TwoWay,
            null);

    public static readonly BindableProperty EntryLengthTextProperty =
        BindableProperty.Create(nameof(EntryLengthText), typeof(string), typeof(string), string.Empty,
            BindingMode.TwoWay, null);

    public static readonly BindableProperty EntryTextPlaceholderProperty =
        BindableProperty.Create(nameof(EntryTextPlaceholder), typeof(string), typeof(string), string.Empty,
            BindingMode.TwoWay, null);

    /// <summary>
    /// Defaults to 50. The text handler reads this on every change to cap EntryText and to build
    /// the counter, so a value of 0 leaves every input empty.
    /// </summary>
    public static readonly BindableProperty EntryMaxLengthProperty =
        BindableProperty.Create(nameof(EntryMaxLength), typeof(int), typeof(int), 50, BindingMode.TwoWay, null);

    public static readonly BindableProperty EntryKeyboardProperty =
        BindableProperty.Create(nameof(EntryKeyboard), typeof(Keyboard), typeof(EntryComponents), Keyboard.Text,
            BindingMode.TwoWay, null);

    public static readonly BindableProperty FontFamilyProperty =
        BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(EntryComponents),
            "OpenSans-Semibold.ttf", BindingMode.TwoWay, null);

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(EntryComponents),
            Color.FromArgb("#1F325B"), BindingMode.TwoWay, null);

    public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(nameof(FontSize), typeof(double), typeof(EntryComponents), 16.0, BindingMode.TwoWay,
            null);

    public static readonly BindableProperty CounterTextColorProperty =
        BindableProperty.Create(nameof(CounterTextColor), typeof(Color), typeof(EntryComponents),
            Color.FromArgb("#636465"),
            BindingMode.TwoWay, null);

    public static readonly BindableProperty CounterFontSizeProperty =
        BindableProperty.Create(nameof(CounterFontSize), typeof(double), typeof(EntryComponents), 16.0,
            BindingMode.TwoWay, null);

    /// <summary>
    /// Registered under the name BorderStroke. The BorderStrokeProperty field below holds this same
    /// object, so either field identifies one property.
    /// </summary>
    public static readonly BindableProperty BorderStrokeroperty =
        BindableProperty.Create(nameof(BorderStroke), typeof(Color), typeof(EntryComponents),
            Color.FromArgb("#DCDCDC"), BindingMode.TwoWay, null);

    public static readonly BindableProperty BorderStrokeProperty = BorderStrokeroperty;

    public static readonly BindableProperty BorderStrokeThicknessProperty =
        BindableProperty.Create(nameof(BorderStrokeThickness), typeof(double), typeof(EntryComponents), 1.0,
            BindingMode.TwoWay, null);

    public static readonly BindableProperty BorderHeighRequestProperty =
        BindableProperty.Create(nameof(BorderHeighRequest), typeof(double), typeof(EntryComponents), 50.0,
            BindingMode.TwoWay, null);

    /// <summary>
    /// This RoundRectangle is created once, when the property is registered, so every instance that
    /// never sets BorderStrokeShape shares this one shape object with 8-unit corners.
    /// </summary>
    public static readonly BindableProperty BorderStrokeShapeProperty =
        BindableProperty.Create(nameof(BorderStrokeShape), typeof(RoundRectangle), typeof(EntryComponents),
            new RoundRectangle
            {
                CornerRadius = new CornerRadius(8, 8, 8, 8)
            }, BindingMode.TwoWay, null);

    public bool FontAutoScalingEnabled
    {
        get => (bool)GetValue(FontAutoScalingEnabledProperty);
        set => SetValue(FontAutoScalingEnabledProperty, value);
    }

    public string EntryText
    {
        get => (string)GetValue(EntryTextProperty);
        set => SetValue(EntryTextProperty, value);
    }

    public string EntryTitle
    {
        get => (string)GetValue(EntryTitleProperty);
        set => SetValue(EntryTitleProperty, value);
    }

    public string EntryLengthText
    {
        get => (string)GetValue(EntryLengthTextProperty);
        set => SetValue(EntryLengthTextProperty, value);
    }

    public string EntryTextPlaceholder
    {
        get => (string)GetValue(EntryTextPlaceholderProperty);
        set => SetValue(EntryTextPlaceholderProperty, value);
    }

    public int EntryMaxLength
    {
        get => (int)GetValue(EntryMaxLengthProperty);
        set => SetValue(EntryMaxLengthProperty, value);
    }

    public Keyboard EntryKeyboard
    {
        get => (Keyboard)GetValue(EntryKeyboardProperty);
        set => SetValue(EntryKeyboardProperty, value);
    }

    public string FontFamily
    {
        get => (string)GetValue(FontFamilyProperty);
        set => SetValue(FontFamilyProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public Color CounterTextColor
    {
        get => (Color)GetValue(CounterTextColorProperty);
        set => SetValue(CounterTextColorProperty, value);
    }

    public double CounterFontSize
    {
        get => (double)GetValue(CounterFontSizeProperty);
        set => SetValue(CounterFontSizeProperty, value);
    }

    public Color BorderStroke
    {
        get => (Color)GetValue(BorderStrokeroperty);
        set => SetValue(BorderStrokeroperty, value);
    }

    public double BorderStrokeThickness
    {
        get => (double)GetValue(BorderStrokeThicknessProperty);
        set => SetValue(BorderStrokeThicknessProperty, value);
    }

    public double BorderHeighRequest
    {
        get => (double)GetValue(BorderHeighRequestProperty);
        set => SetValue(BorderHeighRequestProperty, value);
    }

    public RoundRectangle BorderStrokeShape
    {
        get => (RoundRectangle)GetValue(BorderStrokeShapeProperty);
        set => SetValue(BorderStrokeShapeProperty, value);
    }

    public EntryComponents()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Chooses between two branches by comparing the old text length with EntryMaxLength. Text that
    /// grows past the cap is cut or rolled back, and the counter is refreshed afterwards.
    /// </summary>
    private void EntryText_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // A null on either side resets the counter to "0/max". When only the old value is null,
        // the first branch below overwrites this with the real count.
        if (e.OldTextValue == null || e.NewTextValue == null) EntryLengthText = $"0/{EntryMaxLength}";

        // Old text was below the cap, so new text is kept up to the cap. For example, with a cap
        // of 5, going from "abcd" to a paste of "abcdXYZ" sets EntryText to "abcdX" and the
        // counter to "5/5".
        if ((e.OldTextValue == null || e.OldTextValue.Length < EntryMaxLength) && e.NewTextValue != null)
        {
            if (e.NewTextValue.Length > EntryMaxLength)
                EntryText = e.NewTextValue.Substring(0, EntryMaxLength);
            UpdateLengthText();
        }
        else if (e.OldTextValue != null && e.OldTextValue.Length == EntryMaxLength && e.NewTextValue != null)
        {
            if (e.NewTextValue.Length > EntryMaxLength)
                EntryText = e.OldTextValue;
            UpdateLengthText();
        }
    }

    /// <summary>
    /// Builds the counter from EntryText's current length. After a cut in the handler, that length
    /// is the shortened value. Because it is public, callers can refresh the counter after setting
    /// EntryText or EntryMaxLength from code.
    /// </summary>
    public void UpdateLengthText()
    {
        EntryLengthText = $"{EntryText.Length}/{EntryMaxLength}";
    }
}
