/*
 * Renders a bindable collection of ConfigurationListItem objects as a vertical stack of tappable
 * rows inside the XAML-defined MainLayout, with a one-unit-high separator after each row. Changes
 * to Items reach the layout in two ways: the static PropertyChanged callback and
 * OnItemsCollectionChanged either call RefreshLayout, which clears and rebuilds everything, or
 * call CreateStackLayout directly to append rows. A row comes from ItemTemplate when it is set, or
 * otherwise from a built-in five-column grid holding an icon, the text with an optional help
 * glyph, side text, bottom text, a status icon and a navigation chevron. Styling properties are
 * copied into controls when a row is built, and only Items triggers a rebuild. A tap can briefly
 * flash the selection color, then raises ItemTapped and executes Command.
 */
using System.Windows.Input;
using QUAVOVIK.MAUI.GUI.CustomTools.Converters;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using MvvmHelpers;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Diagnostics;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using Colors = Microsoft.Maui.Graphics.Colors;
using Label = Microsoft.Maui.Controls.Label;
using Path = Microsoft.Maui.Controls.Shapes.Path;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

public partial class ConfigurationList : ContentView
{

    #region BindableProperties

    /// <summary>
    /// Every bindable property here defaults to two-way binding, and only ItemsProperty has a
    /// change callback. A new styling value therefore shows only on rows built after it is set, for
    /// example on the next rebuild caused by an Items change.
    /// </summary>
    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(
                nameof(BackgroundColor),
                typeof(Color),
                typeof(ConfigurationList),
                defaultValue: Color.FromArgb("#FFFFFF"),
                defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Used instead of BackgroundColor for built-in rows whose item has IsDisabled set, both when
    /// the row is created and when its tap flash is undone.
    /// </summary>
    public static readonly BindableProperty DisabledBackgroundColorProperty = BindableProperty.Create(
                    nameof(DisabledBackgroundColor),
                    typeof(Color),
                    typeof(ConfigurationList),
                    defaultValue: Color.FromArgb("#F9F9F9"),
                    defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(
            nameof(SeparatorColor),
            typeof(Color),
            typeof(ConfigurationList),
            defaultValue: Color.FromArgb("#EEEEEE"),
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// With the default None, taps still raise ItemTapped and run Command, but no selection flash
    /// is shown.
    /// </summary>
    public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(
            nameof(SelectionMode),
            typeof(EnumSelectionMode),
            typeof(ConfigurationList),
            defaultValue: EnumSelectionMode.None,
            defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty SelectionColorProperty = BindableProperty.Create(
            nameof(SelectionColor),
            typeof(Color),
            typeof(ConfigurationList),
            defaultValue: Colors.LightGray,
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Executed with a null parameter after ItemTapped on every row tap, so the command receives no
    /// item; handlers that need the tapped item get it from ItemTapEventArgs instead.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(ConfigurationList),
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Applied as the inner padding of each built-in row's StackLayout; rows built from
    /// ItemTemplate do not use it.
    /// </summary>
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(
            nameof(Padding),
            typeof(Thickness),
            typeof(ConfigurationList),
            defaultValue: new Thickness(25, 15, 25, 15),
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Requested size of the chevron path. The path stretches uniformly, so unequal width and
    /// height keep the chevron's proportions and leave spare space.
    /// </summary>
    public static readonly BindableProperty NavigationIconWidthProperty = BindableProperty.Create(
            nameof(NavigationIconWidth),
            typeof(double),
            typeof(ConfigurationList),
            defaultValue: 15.0,
            defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty NavigationIconHeightProperty = BindableProperty.Create(
            nameof(NavigationIconHeight),
            typeof(double),
            typeof(ConfigurationList),
            defaultValue: 15.0,
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Only Navigation adds the chevron in column 4, and even then only for items that are not
    /// read-only.
    /// </summary>
    public static readonly BindableProperty ActionTypeProperty = BindableProperty.Create(
            nameof(ActionType),
            typeof(EnumListItemActionType),
            typeof(ConfigurationList),
            defaultValue: EnumListItemActionType.Navigation,
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Requested size of the status image placed in grid column 3 of built-in rows.
    /// </summary>
    public static readonly BindableProperty StatusIconWidthProperty = BindableProperty.Create(
        nameof(StatusIconWidth),
        typeof(double),
        typeof(ConfigurationList),
        defaultValue: 20.0,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty StatusIconHeightProperty = BindableProperty.Create(
        nameof(StatusIconHeight),
        typeof(double),
        typeof(ConfigurationList),
        defaultValue: 20.0,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Requested size of the leading icon in grid column 0, which spans both grid rows.
    /// </summary>
    public static readonly BindableProperty IconWidthProperty = BindableProperty.Create(
        nameof(IconWidth),
        typeof(double),
        typeof(ConfigurationList),
        defaultValue: 25.0,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty IconHeightProperty = BindableProperty.Create(
        nameof(IconHeight),
        typeof(double),
        typeof(ConfigurationList),
        defaultValue: 25.0,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text),
        typeof(string),
        typeof(ConfigurationList),
        defaultValue: string.Empty,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor),
            typeof(Color),
            typeof(ConfigurationList),
            defaultValue: Color.FromArgb("#1F325B"),
            defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Used for the main text span of disabled items in built-in rows; the help glyph keeps its own
    /// fixed color.
    /// </summary>
    public static readonly BindableProperty DisabledTextColorProperty = BindableProperty.Create(
                    nameof(DisabledTextColor),
                    typeof(Color),
                    typeof(ConfigurationList),
                    defaultValue: Color.FromArgb("#9E9E9E"),
                    defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(
        nameof(FontAttributes),
        typeof(FontAttributes),
        typeof(ConfigurationList),
        defaultValue: FontAttributes.None,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// This font and the neighbouring font size and attributes style only the main text span; the
    /// help glyph always uses the icomoon family at size 20.
    /// </summary>
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
                nameof(FontFamily),
                typeof(string),
                typeof(ConfigurationList),
                defaultValue: "OpenSans-Semibold.ttf",
                defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
        nameof(FontSize),
        typeof(double),
        typeof(ConfigurationList),
        defaultValue: 16.0,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Copied into every label and span of built-in rows, including the help glyph and the side and
    /// bottom labels.
    /// </summary>
    public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create(
        nameof(FontAutoScalingEnabled),
        typeof(bool),
        typeof(ConfigurationList),
        defaultValue: false,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Styling for the side text in column 2, which is created only when the item has side text at
    /// build time.
    /// </summary>
    public static readonly BindableProperty SideTextColorProperty = BindableProperty.Create(
        nameof(SideTextColor),
        typeof(Color),
        typeof(ConfigurationList),
        defaultValue: Color.FromArgb("#636465"),
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty SideTextFontAttributesProperty = BindableProperty.Create(
        nameof(SideTextFontAttributes),
        typeof(FontAttributes),
        typeof(ConfigurationList),
        defaultValue: FontAttributes.None,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty SideTextFontFamilyProperty = BindableProperty.Create(
        nameof(SideTextFontFamily),
        typeof(string),
        typeof(ConfigurationList),
        defaultValue: "OpenSans-Regular.ttf",
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty SideTextFontSizeProperty = BindableProperty.Create(
        nameof(SideTextFontSize),
        typeof(double),
        typeof(ConfigurationList),
        defaultValue: 16.0,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// Styling for the bottom text in grid row 1, which is created only when the item has bottom
    /// text at build time.
    /// </summary>
    public static readonly BindableProperty BottomTextColorProperty = BindableProperty.Create(
        nameof(BottomTextColor),
        typeof(Color),
        typeof(ConfigurationList),
        defaultValue: Color.FromArgb("#636465"),
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty BottomTextFontAttributesProperty = BindableProperty.Create(
        nameof(BottomTextFontAttributes),
        typeof(FontAttributes),
        typeof(ConfigurationList),
        defaultValue: FontAttributes.None,
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty BottomTextFontFamilyProperty = BindableProperty.Create(
        nameof(BottomTextFontFamily),
        typeof(string),
        typeof(ConfigurationList),
        defaultValue: "OpenSans-Regular.ttf",
        defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty BottomTextFontSizeProperty = BindableProperty.Create(
        nameof(BottomTextFontSize),
        typeof(double),
        typeof(ConfigurationList),
        defaultValue: 16.0,
        defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// defaultValueCreator gives each control instance its own empty collection rather than one
    /// shared default. The propertyChanged callback rewires the subscription and rebuilds the
    /// layout whenever the collection is replaced.
    /// </summary>
    public static readonly BindableProperty ItemsProperty = BindableProperty.Create(
            nameof(Items),
            typeof(ObservableRangeCollection<ConfigurationListItem>),
            typeof(ConfigurationList),
            defaultValueCreator: bindable => new ObservableRangeCollection<ConfigurationListItem>(),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: PropertyChanged);

    #endregion BindableProperties
    /// <summary>
    /// Raised with the tapped item for both template and built-in rows, after any selection flash
    /// and before Command runs.
    /// </summary>
    public event EventHandler<ItemTapEventArgs> ItemTapped;

    /// <summary>
    /// When non-null, rows are created from this template; its content must be a View or a
    /// ViewCell. It is a plain property, so setting it does not rebuild rows that already exist.
    /// </summary>
    public DataTemplate ItemTemplate { get; set; }

    public ObservableRangeCollection<ConfigurationListItem> Items
    {
        get => (ObservableRangeCollection<ConfigurationListItem>)GetValue(ItemsProperty);
        // Detaches the handler from the current collection before storing the new one.
        // PropertyChanged then detaches again, which does nothing for a handler already removed,
        // attaches to the new collection and rebuilds. Bindings that set ItemsProperty directly
        // bypass this setter and rely on PropertyChanged alone.
        set
        {
            if (Items != null)
            {
                Items.CollectionChanged -= OnItemsCollectionChanged;
            }

            SetValue(ItemsProperty, value);
        }
    }

    public ConfigurationList()
    {
        // InitializeComponent creates MainLayout from the XAML, and every row-building method adds
        // to it, so this must run before any collection event can arrive.
        InitializeComponent();
        // The default collection comes from defaultValueCreator, not from an assignment through
        // SetValue, so PropertyChanged has not attached to it; this line makes that connection.
        Items.CollectionChanged += OnItemsCollectionChanged;
    }

    #region props
    public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
    public Color DisabledBackgroundColor { get => (Color)GetValue(DisabledBackgroundColorProperty); set => SetValue(DisabledBackgroundColorProperty, value); }
    public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
    public EnumSelectionMode SelectionMode { get => (EnumSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
    public Color SelectionColor { get => (Color)GetValue(SelectionColorProperty); set => SetValue(SelectionColorProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
    public double NavigationIconWidth { get => (double)GetValue(NavigationIconWidthProperty); set => SetValue(NavigationIconWidthProperty, value); }
    public double NavigationIconHeight { get => (double)GetValue(NavigationIconHeightProperty); set => SetValue(NavigationIconHeightProperty, value); }
    public EnumListItemActionType ActionType { get => (EnumListItemActionType)GetValue(ActionTypeProperty); set => SetValue(ActionTypeProperty, value); }
    public double StatusIconWidth { get => (double)GetValue(StatusIconWidthProperty); set => SetValue(StatusIconWidthProperty, value); }
    public double StatusIconHeight { get => (double)GetValue(StatusIconHeightProperty); set => SetValue(StatusIconHeightProperty, value); }
    public double IconWidth { get => (double)GetValue(IconWidthProperty); set => SetValue(IconWidthProperty, value); }
    public double IconHeight { get => (double)GetValue(IconHeightProperty); set => SetValue(IconHeightProperty, value); }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public Color DisabledTextColor { get => (Color)GetValue(DisabledTextColorProperty); set => SetValue(DisabledTextColorProperty, value); }
    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
    public bool FontAutoScalingEnabled { get => (bool)GetValue(FontAutoScalingEnabledProperty); set => SetValue(FontAutoScalingEnabledProperty, value); }
    public Color SideTextColor { get => (Color)GetValue(SideTextColorProperty); set => SetValue(SideTextColorProperty, value); }
    public FontAttributes SideTextFontAttributes { get => (FontAttributes)GetValue(SideTextFontAttributesProperty); set => SetValue(SideTextFontAttributesProperty, value); }
    public string SideTextFontFamily { get => (string)GetValue(SideTextFontFamilyProperty); set => SetValue(SideTextFontFamilyProperty, value); }
    public double SideTextFontSize { get => (double)GetValue(SideTextFontSizeProperty); set => SetValue(SideTextFontSizeProperty, value); }
    public Color BottomTextColor { get => (Color)GetValue(BottomTextColorProperty); set => SetValue(BottomTextColorProperty, value); }
    public FontAttributes BottomTextFontAttributes { get => (FontAttributes)GetValue(BottomTextFontAttributesProperty); set => SetValue(BottomTextFontAttributesProperty, value); }
    public string BottomTextFontFamily { get => (string)GetValue(BottomTextFontFamilyProperty); set => SetValue(BottomTextFontFamilyProperty, value); }
    public double BottomTextFontSize { get => (double)GetValue(BottomTextFontSizeProperty); set => SetValue(BottomTextFontSizeProperty, value); }
    #endregion props
    private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // A Reset event carries no item list, so the whole layout is rebuilt from Items.
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            RefreshLayout();
        }
        else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
        {
            // Numbering starts at NewStartingIndex when the event reports one, otherwise it is
            // counted back from the end. For example, two items added with index -1 that bring
            // Count to 5 get numbers 3 and 4.
            int automationNumber = e.NewStartingIndex >= 0 ? e.NewStartingIndex : Items.Count - e.NewItems.Count;
            foreach (ConfigurationListItem item in e.NewItems)
            {
                // CreateStackLayout appends the row and its separator at the end of MainLayout.
                CreateStackLayout(item, automationNumber);
                automationNumber++;
            }
        }
        else
        {
            // Remove, Replace and Move are not patched in place; a full rebuild renumbers every
            // row from zero.
            RefreshLayout();
        }
    }

    /// <summary>
    /// Builds one row for the item plus the separator below it and appends both to MainLayout, so
    /// MainLayout holds two children per item in build order. automationNumber becomes the suffix
    /// of every AutomationId in the row.
    /// </summary>
    private void CreateStackLayout(ConfigurationListItem item, int automationNumber)
    {
        if (ItemTemplate != null)
        {
            // CreateContent returns a fresh object on each call, so every item gets its own view
            // instance.
            var templateContent = ItemTemplate.CreateContent();
            View content;

            // A ViewCell is unwrapped to its View, so a template can be shared with list-style
            // controls that expect cells.
            if (templateContent is ViewCell viewCell)
            {
                content = viewCell.View;
            }
            else if (templateContent is View view)
            {
                content = view;
            }
            else
            {
                // Any other content type, such as a non-View cell, stops row creation with an
                // exception.
                throw new InvalidOperationException("Invalid template content type.");
            }

            // Bindings inside the template resolve against the item itself.
            content.BindingContext = item;
            content.AutomationId = $"ConfigurationListItem_{automationNumber}";

            var stackTapGestureRecognizer = new TapGestureRecognizer();
            // After the flash, template rows are reset to BackgroundColor regardless of the item's
            // IsDisabled state, which replaces any background the template set on its root.
            stackTapGestureRecognizer.Tapped += async (s, e) =>
            {
                // The body runs on the main thread because it changes background colors and raises
                // UI-facing callbacks.
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    if (SelectionMode != EnumSelectionMode.None && !item.IsReadOnly)
                    {
                        content.BackgroundColor = SelectionColor;
                        await Task.Delay(1); // Simulate delay for visual feedback
                        content.BackgroundColor = BackgroundColor;
                    }

                    ItemTapped?.Invoke(this, new ItemTapEventArgs(item));

                    Command?.Execute(null);
                });
            };

            content.GestureRecognizers.Add(stackTapGestureRecognizer);
            MainLayout.Add(content);
        }
        else
        {
            // Disabled items get DisabledBackgroundColor at creation. The colors are copied, not
            // bound, so a later IsDisabled change does not recolor the row until it is rebuilt.
            var stackLayout = new StackLayout
            {
                BackgroundColor = item.IsDisabled ? DisabledBackgroundColor : BackgroundColor,
                Padding = Padding
            };

            var stackTapGestureRecognizer = new TapGestureRecognizer();
            // This same recognizer instance is later attached both to the main text span and to
            // the whole row.
            stackTapGestureRecognizer.Tapped += async (s, e) =>
            {
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                {
                    if (SelectionMode != EnumSelectionMode.None && !item.IsReadOnly)
                    {
                        stackLayout.BackgroundColor = SelectionColor;
                        await Task.Delay(1); // Simulate delay for visual feedback
                        // Restoring the color takes IsDisabled into account, so a disabled row
                        // returns to its disabled background.
                        stackLayout.BackgroundColor = item.IsDisabled ? DisabledBackgroundColor : BackgroundColor;
                    }

                    ItemTapped?.Invoke(this, new ItemTapEventArgs(item));

                    if (Command != null)
                    {
                        Command.Execute(null);
                    }
                });
            };

            // Whether the help glyph is shown is decided once, at build time, from the current
            // HelpText.
            bool hasHelp = !string.IsNullOrEmpty(item.HelpText);

            // Columns are 0 for the icon, 1 for the text (Star, taking the remaining width), 2 for
            // side text, 3 for the status icon and 4 for the chevron. Auto columns that hold
            // nothing take no width. Row 0 carries the text and row 1 the bottom text; the other
            // cells span both rows.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var iconImage = new Image
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = IconHeight,
                WidthRequest = IconWidth,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // Source and visibility are both bound to item.Icon rather than copied, with
            // visibility passed through StringToVisibilityConverter.
            iconImage.SetBinding(Image.SourceProperty, new Binding(nameof(ConfigurationListItem.Icon), source: item));
            iconImage.SetBinding(IsVisibleProperty, new Binding(nameof(ConfigurationListItem.Icon), converter: new StringToVisibilityConverter(), source: item));
            grid.Children.Add(iconImage);
            Grid.SetColumn(iconImage, 0);
            // Spanning both rows keeps the icon vertically centered when bottom text adds a second
            // row.
            Grid.SetRowSpan(iconImage, 2);

            var textLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                FontAutoScalingEnabled = FontAutoScalingEnabled,
            };
            // The suffix lets UI tests address the label separately from the row container, which
            // carries the bare number.
            textLabel.AutomationId = $"ConfigurationListItem_{automationNumber}_Label";
            // Without bottom text, the label alone fills the row and gets 5 units of margin both
            // above and below. With bottom text, the bottom margin is dropped so the bottom label
            // sits directly underneath.
            if (string.IsNullOrEmpty(item.BottomText))
            {
                textLabel.Margin = new Thickness(0, 5, 0, 5);
            }
            else
            {
                textLabel.Margin = new Thickness(0, 5, 0, 0);
            }

            // One formatted label holds the main text span and, when help exists, a spacer span
            // and a help-glyph span.
            var helpText = new FormattedString();

            var textSpan = new Span
            {
                TextColor = item.IsDisabled ? DisabledTextColor : TextColor,
                FontFamily = FontFamily,
                FontAttributes = FontAttributes,
                FontSize = FontSize,
                FontAutoScalingEnabled = FontAutoScalingEnabled,
            };
            // The text is bound to item.Text, while its color is copied once from the disabled or
            // normal text color.
            textSpan.SetBinding(Span.TextProperty, new Binding(nameof(ConfigurationListItem.Text), source: item));
            // Taps on the text span run the same row handler as taps on the rest of the row.
            textSpan.GestureRecognizers.Add(stackTapGestureRecognizer);
            helpText.Spans.Add(textSpan);

            if (hasHelp)
            {
                // A two-space spacer at the main FontSize separates the text from the help glyph.
                Span emptySpan = new Span
                {
                    Text = "  ",
                    FontSize = FontSize
                };
                helpText.Spans.Add(emptySpan);
                // The help glyph comes from the icomoon font at a fixed size of 20 and a fixed
                // color, independent of FontSize and TextColor.
                Span helpSpan = new Span
                {
                    Text = "\uE900  ",
                    TextColor = Color.FromArgb("#DCDCDC"),
                    FontAutoScalingEnabled = FontAutoScalingEnabled,
                    FontFamily = "icomoon",
                    FontSize = 20
                };
                // The glyph has its own recognizer, so tapping it opens the help popup. This path
                // causes no selection flash, ItemTapped or Command.
                var helpSpanTapGestureRecognizer = new TapGestureRecognizer();
                helpSpanTapGestureRecognizer.Tapped += async (s, e) =>
                {
                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        // The popup receives the item's HelpText, the Info alert level name,
                        // HelpOkButtonText, an empty string and item.Text, and is awaited on the
                        // main thread.
                        await PopupGenerator.Show(new MessagePopup(item.HelpText, EnumAlertLevel.Info.ToString(), true, item.HelpOkButtonText, "", item.Text));
                    });
                };
                helpSpan.GestureRecognizers.Add(helpSpanTapGestureRecognizer);
                helpText.Spans.Add(helpSpan);
            }

            textLabel.FormattedText = helpText;
            grid.Children.Add(textLabel);
            Grid.SetColumn(textLabel, 1);

            // The label starts in row 0 and spans both rows when no bottom text exists, so it
            // centers across the full row height.
            Grid.SetRow(textLabel, 0);
            if (string.IsNullOrEmpty(item.BottomText))
            {
                Grid.SetRowSpan(textLabel, 2);
            }

            // The side label is created only when SideText is non-empty at build time. Its
            // visibility binding affects only changes made after creation; text that is empty at
            // build time never gets a label until the next rebuild.
            if (!string.IsNullOrEmpty(item.SideText))
            {
                // MaximumWidthRequest caps the label at 150 units, plus 10 of margin on each side,
                // limiting how much width column 2 can take from the text column.
                var rightLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.End,
                    TextColor = SideTextColor,
                    FontFamily = SideTextFontFamily,
                    FontAttributes = SideTextFontAttributes,
                    FontSize = SideTextFontSize,
                    Margin = new Thickness(10, 0, 10, 0),
                    FontAutoScalingEnabled = FontAutoScalingEnabled,
                    MaximumWidthRequest = 150,
                    AutomationId = $"ConfigurationListItem_{automationNumber}_SideText"
                };
                rightLabel.SetBinding(Label.TextProperty, new Binding(nameof(ConfigurationListItem.SideText), source: item));
                rightLabel.SetBinding(IsVisibleProperty, new Binding(nameof(ConfigurationListItem.SideText), converter: new StringToVisibilityConverter(), source: item));
                grid.Children.Add(rightLabel);
                Grid.SetColumn(rightLabel, 2);
                Grid.SetRowSpan(rightLabel, 2);
            }

            // The bottom label goes in row 1 under the main text, in the same Star column.
            if (!string.IsNullOrEmpty(item.BottomText))
            {
                var bottomLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = BottomTextColor,
                    FontFamily = BottomTextFontFamily,
                    FontAttributes = BottomTextFontAttributes,
                    FontSize = BottomTextFontSize,
                    FontAutoScalingEnabled = FontAutoScalingEnabled,
                    Margin = new Thickness(0, 0, 10, 5),
                    AutomationId = $"ConfigurationListItem_{automationNumber}_BottomText"
                };
                bottomLabel.SetBinding(Label.TextProperty, new Binding(nameof(ConfigurationListItem.BottomText), source: item));
                bottomLabel.SetBinding(IsVisibleProperty, new Binding(nameof(ConfigurationListItem.BottomText), converter: new StringToVisibilityConverter(), source: item));
                grid.Children.Add(bottomLabel);
                Grid.SetColumn(bottomLabel, 1);
                Grid.SetRow(bottomLabel, 1);
            }

            // The status image is always added; whether it shows follows item.StatusIcon through
            // the bound converter.
            var statusImage = new Image
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = StatusIconHeight,
                WidthRequest = StatusIconWidth,
                Margin = new Thickness(5, 0, 0, 0)
            };
            statusImage.SetBinding(Image.SourceProperty, new Binding(nameof(ConfigurationListItem.StatusIcon), source: item));
            statusImage.SetBinding(IsVisibleProperty, new Binding(nameof(ConfigurationListItem.StatusIcon), converter: new StringToVisibilityConverter(), source: item));
            grid.Children.Add(statusImage);
            Grid.SetColumn(statusImage, 3);
            Grid.SetRowSpan(statusImage, 2);

            // Read-only items never show the chevron, matching the way read-only items also skip
            // the selection flash.
            if (ActionType == EnumListItemActionType.Navigation && !item.IsReadOnly)
            {
                // Draws a right-pointing chevron with coordinates between about 3.5 and 20.5. The
                // outer edge runs from (8.47,20.48) to the tip at (16.95,12) and on to
                // (8.47,3.51), and the inner edge returns through (14.12,12), making it about 1.4
                // units thick. The final segment ends at the start point, closing the outline for
                // Fill.
                var arrow = new PathGeometry();
                var arrowPath = new PathFigure();
                arrowPath.StartPoint = new Microsoft.Maui.Graphics.Point(8.4652, 20.4849);
                arrowPath.Segments.Add(new LineSegment(new Microsoft.Maui.Graphics.Point(16.9502, 11.9999)));
                arrowPath.Segments.Add(new LineSegment(new Microsoft.Maui.Graphics.Point(8.4652, 3.51486)));
                arrowPath.Segments.Add(new LineSegment(new Microsoft.Maui.Graphics.Point(7.0502, 4.92886)));
                arrowPath.Segments.Add(new LineSegment(new Microsoft.Maui.Graphics.Point(14.1222, 11.9999)));
                arrowPath.Segments.Add(new LineSegment(new Microsoft.Maui.Graphics.Point(7.0502, 19.0709)));
                arrowPath.Segments.Add(new LineSegment(new Microsoft.Maui.Graphics.Point(8.4652, 20.4849)));
                arrowPath.IsClosed = false;
                arrow.Figures.Add(arrowPath);

                // Stretch.Uniform scales the geometry into the requested NavigationIconWidth by
                // NavigationIconHeight while keeping its shape; the fill color is fixed grey.
                var navigationImage = new Path
                {
                    Data = arrow,
                    Fill = new SolidColorBrush(Color.FromArgb("#9E9E9E")),
                    HeightRequest = NavigationIconHeight,
                    WidthRequest = NavigationIconWidth,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Stretch.Uniform,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                grid.Children.Add(navigationImage);
                Grid.SetColumn(navigationImage, 4);
                Grid.SetRowSpan(navigationImage, 2);
            }

            stackLayout.Children.Add(grid);

            // Attaching the recognizer to the whole StackLayout makes a tap anywhere in the row
            // run the handler.
            stackLayout.GestureRecognizers.Add(stackTapGestureRecognizer);

            // The same AutomationId pattern as on template roots lets UI tests find rows the same
            // way in both modes.
            stackLayout.AutomationId = $"ConfigurationListItem_{automationNumber}";

            MainLayout.Add(stackLayout);
        }

        // The separator is added in both modes, including after the last item; both of its color
        // properties are set to SeparatorColor.
        var hrImage = new BoxView
        {
            HeightRequest = 1,
            BackgroundColor = SeparatorColor,
            Color = SeparatorColor,
            HorizontalOptions = LayoutOptions.Fill
        };
        MainLayout.Add(hrImage);
    }

    /// <summary>
    /// Clears every row and separator, then rebuilds from Items in order, numbering from 0. When
    /// Items is null, the list simply stays empty.
    /// </summary>
    private void RefreshLayout()
    {
        MainLayout.Children.Clear();
        if (Items != null)
        {
            int automationNumber = 0;
            foreach (var item in Items)
            {
                CreateStackLayout(item, automationNumber);
                automationNumber++;
            }
        }
    }

    /// <summary>
    /// Runs on every change of ItemsProperty, whether it comes through the Items setter or a
    /// binding. It moves the CollectionChanged subscription from the old collection to the new one,
    /// then rebuilds. Values of another type, including null, skip the subscription steps but still
    /// trigger a rebuild.
    /// </summary>
    private static void PropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ConfigurationList configurationList)
        {
            if (oldValue is ObservableRangeCollection<ConfigurationListItem> oldCollection)
            {
                oldCollection.CollectionChanged -= configurationList.OnItemsCollectionChanged;
            }

            if (newValue is ObservableRangeCollection<ConfigurationListItem> newCollection)
            {
                newCollection.CollectionChanged += configurationList.OnItemsCollectionChanged;
            }

            configurationList.RefreshLayout();
        }
    }
}
