/*
 * Builds a popup that shows a title, message, optional icon, an optional bulleted list and up to
 * two buttons, and closes with a true or false result. The constructor loads the XAML, fills in
 * default button styles, parses the alert level and hands the texts to a MessagePopupViewModel
 * that becomes the BindingContext. The bindable properties hold colours, fonts and sizes.
 * InitButtonStyles and AddList read several of them once during construction, so their values at
 * that moment decide how the buttons and list rows look. The two click handlers pass the result to
 * PopupGenerator.Close.
 */
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.ViewModels;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using System.Runtime.CompilerServices;

namespace QUAVOVIK.MAUI.GUI.CustomTools
{
    public partial class MessagePopup
    {
        /// <summary>
        /// Created once in the constructor from its arguments and set as the BindingContext, so
        /// XAML bindings to message, title and button texts resolve against it.
        /// </summary>
        private readonly MessagePopupViewModel _viewModel;
        /// <summary>
        /// Defaults to opaque white.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(MessagePopup), Color.FromArgb("#FFFFFF"));
        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// Empty by default; the constructor assigns it only when a non-empty icon argument is
        /// passed, which also switches to the customized icon stack.
        /// </summary>
        public static readonly BindableProperty IconProperty =
          BindableProperty.Create(nameof(Icon), typeof(string), typeof(MessagePopup), string.Empty);
        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        
        /// <summary>
        /// Width and height of the icon both default to 30.
        /// </summary>
        public static readonly BindableProperty IconWidthProperty =
          BindableProperty.Create(nameof(IconWidth), typeof(double), typeof(MessagePopup), 30d);
        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        public static readonly BindableProperty IconHeightProperty =
          BindableProperty.Create(nameof(IconHeight), typeof(double), typeof(MessagePopup), 30d);
        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }
        
        /// <summary>
        /// Read while the button styles and list labels are built in the constructor; the value is
        /// copied into those setters then, so changing it afterwards does not reach them.
        /// </summary>
        public static readonly BindableProperty FontAutoScalingEnabledProperty =
          BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(MessagePopup), false);
        public bool FontAutoScalingEnabled
        {
            get { return (bool)GetValue(FontAutoScalingEnabledProperty); }
            set { SetValue(FontAutoScalingEnabledProperty, value); }
        }
        
        public static readonly BindableProperty TitleFontAttributesProperty =
          BindableProperty.Create(nameof(TitleFontAttributes), typeof(FontAttributes), typeof(MessagePopup), FontAttributes.None);
        public FontAttributes TitleFontAttributes
        {
            get { return (FontAttributes)GetValue(TitleFontAttributesProperty); }
            set { SetValue(TitleFontAttributesProperty, value); }
        }
        
        /// <summary>
        /// Default title font is given as a font file name.
        /// </summary>
        public static readonly BindableProperty TitleFontFamilyProperty =
          BindableProperty.Create(nameof(TitleFontFamily), typeof(string), typeof(MessagePopup), "OpenSans-Semibold.ttf");
        public string TitleFontFamily
        {
            get { return (string)GetValue(TitleFontFamilyProperty); }
            set { SetValue(TitleFontFamilyProperty, value); }
        }
        
        public static readonly BindableProperty TitleTextColorProperty =
          BindableProperty.Create(nameof(TitleTextColor), typeof(Color), typeof(MessagePopup), Color.FromArgb("#1F325B"));
        public Color TitleTextColor
        {
            get { return (Color)GetValue(TitleTextColorProperty); }
            set { SetValue(TitleTextColorProperty, value); }
        }
        
        /// <summary>
        /// Title size defaults to 22, larger than the 16 used for the message.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty =
          BindableProperty.Create(nameof(TitleFontSize), typeof(double), typeof(MessagePopup), 22d);
        public double TitleFontSize
        {
            get { return (double)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }
        
        public static readonly BindableProperty MessageFontAttributesProperty =
          BindableProperty.Create(nameof(MessageFontAttributes), typeof(FontAttributes), typeof(MessagePopup), FontAttributes.None);
        public FontAttributes MessageFontAttributes
        {
            get { return (FontAttributes)GetValue(MessageFontAttributesProperty); }
            set { SetValue(MessageFontAttributesProperty, value); }
        }
        
        public static readonly BindableProperty MessageFontFamilyProperty =
          BindableProperty.Create(nameof(MessageFontFamily), typeof(string), typeof(MessagePopup), "OpenSans-Regular.ttf");
        public string MessageFontFamily
        {
            get { return (string)GetValue(MessageFontFamilyProperty); }
            set { SetValue(MessageFontFamilyProperty, value); }
        }

        public static readonly BindableProperty MessageTextColorProperty =
          BindableProperty.Create(nameof(MessageTextColor), typeof(Color), typeof(MessagePopup), Color.FromArgb("#636465"));
        public Color MessageTextColor
        {
            get { return (Color)GetValue(MessageTextColorProperty); }
            set { SetValue(MessageTextColorProperty, value); }
        }

        /// <summary>
        /// Also sizes each list label in AddList and sets the bullet's top margin to half of it, so
        /// it should be in place before the constructor runs AddList.
        /// </summary>
        public static readonly BindableProperty MessageFontSizeProperty =
          BindableProperty.Create(nameof(MessageFontSize), typeof(double), typeof(MessagePopup), 16d);
        public double MessageFontSize
        {
            get { return (double)GetValue(MessageFontSizeProperty); }
            set { SetValue(MessageFontSizeProperty, value); }
        }

        /// <summary>
        /// Fill colour for list bullets, read once per row in AddList; by default the same grey as
        /// the message text.
        /// </summary>
        public static readonly BindableProperty BulletColorProperty =
          BindableProperty.Create(nameof(BulletColor), typeof(Color), typeof(MessagePopup), Color.FromArgb("#636465"));
        public Color BulletColor
        {
            get { return (Color)GetValue(BulletColorProperty); }
            set { SetValue(BulletColorProperty, value); }
        }

        /// <summary>
        /// Starts as null, which lets InitButtonStyles detect that no style was supplied and create
        /// the default one.
        /// </summary>
        public static readonly BindableProperty PrimaryButtonStyleProperty =
          BindableProperty.Create(nameof(PrimaryButtonStyle), typeof(Style), typeof(MessagePopup), default(Style), propertyChanged: PropertyPrimaryButtonChanged);
        /// <summary>
        /// Writes the new value back through the CLR property of the popup it was raised on;
        /// anything that is not a MessagePopup is ignored.
        /// </summary>
        private static void PropertyPrimaryButtonChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var notificationMessage = bindable as MessagePopup;
            if (notificationMessage != null) notificationMessage.PrimaryButtonStyle = (Style)newvalue;
        }
        public Style PrimaryButtonStyle
        {
            get { return (Style)GetValue(PrimaryButtonStyleProperty); }
            set { SetValue(PrimaryButtonStyleProperty, value); }
        }
        public static readonly BindableProperty SecondaryButtonStyleProperty =
          BindableProperty.Create(nameof(SecondaryButtonStyle), typeof(Style), typeof(MessagePopup), default(Style), propertyChanged: PropertySecondaryButtonChanged);
        private static void PropertySecondaryButtonChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var notificationMessage = bindable as MessagePopup;
            if (notificationMessage != null) notificationMessage.SecondaryButtonStyle = (Style)newvalue;
        }
        public Style SecondaryButtonStyle
        {
            get { return (Style)GetValue(SecondaryButtonStyleProperty); }
            set { SetValue(SecondaryButtonStyleProperty, value); }
        }

        /// <summary>
        /// Every argument except message is optional. alertLevel is a string that is parsed into
        /// EnumAlertLevel, and dataList adds one bulleted row per entry below the message.
        /// </summary>
        public MessagePopup(string message, string alertLevel = "None", bool isIconVisible = true, string okButtonText = "", string cancelButtonText = "", string title = "", string icon = "", List<string> dataList = null)
        {
            // Must run first: it creates the named elements used below (IconStack, MessageLabel,
            // MessageStack) and applies XAML-set values before InitButtonStyles checks the styles
            // for null.
            InitializeComponent();

            InitButtonStyles();

            // The return value is ignored. If the string does not match a member name,
            // case-sensitively, level keeps the enum's zero value.
            Enum.TryParse(alertLevel, out EnumAlertLevel level);
            _viewModel = new MessagePopupViewModel(message, level, isIconVisible, okButtonText, cancelButtonText, title);

            BindingContext = _viewModel;

            // A custom icon replaces the built-in icon stack: the built-in one is hidden and the
            // customized stack, which uses Icon, is shown.
            if (!string.IsNullOrEmpty(icon))
            {
                IconStack.IsVisible = false;
                this.Icon = icon;
                CustomizedIconStack.IsVisible = true;
            }
            
            // Hides the label for a null or empty message so it takes no space, which leaves room
            // for a list-only popup.
            if (String.IsNullOrEmpty(message))
            {
                MessageLabel.IsVisible = false;
            }
            // A null or empty list adds nothing.
            if (dataList != null && dataList.Count > 0) 
            {
                AddList(dataList);
            }
        }

        /// <summary>
        /// Builds default styles only for buttons whose style is still null, so a style already set
        /// on the popup is left untouched.
        /// </summary>
        private void InitButtonStyles()
        {
            // Shared base for both default styles. The font size comes from the platform's Small
            // named size, and FontAutoScalingEnabled is captured at its current value.
            var mainStyle = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = Button.BackgroundColorProperty, Value =Color.FromArgb("#1F325B") },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 8 },
                    new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small,typeof(Button)) },
                    new Setter { Property = Button.PaddingProperty, Value = new Thickness(0, 15, 0, 15) },
                    new Setter { Property = Button.FontFamilyProperty, Value="OpenSansSemibold"},
                    new Setter { Property = Button.FontAutoScalingEnabledProperty, Value= FontAutoScalingEnabled  }
                }
            };

            // The primary default is a filled button with white text at full opacity, built on
            // mainStyle.
            if (PrimaryButtonStyle == null)
            {
                var primaryButtonStyle = new Style(typeof(Button))
                {
                    BasedOn = mainStyle,
                };
                primaryButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Colors.White });
                primaryButtonStyle.Setters.Add(new Setter { Property = Button.OpacityProperty, Value = 1 });
                // Adds a CommonStates group in which Disabled keeps the same fill and text colour
                // but drops opacity to 0.4. Normal and PointerOver have no setters, so the style's
                // own setters apply in those states.
                primaryButtonStyle.Setters.Add(new Setter
                {

                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = new VisualStateGroupList
                    {
                        new VisualStateGroup {
                            Name = "CommonStates",
                            States = {
                                new VisualState { Name = "Normal" },
                                new VisualState { Name = "Disabled",
                                            Setters = {
                                            new Setter { Property = Button.BackgroundColorProperty, Value=Color.FromArgb("#1F325B") },
                                            new Setter { Property = Button.TextColorProperty, Value = Colors.White },
                                            new Setter { Property = Button.OpacityProperty, Value = 0.4 },
                                             new Setter { Property = Button.FontAutoScalingEnabledProperty, Value= FontAutoScalingEnabled  }
                                } },
                                new VisualState { Name = "PointerOver" },
                            }
                        }
                    }
                });



                PrimaryButtonStyle = primaryButtonStyle;
            }

            // The secondary default is an outlined button: transparent fill, a 1-wide border and
            // text in the primary fill colour.
            if (SecondaryButtonStyle == null)
            {
                var secondaryButtonStyle = new Style(typeof(Button))
                {
                    BasedOn = mainStyle,
                    Setters =
                    {
                        new Setter {Property = Button.BorderColorProperty,Value= Color.FromArgb("#1F325B") },
                        new Setter {Property = Button.BorderWidthProperty,Value = 1 },
                        new Setter {Property = Button.TextColorProperty, Value = Color.FromArgb("#1F325B") },
                        new Setter { Property = Button.BackgroundColorProperty, Value= Colors.Transparent  },
                        new Setter { Property = Button.FontAutoScalingEnabledProperty, Value= FontAutoScalingEnabled  }
                    },
                    Triggers =
                    {
                        new Trigger(typeof(Button))
                        {
                            // The secondary style uses property triggers on IsEnabled rather than
                            // visual states: disabled sets opacity 0.4, enabled sets it back to 1.
                            Property = Button.IsEnabledProperty,
                            Value = false,
                            Setters =
                            {
                                new Setter { Property = Button.OpacityProperty, Value = 0.4 },
                            }
                        },
                        new Trigger(typeof(Button))
                        {
                            Property = Button.IsEnabledProperty,
                            Value = true,
                            Setters =
                            {
                                new Setter { Property = Button.OpacityProperty, Value = 1 },
                            }
                        },

                    }

                };
                SecondaryButtonStyle = secondaryButtonStyle;

            }
        }

        /// <summary>
        /// Called only from the constructor with a non-empty list. It appends one two-column row
        /// per string, in list order, to MessageStack after its existing children.
        /// </summary>
        private void AddList(List<string> dataList) 
        {
            foreach (var data in dataList) 
            {
                // The Auto first column is only as wide as the bullet, and the Star second column
                // gives the label the remaining width so it wraps.
                var mainGrid = new Grid { 
                    VerticalOptions = LayoutOptions.Fill, 
                    HorizontalOptions = LayoutOptions.Fill ,
                    Margin= new Thickness(0, 5, 0, 0),
                    RowSpacing =10 ,
                    ColumnDefinitions = 
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                    
                };
                // A 5×5 dot pushed down by half the message font size so it sits near the first
                // text line; with the default size of 16 the top margin is 8.
                var bullet = new Ellipse 
                {
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 5,
                    HeightRequest =5 ,
                    StrokeThickness=0,
                    Margin = new Thickness(0, MessageFontSize / 2, 0, 0),
                    Fill= this.BulletColor
                };
                // Text size, colour and auto-scaling come from the popup's current property values
                // and are copied, so later changes to those properties do not restyle rows already
                // added.
                var label = new Label 
                {
                    Text = data,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions= LayoutOptions.Start,
                    LineBreakMode= LineBreakMode.WordWrap,
                    MaxLines = 0,
                    FontSize = this.MessageFontSize,
                    Margin = new Thickness(5, 0, 0, 0),
                    TextColor = this.MessageTextColor,
                    FontAutoScalingEnabled = FontAutoScalingEnabled
                };
                mainGrid.Children.Add(bullet);
                Grid.SetColumn(bullet,0);
                mainGrid.Children.Add(label);
                Grid.SetColumn(label, 1);

                this.MessageStack.Children.Add(mainGrid);
            }
        }

        /// <summary>
        /// Passes false to PopupGenerator.Close as the popup's result.
        /// </summary>
        private void CancelButtonClicked(object sender, EventArgs e)
        {
            PopupGenerator.Close(false);
        }

        /// <summary>
        /// Passes true to PopupGenerator.Close as the popup's result.
        /// </summary>
        private void OKButtonClicked(object sender, EventArgs e)
        {
            PopupGenerator.Close(true);
        }
    }
}
