/*
 * A MAUI content view that slides a primary action button up from below the screen and back down,
 * exposing bindable text, command, enabled, background colour, style and font auto-scaling
 * properties. The constructor parks the panel transparent and 100 units lower, then builds a
 * default button style. Show and Hide share one visibility flag, so repeated calls do nothing
 * until the other one runs. InitPrimaryButton runs at construction and again whenever
 * FontAutoScalingEnabled changes. It installs its own style only while no caller-supplied style
 * has replaced it.
 */
using System.CodeDom.Compiler;
using System.Windows.Input;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

public partial class StickyButton : ContentView
{

    /// <summary>
    /// Defaults to white; the default button style built below sets its own background colour on
    /// the button itself.
    /// </summary>
    public static readonly BindableProperty BackgroundColorProperty =
        BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(StickyButton), Color.FromArgb("#FFFFFF"));

    public static readonly BindableProperty PrimaryButtonStyleProperty =
        BindableProperty.Create(nameof(PrimaryButtonStyle), typeof(Style), typeof(StickyButton), propertyChanged: PropertyPrimaryButtonChanged);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(StickyButton), string.Empty);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(StickyButton), null);

    public static readonly BindableProperty IsEnabledProperty =
        BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(StickyButton), true);

    /// <summary>
    /// Each change rebuilds the default style so the new value reaches the button's
    /// FontAutoScalingEnabled setter.
    /// </summary>
    public static readonly BindableProperty FontAutoScalingEnabledProperty =
        BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(StickyButton), false, propertyChanged: (bindable, oldvalue, newvalue) => ((StickyButton)bindable).InitPrimaryButton());

    public Color BackgroundColor
    {
        get { return (Color)GetValue(BackgroundColorProperty); }
        set { SetValue(BackgroundColorProperty, value); }
    }

    public Style PrimaryButtonStyle
    {
        get { return (Style)GetValue(PrimaryButtonStyleProperty); }
        set { SetValue(PrimaryButtonStyleProperty, value); }
    }

    public string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }

    public bool IsEnabled
    {
        get { return (bool)GetValue(IsEnabledProperty); }
        set { SetValue(IsEnabledProperty, value); }
    }

    public bool FontAutoScalingEnabled
    {
        get { return (bool)GetValue(FontAutoScalingEnabledProperty); }
        set { SetValue(FontAutoScalingEnabledProperty, value); }
    }

    /// <summary>
    /// True from the start of Show until the start of Hide; it guards both methods and lets Hide
    /// detect a Show that arrives during its animation.
    /// </summary>
    private bool _isConfirmStackLayoutVisible = false;

    /// <summary>
    /// The style last built by InitPrimaryButton, kept so a later call can tell its own style from
    /// one a caller assigned.
    /// </summary>
    private Style _defaultPrimaryButtonStyle;

    public StickyButton()
    {
        InitializeComponent();
        // Starts fully transparent and shifted 100 units down, matching the end position of Hide,
        // so Show can animate in from there.
        StickyButtonContentView.Opacity = 0;
        StickyButtonContentView.TranslateTo(0, 100, 1);
        InitPrimaryButton();
    }

    public async void Show()
    {
        if (!_isConfirmStackLayoutVisible)
        {
            _isConfirmStackLayoutVisible = true;
            StickyButtonContentView.IsVisible = true;
            // The fade is not awaited, so it runs alongside the 500 ms slide and both finish
            // together.
            StickyButtonContentView.FadeTo(1, 500);
            await StickyButtonContentView.TranslateTo(0, 0, 500);
        }
    }

    public async void Hide()
    {
        if (_isConfirmStackLayoutVisible)
        {
            _isConfirmStackLayoutVisible = false;
            StickyButtonContentView.FadeTo(0, 500);
            await StickyButtonContentView.TranslateTo(0, 100, 500);
            // The flag is checked again after the await: if Show ran during the slide-out, the
            // panel stays visible and Show's own animation takes over.
            if (!_isConfirmStackLayoutVisible)
                StickyButtonContentView.IsVisible = false;
        }
    }

    /// <summary>
    /// Invoked after PrimaryButtonStyle changes, including when InitPrimaryButton assigns its
    /// default style; it writes the incoming value back to the same property.
    /// </summary>
    static void PropertyPrimaryButtonChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is StickyButton stickyButton)
        {
            stickyButton.PrimaryButtonStyle = (Style)newvalue;
            
        }
    }

    /// <summary>
    /// Builds the default button look, then installs it only if no style is set or the current one
    /// is the previously generated default. For example, once a caller sets its own style, toggling
    /// FontAutoScalingEnabled leaves that style untouched.
    /// </summary>
    void InitPrimaryButton()
    {
        var baseStyle = new Style(typeof(Button))
        {
            Setters =
            {
               new Setter
                {
                    Property = Button.BackgroundColorProperty,
                    Value = Color.FromArgb("#1F325B")
                },
                new Setter
                {
                    Property = Button.CornerRadiusProperty,
                    Value = 8
                },
                new Setter
                {
                    Property = Button.FontSizeProperty,
                    Value = Device.GetNamedSize(NamedSize.Small, typeof(Button))
                },
                new Setter
                {
                    Property = Button.PaddingProperty,
                    Value = new Thickness(0, 15, 0, 15)
                },
                new Setter
                {
                    Property = Button.FontFamilyProperty,
                    Value = "OpenSansSemibold"
                },
                new Setter
                {
                    Property = Button.FontAutoScalingEnabledProperty,
                    Value = FontAutoScalingEnabled
                }
            }
        };

        // The reference comparison with _defaultPrimaryButtonStyle lets each rebuild replace its
        // own earlier style while any other style is kept.
        if (PrimaryButtonStyle is null || PrimaryButtonStyle == _defaultPrimaryButtonStyle)
        {
            // Inherits background, corner radius, font size, padding and font family from
            // baseStyle and adds text colour, full opacity and the visual states.
            var prButtonStyle = new Style(typeof(Button))
            {
                BasedOn = baseStyle
            };

            prButtonStyle.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = Colors.White
            });
            prButtonStyle.Setters.Add(new Setter
            {
                Property = Button.OpacityProperty,
                Value = 1
            });
            prButtonStyle.Setters.Add(new Setter
            {
                Property = Button.FontAutoScalingEnabledProperty,
                Value = FontAutoScalingEnabled
            });
            // Disabled keeps the normal background and white text but drops opacity to 0.4. Normal
            // and PointerOver carry no setters, so in those states the style's own values, such as
            // opacity 1, apply.
            prButtonStyle.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = new VisualStateGroupList
                        {
                            new VisualStateGroup
                            {
                                Name = "CommonStates",
                                States =
                                {
                                    new VisualState
                                    {
                                        Name = "Normal",
                                    },
                                    new VisualState
                                    {
                                        Name="Disabled",
                                        Setters =
                                        {
                                            new Setter
                                            {
                                                Property = Button.BackgroundColorProperty,
                                                Value = Color.FromArgb("#1F325B"),
                                            },
                                            new Setter
                                            {
                                                Property = Button.TextColorProperty,
                                                Value = Colors.White,
                                            },
                                            new Setter
                                            {
                                                Property = Button.OpacityProperty,
                                                Value = 0.4,
                                            },
                                        }
                                    },
                                    new VisualState
                                    {
                                        Name="PointerOver",
                                    }
                                }
                            }
                        }
            });


            // Recorded before the assignment so the next InitPrimaryButton call sees this style as
            // its own and may rebuild it.
            _defaultPrimaryButtonStyle = prButtonStyle;
            PrimaryButtonStyle = prButtonStyle;
        }
    }
}
