/*
 * Shows a confirmation popup that lists key-value pairs as bulleted lines under an optional
 * message, and closes with true or false depending on which button was pressed. The constructor
 * first loads the XAML and fills in default button styles. It then hands the title, message, icon
 * flag and button texts to a view model that becomes the binding context, and builds the message
 * label and bullet rows in code. Styling comes from bindable properties whose values are copied
 * into the built controls at construction time, so they shape the content only as they stand when
 * the constructor reads them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using QUAVOVIK.MAUI.GUI.CustomTools.ViewModels;
using MauiPopup;
using MauiPopup.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

public partial class SafetyConfirmationPopup : BasePopupPage
{
    /// <summary>
    /// Built once in the constructor and also set as BindingContext, so the XAML's bindings for
    /// title, message, icon visibility and button texts read from this instance.
    /// </summary>
    private readonly SafetyConfirmationPopupViewModel _viewModel;

    #region Properties

    /// <summary>
    /// Each property below is a thin wrapper over the BindableProperty of the same name declared
    /// further down; reads and writes go through GetValue and SetValue, so values from XAML,
    /// styles, bindings and code share one store.
    /// </summary>
    public Color BackgroundColor
    {
        get => (Color)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }

    /// <summary>
    /// Copied into the message label, every bullet label and span, and both default button styles
    /// when those are built; a later change does not reach controls or styles that already exist.
    /// </summary>
    public bool FontAutoScalingEnabled
    {
        get => (bool)GetValue(FontAutoScalingEnabledProperty);
        set => SetValue(FontAutoScalingEnabledProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public int BorderThickness
    {
        get => (int)GetValue(BorderThicknessProperty);
        set => SetValue(BorderThicknessProperty, value);
    }

    /// <summary>
    /// Holds the custom icon source; the constructor assigns it only when a non-empty icon argument
    /// is passed, otherwise it keeps its empty default.
    /// </summary>
    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public double IconWidth
    {
        get => (double)GetValue(IconWidthProperty);
        set => SetValue(IconWidthProperty, value);
    }

    public double IconHeight
    {
        get => (double)GetValue(IconHeightProperty);
        set => SetValue(IconHeightProperty, value);
    }

    public FontAttributes TitleFontAttributes
    {
        get => (FontAttributes)GetValue(TitleFontAttributesProperty);
        set => SetValue(TitleFontAttributesProperty, value);
    }

    public string TitleFontFamily
    {
        get => (string)GetValue(TitleFontFamilyProperty);
        set => SetValue(TitleFontFamilyProperty, value);
    }

    public Color TitleTextColor
    {
        get => (Color)GetValue(TitleTextColorProperty);
        set => SetValue(TitleTextColorProperty, value);
    }

    public double TitleFontSize
    {
        get => (double)GetValue(TitleFontSizeProperty);
        set => SetValue(TitleFontSizeProperty, value);
    }

    public FontAttributes MessageFontAttributes
    {
        get => (FontAttributes)GetValue(MessageFontAttributesProperty);
        set => SetValue(MessageFontAttributesProperty, value);
    }

    public string MessageFontFamily
    {
        get => (string)GetValue(MessageFontFamilyProperty);
        set => SetValue(MessageFontFamilyProperty, value);
    }

    public Color MessageTextColor
    {
        get => (Color)GetValue(MessageTextColorProperty);
        set => SetValue(MessageTextColorProperty, value);
    }

    public double MessageFontSize
    {
        get => (double)GetValue(MessageFontSizeProperty);
        set => SetValue(MessageFontSizeProperty, value);
    }

    /// <summary>
    /// Fill of the small dot drawn beside each dictionary entry.
    /// </summary>
    public Color BulletColor
    {
        get => (Color)GetValue(BulletColorProperty);
        set => SetValue(BulletColorProperty, value);
    }

    public FontAttributes LabelFontAttributes
    {
        get => (FontAttributes)GetValue(LabelFontAttributesProperty);
        set => SetValue(LabelFontAttributesProperty, value);
    }

    public string LabelFontFamily
    {
        get => (string)GetValue(LabelFontFamilyProperty);
        set => SetValue(LabelFontFamilyProperty, value);
    }

    public Color LabelTextColor
    {
        get => (Color)GetValue(LabelTextColorProperty);
        set => SetValue(LabelTextColorProperty, value);
    }

    public double LabelFontSize
    {
        get => (double)GetValue(LabelFontSizeProperty);
        set => SetValue(LabelFontSizeProperty, value);
    }

    public FontAttributes ValueFontAttributes
    {
        get => (FontAttributes)GetValue(ValueFontAttributesProperty);
        set => SetValue(ValueFontAttributesProperty, value);
    }

    public string ValueFontFamily
    {
        get => (string)GetValue(ValueFontFamilyProperty);
        set => SetValue(ValueFontFamilyProperty, value);
    }

    public Color ValueTextColor
    {
        get => (Color)GetValue(ValueTextColorProperty);
        set => SetValue(ValueTextColorProperty, value);
    }

    public double ValueFontSize
    {
        get => (double)GetValue(ValueFontSizeProperty);
        set => SetValue(ValueFontSizeProperty, value);
    }

    /// <summary>
    /// Null by default; InitButtonStyles replaces a null value with a generated style, so a style
    /// already present at that point is kept.
    /// </summary>
    public Style PrimaryButtonStyle
    {
        get => (Style)GetValue(PrimaryButtonStyleProperty);
        set => SetValue(PrimaryButtonStyleProperty, value);
    }

    public Style SecondaryButtonStyle
    {
        get => (Style)GetValue(SecondaryButtonStyleProperty);
        set => SetValue(SecondaryButtonStyleProperty, value);
    }


    /// <summary>
    /// These defaults are what the constructor sees when it builds labels and button styles, unless
    /// the XAML sets these properties during InitializeComponent.
    /// </summary>
    public static readonly BindableProperty BackgroundColorProperty =
        BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(SafetyConfirmationPopup), Color.FromArgb("#FFFFFF"));

    public static readonly BindableProperty FontAutoScalingEnabledProperty =
        BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(SafetyConfirmationPopup), false);

    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SafetyConfirmationPopup), Color.FromArgb("#DCDCDC"));

    public static readonly BindableProperty BorderThicknessProperty =
        BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(SafetyConfirmationPopup), 1);

    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(SafetyConfirmationPopup), string.Empty);

    public static readonly BindableProperty IconWidthProperty =
        BindableProperty.Create(nameof(IconWidth), typeof(double), typeof(SafetyConfirmationPopup), 30.0);

    public static readonly BindableProperty IconHeightProperty =
        BindableProperty.Create(nameof(IconHeight), typeof(double), typeof(SafetyConfirmationPopup), 30.0);

    public static readonly BindableProperty TitleFontAttributesProperty =
        BindableProperty.Create(nameof(TitleFontAttributes), typeof(FontAttributes), typeof(SafetyConfirmationPopup), FontAttributes.None);

    public static readonly BindableProperty TitleFontFamilyProperty =
        BindableProperty.Create(nameof(TitleFontFamily), typeof(string), typeof(SafetyConfirmationPopup), "OpenSans-Semibold.ttf");

    public static readonly BindableProperty TitleTextColorProperty =
        BindableProperty.Create(nameof(TitleTextColor), typeof(Color), typeof(SafetyConfirmationPopup), Color.FromArgb("#1F325B"));

    public static readonly BindableProperty TitleFontSizeProperty =
        BindableProperty.Create(nameof(TitleFontSize), typeof(double), typeof(SafetyConfirmationPopup), 22.0);

    public static readonly BindableProperty MessageFontAttributesProperty =
        BindableProperty.Create(nameof(MessageFontAttributes), typeof(FontAttributes), typeof(SafetyConfirmationPopup), FontAttributes.None);

    public static readonly BindableProperty MessageFontFamilyProperty =
        BindableProperty.Create(nameof(MessageFontFamily), typeof(string), typeof(SafetyConfirmationPopup), "OpenSans-Regular.ttf");

    public static readonly BindableProperty MessageTextColorProperty =
        BindableProperty.Create(nameof(MessageTextColor), typeof(Color), typeof(SafetyConfirmationPopup), Color.FromArgb("#636465"));

    public static readonly BindableProperty MessageFontSizeProperty =
        BindableProperty.Create(nameof(MessageFontSize), typeof(double), typeof(SafetyConfirmationPopup), 16.0);

    public static readonly BindableProperty BulletColorProperty =
        BindableProperty.Create(nameof(BulletColor), typeof(Color), typeof(SafetyConfirmationPopup), Color.FromArgb("#636465"));

    public static readonly BindableProperty LabelFontAttributesProperty =
        BindableProperty.Create(nameof(LabelFontAttributes), typeof(FontAttributes), typeof(SafetyConfirmationPopup), FontAttributes.None);

    public static readonly BindableProperty LabelFontFamilyProperty =
        BindableProperty.Create(nameof(LabelFontFamily), typeof(string), typeof(SafetyConfirmationPopup), "OpenSans-Regular.ttf");

    public static readonly BindableProperty LabelTextColorProperty =
        BindableProperty.Create(nameof(LabelTextColor), typeof(Color), typeof(SafetyConfirmationPopup), Color.FromArgb("#636465"));

    public static readonly BindableProperty LabelFontSizeProperty =
        BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(SafetyConfirmationPopup), 16.0);

    /// <summary>
    /// Value text defaults to bold while key text does not, which sets the value apart from its key
    /// inside the same label.
    /// </summary>
    public static readonly BindableProperty ValueFontAttributesProperty =
        BindableProperty.Create(nameof(ValueFontAttributes), typeof(FontAttributes), typeof(SafetyConfirmationPopup), FontAttributes.Bold);

    public static readonly BindableProperty ValueFontFamilyProperty =
        BindableProperty.Create(nameof(ValueFontFamily), typeof(string), typeof(SafetyConfirmationPopup), "OpenSans-Regular.ttf");

    public static readonly BindableProperty ValueTextColorProperty =
        BindableProperty.Create(nameof(ValueTextColor), typeof(Color), typeof(SafetyConfirmationPopup), Color.FromArgb("#1F325B"));

    public static readonly BindableProperty ValueFontSizeProperty =
        BindableProperty.Create(nameof(ValueFontSize), typeof(double), typeof(SafetyConfirmationPopup), 16.0);

    /// <summary>
    /// No default style; propertyChanged registers PropertyPrimaryButtonChanged to run whenever
    /// this value changes, including the assignment made by InitButtonStyles.
    /// </summary>
    public static readonly BindableProperty PrimaryButtonStyleProperty =
        BindableProperty.Create(nameof(PrimaryButtonStyle), typeof(Style), typeof(SafetyConfirmationPopup), null, propertyChanged: PropertyPrimaryButtonChanged);

    public static readonly BindableProperty SecondaryButtonStyleProperty =
        BindableProperty.Create(nameof(SecondaryButtonStyle), typeof(Style), typeof(SafetyConfirmationPopup), null, propertyChanged: PropertySecondaryButtonChanged);

    #endregion
    /// <summary>
    /// Only title and safetyDictionary are required; message, icon and both button texts default to
    /// empty strings. An empty icon keeps the XAML's default icon, and every argument except
    /// safetyDictionary and icon goes to the view model.
    /// </summary>
    public SafetyConfirmationPopup(
        string title,
        Dictionary<string, string> safetyDictionary,
        string message = "",
        bool isIconVisible = true,
        string icon = "",
        string okButtonText = "",
        string cancelButtonText = "")
    {
        // Must run first: it creates PopupIcon, CustomizedIcon and MessageStackLayout, which the
        // steps below use, and may set bindable properties that those steps read.
        InitializeComponent();
        // Runs before the message and list are built and reads FontAutoScalingEnabled as it stands
        // now, so the button styles carry that value from here on.
        InitButtonStyles();
    
        _viewModel = new SafetyConfirmationPopupViewModel(
            title,
            message,
            isIconVisible,
            okButtonText,
            cancelButtonText);
    
        // Bindings declared in the XAML resolve against the view model from this point.
        BindingContext = _viewModel;
    
        // A non-empty icon swaps the built-in PopupIcon for CustomizedIcon and stores the source
        // in Icon; with an empty string both controls keep their XAML visibility.
        if (!string.IsNullOrEmpty(icon))
        {
            PopupIcon.IsVisible = false;
            Icon = icon;
            CustomizedIcon.IsVisible = true;
        }
        // The message is rendered here as a wrapping label as well as being passed to the view
        // model. It is added before the list so it appears above the bullet rows. Its font and
        // color are read once from the Message properties with no binding, so later changes to
        // them do not restyle it.
        if (!string.IsNullOrEmpty(message))
        {
            var label = new Label
            {
                Text = message,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 0,
                FontSize = MessageFontSize,
                FontAttributes = MessageFontAttributes,
                FontFamily = MessageFontFamily,
                Margin = new Thickness(0, 0, 0, 10),
                TextColor = MessageTextColor,
                FontAutoScalingEnabled = FontAutoScalingEnabled
            };
            MessageStackLayout.Children.Add(label);
        }
        // Appends one bullet row per entry after the message label; a null or empty dictionary
        // adds nothing.
        AddList(safetyDictionary);

    }

    /// <summary>
    /// Builds, for each key-value pair, a two-column grid with a dot in the Auto column and a
    /// formatted label in the Star column, and appends it to MessageStackLayout. For an entry
    /// ("Voltage", "230 V") the label reads "Voltage 230 V": the key styled by the Label
    /// properties, the value by the Value properties. Rows follow the dictionary's enumeration
    /// order.
    /// </summary>
    private void AddList(Dictionary<string, string> parameters)
    {
        // Returning early on null or empty input means no rows and no stray layouts are added.
        if (parameters == null || parameters.Count == 0)
        {
            return;
        }

        foreach (var item in parameters)
        {
            // A top margin of 5 separates consecutive rows; the Auto column takes just the
            // bullet's width and the Star column gives the text the remaining width so it can
            // wrap.
            var mainGrid = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 5, 0, 0),
                RowSpacing = 10,
            };

            // The dot sits at the top of the row and is pushed down by half the label font size,
            // for example 16 / 2 = 8 with the defaults. This lines it up near the first text line
            // rather than the centre of a wrapped label.
            var bullet = new Ellipse
            {
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 5, HeightRequest = 5,
                StrokeThickness = 0,
                Margin = new Thickness(0, LabelFontSize / 2, 0, 0),
                Fill = BulletColor
            };

            var keySpan = new Span
            {
                TextColor = LabelTextColor,
                FontFamily = LabelFontFamily,
                FontAttributes = LabelFontAttributes,
                FontSize = LabelFontSize,
                FontAutoScalingEnabled = FontAutoScalingEnabled,
            };
            // Binds to the boxed KeyValuePair so the span shows the entry's Key; the pair raises
            // no change notifications, so the text stays as first set.
            keySpan.SetBinding(Span.TextProperty, new Binding("Key", source: item));

            var valueSpan = new Span
            {
                TextColor = ValueTextColor,
                FontFamily = ValueFontFamily,
                FontAttributes = ValueFontAttributes,
                FontSize = ValueFontSize,
                FontAutoScalingEnabled = FontAutoScalingEnabled,
            };
            // The same binding approach shows the entry's Value.
            valueSpan.SetBinding(Span.TextProperty, new Binding("Value", source: item));

            // Key, a single space and value are spans in one label so they wrap together as one
            // paragraph; the space span gets LabelFontSize so the gap scales with the key text.
            var safetyLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                FontAutoScalingEnabled = FontAutoScalingEnabled,
                Margin = new Thickness(5, 0, 0, 0),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        keySpan,
                        new Span { Text = " ", FontSize = LabelFontSize },
                        valueSpan,
                    },
                }
            };

            // The bullet goes in column 0 and the text in column 1, both in the grid's single
            // implicit row.
            mainGrid.Children.Add(bullet);
            Grid.SetColumn(bullet, 0);

            mainGrid.Children.Add(safetyLabel);
            Grid.SetColumn(safetyLabel, 1);

            // Each grid is appended after whatever MessageStackLayout already holds, including the
            // message label.
            MessageStackLayout.Children.Add(mainGrid);
        }
    }

    /// <summary>
    /// Creates default primary and secondary button styles only for slots that are still null. Both
    /// are based on one shared style for background, corner radius, font size, padding, font family
    /// and auto scaling. Values are captured now, so a later change to FontAutoScalingEnabled does
    /// not update these styles.
    /// </summary>
    private void InitButtonStyles()
    {
        var sharedButtonStyle = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#1F325B") },
                new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
                new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) },
                new Setter { Property = Button.PaddingProperty, Value = new Thickness(0, 15, 0, 15) },
                new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansSemibold" },
                new Setter { Property = Button.FontAutoScalingEnabledProperty, Value = FontAutoScalingEnabled }
            },
        };

        // Primary style: white text on the shared dark background, with a Disabled visual state
        // that drops opacity to 0.4.
        if (PrimaryButtonStyle == null)
        {
            var primaryButtonStyle = new Style(typeof(Button))
            {
                BasedOn = sharedButtonStyle
            };
            primaryButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Colors.White });
            primaryButtonStyle.Setters.Add(new Setter { Property = OpacityProperty, Value = 1 });
            // The visual state groups are set through a style setter, so every button using this
            // style gets them. Normal and PointerOver have no setters, so in those states the
            // style's own setters apply, which restores opacity 1 after leaving Disabled.
            primaryButtonStyle.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = new VisualStateGroupList
                {
                    new VisualStateGroup
                    {
                        // The group must be named CommonStates for the control's built-in state
                        // changes, such as Disabled, to match it.
                        Name = "CommonStates",
                        States =
                        {
                            new VisualState
                            {
                                Name = VisualStateManager.CommonStates.Normal
                            },
                            new VisualState
                            {
                                Name = VisualStateManager.CommonStates.Disabled,
                                Setters =
                                {
                                    new Setter
                                        { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#1F325B") },
                                    new Setter { Property = Button.TextColorProperty, Value = Colors.White },
                                    new Setter { Property = OpacityProperty, Value = 0.4 },
                                    new Setter { Property = Button.FontAutoScalingEnabledProperty, Value = FontAutoScalingEnabled }
                                }
                            },
                            new VisualState
                            {
                                Name = VisualStateManager.CommonStates.PointerOver,
                            }
                        }
                    }
                }
            });

            PrimaryButtonStyle = primaryButtonStyle;
        }

        // Secondary style: an outlined look with a one-unit border and dark text. Its Transparent
        // background wins over the shared dark background because a derived style's setters take
        // precedence over its BasedOn style.
        if (SecondaryButtonStyle == null)
        {
            var secondaryButtonStyle = new Style(typeof(Button))
            {
                BasedOn = sharedButtonStyle,
                Setters =
                {
                    new Setter { Property = Button.BorderColorProperty, Value = Color.FromArgb("#1F325B") },
                    new Setter { Property = Button.BorderWidthProperty, Value = 1 },
                    new Setter { Property = Button.TextColorProperty, Value = Color.FromArgb("#1F325B") },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                    new Setter { Property = Button.FontAutoScalingEnabledProperty, Value = FontAutoScalingEnabled }
                },
                Triggers =
                {
                    new Trigger(typeof(Button))
                    {
                        // Opacity follows IsEnabled through two property triggers instead of
                        // visual states: 0.4 when disabled, 1 when enabled.
                        Property = IsEnabledProperty,
                        Value = false,
                        Setters = { new Setter { Property = OpacityProperty, Value = 0.4 } }
                    },
                    new Trigger(typeof(Button))
                    {
                        Property = IsEnabledProperty,
                        Value = true,
                        Setters = { new Setter { Property = OpacityProperty, Value = 1 } }
                    }
                },
            };

            SecondaryButtonStyle = secondaryButtonStyle;
        }
    }

    /// <summary>
    /// Called by the bindable-property system after PrimaryButtonStyle changes, with the previous
    /// and the new style.
    /// </summary>
    private static void PropertyPrimaryButtonChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is MessagePopup popup)
        {
            popup.PrimaryButtonStyle = (Style)newvalue;
        }
    }

    /// <summary>
    /// Called by the bindable-property system after SecondaryButtonStyle changes, with the previous
    /// and the new style.
    /// </summary>
    private static void PropertySecondaryButtonChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is MessagePopup popup)
        {
            popup.SecondaryButtonStyle = (Style)newvalue;
        }
    }

    /// <summary>
    /// Passes true to PopupGenerator.Close; the cancel handler passes false, so this value is what
    /// tells the two buttons apart.
    /// </summary>
    private void OkButton_OnClicked(object? sender, EventArgs e)
    {
        PopupGenerator.Close(true);
    }

    /// <summary>
    /// Closes with false for the cancel path.
    /// </summary>
    private void CancelButton_OnClicked(object? sender, EventArgs e)
    {
        PopupGenerator.Close(false);
    }
}
