/*
 * A content view that pairs a stepped slider with minus and plus path buttons, a value text and an
 * optional help button, all set through bindable properties. Values reach SliderValue by three
 * routes: slider drags are snapped in ConfigurationSlider_OnValueChanged, taps call MinusStep or
 * PlusStep, and long presses repeat those steps. Every change of SliderValue, the limits or
 * TextValueOverride runs UpdateDataInfo, which recomputes which buttons are enabled, whether the
 * slider is enabled, and the DataInfo text. On Loaded the view prepares the help button, the
 * thumb, the long-press behaviours, the path geometry and the button style, then refreshes once. A
 * volatile flag is shared between the main-thread touch handlers and the background repeat loop,
 * and clearing it stops the loop.
 */
using QUAVOVIK.MAUI.GUI.CustomTools.Helpers;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Shapes;
using Path = Microsoft.Maui.Controls.Shapes.Path;

using SkiaSharp;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

public partial class ConfigurationSlider : ContentView
{
    #region Properties

    #region Bindable Properties

    //Datos del slider
    public static readonly BindableProperty DataNameProperty =
        BindableProperty.Create(nameof(DataName), typeof(string), typeof(ConfigurationSlider), string.Empty,
            BindingMode.TwoWay);

    /// <summary>
    /// Display text for the value, which UpdateDataInfo overwrites with either the formatted
    /// SliderValue or TextValueOverride.
    /// </summary>
    public static readonly BindableProperty DataInfoProperty =
        BindableProperty.Create(nameof(DataInfo), typeof(string), typeof(ConfigurationSlider), string.Empty,
            BindingMode.TwoWay);

    public static readonly BindableProperty SliderDataTypeProperty =
        BindableProperty.Create(nameof(SliderDataType), typeof(string), typeof(ConfigurationSlider), string.Empty,
            BindingMode.TwoWay);

    /// <summary>
    /// A change runs UpdateDataInfo. With the defaults the range is -5 to 0.
    /// </summary>
    public static readonly BindableProperty SliderMaxValueProperty =
        BindableProperty.Create(nameof(SliderMaxValue), typeof(double), typeof(ConfigurationSlider), 0d,
            BindingMode.TwoWay, propertyChanged: PropertyMinMaxValueChanged);

    /// <summary>
    /// Together with SliderMaxValue, this is the clamp limit for MinusStep and the lower bound in
    /// the button enabling checks.
    /// </summary>
    public static readonly BindableProperty SliderMinValueProperty =
        BindableProperty.Create(nameof(SliderMinValue), typeof(double), typeof(ConfigurationSlider), -5d,
            BindingMode.TwoWay, propertyChanged: PropertyMinMaxValueChanged);

    /// <summary>
    /// The default of 5 is replaced by 0 in the constructor, and each change refreshes the buttons
    /// and the text through UpdateDataInfo.
    /// </summary>
    public static readonly BindableProperty SliderValueProperty =
        BindableProperty.Create(nameof(SliderValue), typeof(double), typeof(ConfigurationSlider), 5d,
            BindingMode.TwoWay, propertyChanged: PropertySliderValueChanged);

    /// <summary>
    /// Used both as the button increment and as the snapping grid for slider drags. A value of zero
    /// or less makes ConfigurationSlider_OnValueChanged return without snapping or raising the
    /// event.
    /// </summary>
    public static readonly BindableProperty SliderStepProperty =
        BindableProperty.Create(nameof(SliderStep), typeof(double), typeof(ConfigurationSlider), 0.25,
            BindingMode.TwoWay);

    /// <summary>
    /// Passed to double.ToString. For example, "0.00" turns 1.5 into "1.50".
    /// </summary>
    public static readonly BindableProperty DataStringFormatProperty =
        BindableProperty.Create(nameof(DataStringFormat), typeof(string), typeof(ConfigurationSlider), "0.00",
            BindingMode.TwoWay);

    //Visualizacion
    public static readonly BindableProperty FontAutoScalingEnabledProperty =
        BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(ConfigurationSlider), false,
            BindingMode.TwoWay);

    /// <summary>
    /// Read only on Loaded. Any value other than Visible swaps the thumb for a generated image and
    /// makes the slider ignore touch.
    /// </summary>
    public static readonly BindableProperty ThumbVisibilityProperty =
        BindableProperty.Create(nameof(ThumbVisibility), typeof(Visibility), typeof(ConfigurationSlider),
            Visibility.Visible, BindingMode.TwoWay);

    /// <summary>
    /// Read only on Loaded, so changing it afterwards neither adds nor removes the long-press
    /// behaviours.
    /// </summary>
    public static readonly BindableProperty LongPressEnabledProperty =
        BindableProperty.Create(nameof(LongPressEnabled), typeof(bool), typeof(ConfigurationSlider), true,
            BindingMode.TwoWay);

    /// <summary>
    /// Applied on Loaded by AddStyle, which merges it with the built-in 35×35 default style.
    /// </summary>
    public static readonly BindableProperty ButtonPathStyleProperty =
        BindableProperty.Create(nameof(ButtonPathStyle), typeof(Style), typeof(ConfigurationSlider), null,
            BindingMode.TwoWay, propertyChanged: PropertyButtonPathStyleChanged);

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ConfigurationSlider),
            Color.FromArgb("#1F325B"), BindingMode.TwoWay);

    public static readonly BindableProperty FontFamilyProperty =
        BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(ConfigurationSlider),
            "OpenSans-Semibold.ttf",
            BindingMode.TwoWay);

    public static readonly BindableProperty ValueTextColorProperty =
        BindableProperty.Create(nameof(ValueTextColor), typeof(Color), typeof(ConfigurationSlider),
            Color.FromArgb("#636465"), BindingMode.TwoWay);

    public static readonly BindableProperty MinimumTrackColorProperty =
        BindableProperty.Create(nameof(MinimumTrackColor), typeof(Color), typeof(ConfigurationSlider),
            Color.FromArgb("#1F325B"), BindingMode.TwoWay);

    public static readonly BindableProperty MaximumTrackColorProperty =
        BindableProperty.Create(nameof(MaximumTrackColor), typeof(Color), typeof(ConfigurationSlider),
            Color.FromArgb("#DCDCDC"), BindingMode.TwoWay);

    public static readonly BindableProperty ValueFontFamilyProperty =
        BindableProperty.Create(nameof(ValueFontFamily), typeof(string), typeof(ConfigurationSlider),
            "OpenSans-Regular.ttf",
            BindingMode.TwoWay);

    public static readonly BindableProperty HelpTextProperty =
        BindableProperty.Create(nameof(HelpText), typeof(string), typeof(ConfigurationSlider), string.Empty,
            BindingMode.TwoWay);

    public static readonly BindableProperty HelpOkButtonTextProperty =
        BindableProperty.Create(nameof(HelpOkButtonText), typeof(string), typeof(ConfigurationSlider), string.Empty,
            BindingMode.TwoWay);

    public static readonly BindableProperty HelpTitleProperty =
        BindableProperty.Create(nameof(HelpTitle), typeof(string), typeof(ConfigurationSlider), string.Empty,
            BindingMode.TwoWay);

    /// <summary>
    /// Path markup parsed on Loaded. If it is null or empty, the button keeps its existing
    /// geometry.
    /// </summary>
    public static readonly BindableProperty MinusPathDataProperty =
        BindableProperty.Create(nameof(MinusPathData), typeof(string), typeof(ConfigurationSlider), null,
            BindingMode.TwoWay);

    public static readonly BindableProperty PlusPathDataProperty =
        BindableProperty.Create(nameof(PlusPathData), typeof(string), typeof(ConfigurationSlider), null,
            BindingMode.TwoWay);

    /// <summary>
    /// When this is non-empty, its text is shown in place of the formatted value, and each change
    /// refreshes DataInfo.
    /// </summary>
    public static readonly BindableProperty TextValueOverrideProperty =
        BindableProperty.Create(nameof(TextValueOverride), typeof(string), typeof(ConfigurationSlider), null,
            BindingMode.TwoWay, propertyChanged: PropertyTextValueOverrideChanged);

    #endregion

    public bool LongPressEnabled
    {
        get => (bool)GetValue(LongPressEnabledProperty);
        set => SetValue(LongPressEnabledProperty, value);
    }

    public bool FontAutoScalingEnabled
    {
        get => (bool)GetValue(FontAutoScalingEnabledProperty);
        set => SetValue(FontAutoScalingEnabledProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public string FontFamily
    {
        get => (string)GetValue(FontFamilyProperty);
        set => SetValue(FontFamilyProperty, value);
    }

    public Color ValueTextColor
    {
        get => (Color)GetValue(ValueTextColorProperty);
        set => SetValue(ValueTextColorProperty, value);
    }

    public Color MinimumTrackColor
    {
        get => (Color)GetValue(MinimumTrackColorProperty);
        set => SetValue(MinimumTrackColorProperty, value);
    }

    public Color MaximumTrackColor
    {
        get => (Color)GetValue(MaximumTrackColorProperty);
        set => SetValue(MaximumTrackColorProperty, value);
    }

    public string ValueFontFamily
    {
        get => (string)GetValue(ValueFontFamilyProperty);
        set => SetValue(ValueFontFamilyProperty, value);
    }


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

    public string HelpTitle
    {
        get => (string)GetValue(HelpTitleProperty);
        set => SetValue(HelpTitleProperty, value);
    }

    public string MinusPathData
    {
        get => (string)GetValue(MinusPathDataProperty);
        set => SetValue(MinusPathDataProperty, value);
    }

    public string PlusPathData
    {
        get => (string)GetValue(PlusPathDataProperty);
        set => SetValue(PlusPathDataProperty, value);
    }

    #endregion


    /// <summary>
    /// Lets the first snapped slider value be stored without raising ValueChangedEvent.
    /// </summary>
    private bool _hasBeenInitialized;
    /// <summary>
    /// Written by the main-thread touch handlers and polled by the background repeat loop, so it
    /// must stay volatile for the loop to see it cleared.
    /// </summary>
    private volatile bool _longPressInProgress;
    /// <summary>
    /// Loaded can fire more than once, and this flag keeps the behaviours and pan recognizers from
    /// being attached again.
    /// </summary>
    private bool _longPressBehaviorsAdded;


    #region Constructor

    public ConfigurationSlider()
    {
        // Must run first, because setting SliderValue triggers UpdateDataInfo, which uses the
        // named buttons and slider.
        InitializeComponent();
        // Differs from the default of 5, so the change callback runs UpdateDataInfo and sets the
        // initial enabled state and text.
        SliderValue = 0;
    }

    #endregion

    #region Events

    /// <summary>
    /// Raised only from ConfigurationSlider_OnValueChanged, after the first snapped value has been
    /// stored.
    /// </summary>
    public event EventHandler ValueChangedEvent;

    public string DataName
    {
        get => (string)GetValue(DataNameProperty);
        set => SetValue(DataNameProperty, value);
    }

    public string DataInfo
    {
        get => (string)GetValue(DataInfoProperty);
        set => SetValue(DataInfoProperty, value);
    }

    public string DataStringFormat
    {
        get => (string)GetValue(DataStringFormatProperty);
        set => SetValue(DataStringFormatProperty, value);
    }

    public string SliderDataType
    {
        get => (string)GetValue(SliderDataTypeProperty);
        set => SetValue(SliderDataTypeProperty, value);
    }

    public double SliderMaxValue
    {
        get => (double)GetValue(SliderMaxValueProperty);
        set => SetValue(SliderMaxValueProperty, value);
    }

    public double SliderMinValue
    {
        get => (double)GetValue(SliderMinValueProperty);
        set => SetValue(SliderMinValueProperty, value);
    }

    public double SliderValue
    {
        get => (double)GetValue(SliderValueProperty);
        set => SetValue(SliderValueProperty, value);
    }

    public double SliderStep
    {
        get => (double)GetValue(SliderStepProperty);
        set => SetValue(SliderStepProperty, value);
    }

    public Visibility ThumbVisibility
    {
        get => (Visibility)GetValue(ThumbVisibilityProperty);
        set => SetValue(ThumbVisibilityProperty, value);
    }

    public Style ButtonPathStyle
    {
        get => (Style)GetValue(ButtonPathStyleProperty);
        set => SetValue(ButtonPathStyleProperty, value);
    }
    
    public string TextValueOverride
    {
        get => (string)GetValue(TextValueOverrideProperty);
        set => SetValue(TextValueOverrideProperty, value);
    }
    #endregion

    #region Public methods

    /// <summary>
    /// The caller's request is overridden to false when the value sits at the slider control's own
    /// Minimum, then the slider's enabled state is recomputed from both buttons.
    /// </summary>
    public void MinusButtonEnabled(bool enabled)
    {
        if (SliderValue.Equals(ConfigurationsSlider.Minimum))
            enabled = false;

        MinusButton.IsEnabled = enabled;

        CheckConfigurationSliderEnabling();
    }

    /// <summary>
    /// Same as MinusButtonEnabled, but compares against the slider control's Maximum.
    /// </summary>
    public void PlusButtonEnabled(bool enabled)
    {
        if (SliderValue.Equals(ConfigurationsSlider.Maximum))
            enabled = false;

        PlusButton.IsEnabled = enabled;


        CheckConfigurationSliderEnabling();
    }

    /// <summary>
    /// Setting the property already runs UpdateDataInfo when the value actually changes. The
    /// explicit call also refreshes when the new limit equals the old one.
    /// </summary>
    public void UpdateMinValue(double newMinimum)
    {
        SliderMinValue = newMinimum;
        UpdateDataInfo();
    }

    public void UpdateMaxValue(double newMaximum)
    {
        SliderMaxValue = newMaximum;
        UpdateDataInfo();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Snaps a dragged value onto the step grid. With Minimum -5, step 0.25 and NewValue -3.9:
    /// (1.1/0.25) = 4.4, which rounds to 4, giving 4×0.25 − 5 = −4.0. Setting slider.Value to −4.0
    /// raises this handler again, and this time the value matches the grid, so the else branch
    /// stores it. Math.Round rounds midpoints to even, so 4.5 steps rounds to 4.
    /// </summary>
    private void ConfigurationSlider_OnValueChanged(object sender, ValueChangedEventArgs e)
    {
        var slider = sender as Slider;

        if (slider == null || SliderStep <= 0)
            return;

        // Calcula el valor más cercano al paso permitido
        var newStep = Math.Round((e.NewValue - slider.Minimum) / SliderStep) * SliderStep + slider.Minimum;

        // Comparing with double.Epsilon is in effect an exact-equality test, so any off-grid value
        // triggers a re-set.
        if (Math.Abs(e.NewValue - newStep) > double.Epsilon)
        {
            // Si el nuevo valor es diferente, ajusta el slider
            slider.Value = newStep;
        }
        else
        {
            // The first on-grid value is stored silently, so initial layout does not raise
            // ValueChangedEvent.
            if (!_hasBeenInitialized)
            {
                SliderValue = newStep;
                _hasBeenInitialized = true;
                return;
            }

            //Continue with the following action
            SliderValue = newStep;
            // Raised after SliderValue is set, so handlers already see the new value and the
            // refreshed DataInfo.
            ValueChangedEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Each assignment runs UpdateDataInfo, so when the value is clamped it runs twice. For
    /// example, −4.9 minus 0.25 gives −5.15, which is clamped to −5.
    /// </summary>
    private void MinusStep()
    {
        SliderValue -= SliderStep;
        if (SliderValue < SliderMinValue)
            SliderValue = SliderMinValue;
    }

    /// <summary>
    /// Mirror of MinusStep. With max 0 and step 0.25, −0.1 becomes 0.15, which is clamped to 0.
    /// </summary>
    private void PlusStep()
    {
        SliderValue += SliderStep;
        if (SliderValue > SliderMaxValue)
            SliderValue = SliderMaxValue;
    }


    /// <summary>
    /// Recomputes the button state, the slider state and the display text from the current value
    /// and limits. All four property-changed callbacks and both UpdateMin/MaxValue methods route
    /// here.
    /// </summary>
    private void UpdateDataInfo()
    {
        // An empty range disables both buttons, and therefore also the slider, through
        // CheckConfigurationSliderEnabling.
        if (SliderMinValue.Equals(SliderMaxValue))
        {
            MinusButton.IsEnabled = false;
            PlusButton.IsEnabled = false;
        }
        else
        {
            // A button is enabled only if a full step still fits. With min -5, max 0, step 0.25
            // and value -0.1, plus is disabled because -0.1 + 0.25 = 0.15 > 0, although the value
            // is below the maximum.
            MinusButton.IsEnabled = SliderValue - SliderStep >= SliderMinValue;
            PlusButton.IsEnabled = SliderValue + SliderStep <= SliderMaxValue;
        }

        CheckConfigurationSliderEnabling();

        // The override text wins whenever it is non-empty, otherwise SliderValue is formatted with
        // DataStringFormat.
        DataInfo = string.IsNullOrEmpty(TextValueOverride) ? $"{SliderValue.ToString(DataStringFormat)}" : $"{TextValueOverride}";
    }

    /// <summary>
    /// The slider is disabled only when both buttons are disabled.
    /// </summary>
    private void CheckConfigurationSliderEnabling() =>
        ConfigurationsSlider.IsEnabled = MinusButton.IsEnabled || PlusButton.IsEnabled;

    /// <summary>
    /// Loaded-time setup. It runs AddStyle and then UpdateDataInfo last, so the buttons carry their
    /// final style and state.
    /// </summary>
    private void ConfigurationSlider_OnLoaded(object? sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(HelpText))
            HelpButton.IsVisible = false;

        // A transparent thumb colour plus a generated image makes the thumb blend into the track,
        // and InputTransparent stops the user from dragging it.
        if (ThumbVisibility != Visibility.Visible)
        {
            ConfigurationsSlider.ThumbImageSource = GenerateThumbImage();
            ConfigurationsSlider.ThumbColor = Colors.Transparent;
            ConfigurationsSlider.InputTransparent = true;
        }


        // Each button gets three helpers: a 250 ms long-press behaviour that starts the repeat
        // loop, a plain behaviour whose return to the Default touch state clears the flag, and a
        // pan recognizer that clears the flag when a drag ends.
        if (LongPressEnabled && !_longPressBehaviorsAdded)
        {
            _longPressBehaviorsAdded = true;
            var panGestureRecognizer = new PanGestureRecognizer();
            panGestureRecognizer.PanUpdated += OnPanUpdated;

            var PlusIconLongPressEffect = new TouchBehavior()
            {
                LongPressDuration = 250
            };

            // Has no long-press duration, because it exists only to report touch-state changes
            // back to Default.
            var touchEffect = new TouchBehavior();
            touchEffect.CurrentTouchStateChanged += TouchEffect_CurrentTouchStateChanged;

            PlusIconLongPressEffect.LongPressCompleted += OnPlusIconLongPressCompleted;
            PlusIconLongPressEffect.TouchGestureCompleted += OnPlusIconTouchGestureCompleted;
            PlusButton.Behaviors.Add(PlusIconLongPressEffect);
            PlusButton.Behaviors.Add(touchEffect);
            // A finger sliding off the button ends as a pan, and its Completed or Canceled status
            // stops the repeat.
            PlusButton.GestureRecognizers.Add(panGestureRecognizer);

            var MinuslongPress = new TouchBehavior()
            {
                LongPressDuration = 250
            };
            MinuslongPress.LongPressCompleted += OnMinusIconLongPressCompleted;
            MinuslongPress.TouchGestureCompleted += OnMinusIconTouchGestureCompleted;

            var minusTouchEffect = new TouchBehavior();
            minusTouchEffect.CurrentTouchStateChanged += TouchEffect_CurrentTouchStateChanged;
            var minusPanGestureRecognizer = new PanGestureRecognizer();
            minusPanGestureRecognizer.PanUpdated += OnPanUpdated;

            MinusButton.Behaviors.Add(MinuslongPress);
            MinusButton.Behaviors.Add(minusTouchEffect);
            MinusButton.GestureRecognizers.Add(minusPanGestureRecognizer);
        }

        //Paths
        if (!string.IsNullOrEmpty(PlusPathData))
            PlusButton.Data = GetPathGeometry(PlusPathData);

        // Parsed only when provided. Otherwise the button keeps the geometry it already has.
        if (!string.IsNullOrEmpty(MinusPathData))
            MinusButton.Data = GetPathGeometry(MinusPathData);

        // Must precede UpdateDataInfo so the style and enabled state are both final after loading.
        AddStyle();

        UpdateDataInfo();
    }

    /// <summary>
    /// A touch returning to the Default state means the press has ended, so the repeat loop stops
    /// on its next check.
    /// </summary>
    private void TouchEffect_CurrentTouchStateChanged(object? sender, TouchStateChangedEventArgs e)
    {
        if (e.State == TouchState.Default)
            _longPressInProgress = false;
    }

    /// <summary>
    /// Parses the path markup string with the same converter that XAML uses for Path.Data.
    /// </summary>
    private Geometry GetPathGeometry(string pathData)
    {
        var typeConverter = new PathGeometryConverter();
        return (Geometry)typeConverter.ConvertFromInvariantString(pathData);
    }

    /// <summary>
    /// Builds a default Path style with a dark fill and a 35×35 size. When ButtonPathStyle is set,
    /// the style passed to both buttons is the result of StyleHelper.MergeSetters on the default
    /// and the custom style. The same Style instance is shared by both buttons.
    /// </summary>
    private void AddStyle()
    {
        var defaultButtonStyle = new Style(typeof(Path))
        {
            Setters =
            {
                new Setter { Property = Shape.FillProperty, Value = Color.FromArgb("#1F325B") },
                new Setter { Property = VisualElement.WidthRequestProperty, Value = 35 },
                new Setter { Property = VisualElement.HeightRequestProperty, Value = 35 }
            }
        };
        if (ButtonPathStyle != null!)
        {
            var mergeStyle = StyleHelper.MergeSetters<Path>(defaultButtonStyle, ButtonPathStyle);
            PlusButton.Style = mergeStyle;
            MinusButton.Style = mergeStyle;
        }
        else
        {
            PlusButton.Style = defaultButtonStyle;
            MinusButton.Style = defaultButtonStyle;
        }
    }

    /// <summary>
    /// Ends any long-press repeat when the pan gesture on a button finishes or is cancelled.
    /// </summary>
    private void OnPanUpdated(object? sender, PanUpdatedEventArgs e)
    {
        // Check if the panning was completed or canceled
        if (e.StatusType == GestureStatus.Completed || e.StatusType == GestureStatus.Canceled)
        {
            _longPressInProgress = false;
        }
    }

    /// <summary>
    /// Starts a thread-pool loop that queues PlusStep onto the main thread every 100 ms. With step
    /// 0.25 that is 2.5 units per second. The loop ends when the flag is cleared by a touch
    /// release, a pan end or reaching SliderMaxValue.
    /// </summary>
    private void OnPlusIconLongPressCompleted(object? sender, EventArgs e)
    {
        _longPressInProgress = true;


        Task.Run(() =>
        {
            while (_longPressInProgress)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PlusStep();
                    if (SliderValue.Equals(SliderMaxValue))
                        _longPressInProgress = false;
                });

                Thread.Sleep(100);
            }
        });
    }

    /// <summary>
    /// Clears the flag when the minus button's gesture completes, stopping the repeat loop.
    /// </summary>
    private void OnMinusIconTouchGestureCompleted(object? sender, EventArgs e)
    {
        _longPressInProgress = false;
    }

    /// <summary>
    /// Mirror of the plus long press. It repeats MinusStep every 100 ms until the flag clears or
    /// SliderMinValue is reached.
    /// </summary>
    private void OnMinusIconLongPressCompleted(object? sender, EventArgs e)
    {
        _longPressInProgress = true;
        Task.Run(() =>
        {
            while (_longPressInProgress)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    MinusStep();
                    if (SliderValue.Equals(SliderMinValue))
                        _longPressInProgress = false;
                });

                Thread.Sleep(100);
            }
        });
    }

    /// <summary>
    /// Clears the flag when the plus button's gesture completes, stopping the repeat loop.
    /// </summary>
    private void OnPlusIconTouchGestureCompleted(object? sender, EventArgs e)
    {
        _longPressInProgress = false;
    }

    /// <summary>
    /// Renders a 1×5 transparent bitmap and draws a line in MaximumTrackColor at y = 2 (5/2 in
    /// integer division) from x 0 to x 0 (imageWidth − 1), with a stroke of 5. The result is
    /// encoded as a PNG stream to use as the thumb image.
    /// </summary>
    private ImageSource GenerateThumbImage()
    {
        const int imageWidth = 1;
        const int imageHeight = 5;

        using var bitmap = new SKBitmap(imageWidth, imageHeight, false);
        using (var canvas = new SKCanvas(bitmap))
        {
            canvas.Clear(SKColors.Transparent);

            using var paint = new SKPaint
            {
                Color = SKColor.Parse(MaximumTrackColor.ToHex()),
                StrokeWidth = 5,
                Style = SKPaintStyle.Stroke
            };

            canvas.DrawLine(0, imageHeight / 2, imageWidth - 1, imageHeight / 2, paint);
        }

        using var ms = new MemoryStream();
        bitmap.Encode(ms, SKEncodedImageFormat.Png, 100);
        // MemoryStream.ToArray still works after the stream is disposed, so the factory can run
        // after this method returns and gives a fresh stream each time.
        ms.Seek(0, SeekOrigin.Begin);

        // Create a copy of the memory stream to avoid disposal issues
        return ImageSource.FromStream(() => new MemoryStream(ms.ToArray()));
    }

    #endregion

    #region EventHandler Methods

    /// <summary>
    /// A single tap moves one step up, clamped to SliderMaxValue.
    /// </summary>
    private void PlusButtonTapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        PlusStep();
    }

    /// <summary>
    /// A single tap moves one step down, clamped to SliderMinValue.
    /// </summary>
    private void MinusButtonTapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        MinusStep();
    }


    #endregion

    #region Static Methods

    /// <summary>
    /// Stores the new style on the view. The buttons pick it up only when AddStyle runs on Loaded.
    /// </summary>
    private static void PropertyButtonPathStyleChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is ConfigurationSlider view)
            view.ButtonPathStyle = (Style)newvalue;
    }

    /// <summary>
    /// Every SliderValue change, from the slider, the buttons or a binding, refreshes the buttons,
    /// the slider state and DataInfo.
    /// </summary>
    private static void PropertySliderValueChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ConfigurationSlider view)
            view.UpdateDataInfo();
    }

    /// <summary>
    /// Switches the display between the override text and the formatted value.
    /// </summary>
    private static void PropertyTextValueOverrideChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ConfigurationSlider view)
            view.UpdateDataInfo();
    }
    
    /// <summary>
    /// Shared by both limits, so either change re-evaluates the buttons against the new range.
    /// </summary>
    private static void PropertyMinMaxValueChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ConfigurationSlider view)
            view.UpdateDataInfo();
    }
    #endregion
}
