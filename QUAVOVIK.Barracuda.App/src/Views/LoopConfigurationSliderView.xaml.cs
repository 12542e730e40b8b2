/*
 * Keeps two pairs of sliders, depth with X offset and width with Y offset, inside limits on their
 * combined value, and sets the unit label, number format and step size from the user's unit
 * system. Each of the four value properties has a change handler that takes the new value and
 * narrows the range of the other slider in its pair. The handler also turns the plus and minus
 * buttons of both sliders on or off. The range comes from a global allowed total minus the new
 * value, clamped to that slider's own limits from LoopLimitations. All four handlers read
 * SliderStep and LoopLimitations, and each one does nothing until the value lies on a multiple of
 * the step.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class LoopConfigurationSliderView : ContentView
{
    /// <summary>
    /// Step size between slider values. It stays 0 until Init replaces it with the unit-dependent
    /// step. The change handlers also use it to ignore values that are not multiples of it.
    /// </summary>
    public static readonly BindableProperty SliderStepProperty = BindableProperty.Create(nameof(SliderStep), typeof(double), typeof(LoopConfigurationSliderView), 0.0, BindingMode.OneWay);
    public static readonly BindableProperty DataTypeProperty = BindableProperty.Create(nameof(DataType), typeof(string), typeof(LoopConfigurationSliderView), "", BindingMode.OneWay);
    /// <summary>
    /// Format string for displayed values. Init sets it to two decimals for metric and to N0 (whole
    /// numbers with group separators) for other unit systems.
    /// </summary>
    public static readonly BindableProperty DataStringFormatProperty = BindableProperty.Create(nameof(DataStringFormat), typeof(string), typeof(LoopConfigurationSliderView), "0.00", BindingMode.OneWay);
    /// <summary>
    /// Holds the per-slider bounds and the global min/max totals used by every change handler. When
    /// it is null, the handlers return before touching any slider.
    /// </summary>
    public static readonly BindableProperty LoopLimitationsProperty = BindableProperty.Create(nameof(LoopLimitations), typeof(LoopLimitations), typeof(LoopConfigurationSliderView), new LoopLimitations(), BindingMode.OneWay);
    /// <summary>
    /// Changing depth narrows the X offset slider's range, and changing X offset narrows the depth
    /// slider's range, because their sum is bounded. Width and Y offset are coupled the same way.
    /// </summary>
    public static readonly BindableProperty LoopDepthProperty = BindableProperty.Create(nameof(LoopDepth), typeof(float), typeof(LoopConfigurationSliderView), 0f, BindingMode.OneWay, propertyChanged: LoopDepthChanged);
    public static readonly BindableProperty LoopWidthProperty = BindableProperty.Create(nameof(LoopWidth), typeof(float), typeof(LoopConfigurationSliderView), 0f, BindingMode.OneWay, propertyChanged: LoopWidthChanged);
    public static readonly BindableProperty LoopXOffsetProperty = BindableProperty.Create(nameof(LoopXOffset), typeof(float), typeof(LoopConfigurationSliderView), 0f, BindingMode.OneWay, propertyChanged: LoopXOffsetChanged);
    public static readonly BindableProperty LoopYOffsetProperty = BindableProperty.Create(nameof(LoopYOffset), typeof(float), typeof(LoopConfigurationSliderView), 0f, BindingMode.OneWay, propertyChanged: LoopYOffsetChanged);

    public LoopConfigurationSliderView()
    {
        InitializeComponent();
        // Runs after InitializeComponent, so the unit label, format and step are set when the view
        // is built. The step-based guard in the handlers depends on that step.
        Init();
    }

    public string DataType
    {
        get => (string)GetValue(DataTypeProperty);
        set => SetValue(DataTypeProperty, value);
    }

    public string DataStringFormat
    {
        get => (string)GetValue(DataStringFormatProperty);
        set => SetValue(DataStringFormatProperty, value);
    }

    public double SliderStep
    {
        get => (double)GetValue(SliderStepProperty);
        set => SetValue(SliderStepProperty, value);
    }

    public LoopLimitations LoopLimitations
    {
        get => (LoopLimitations)GetValue(LoopLimitationsProperty);
        set => SetValue(LoopLimitationsProperty, value);
    }

    public float LoopDepth
    {
        get => (float)GetValue(LoopDepthProperty);
        set => SetValue(LoopDepthProperty, value);
    }

    public float LoopWidth
    {
        get => (float)GetValue(LoopWidthProperty);
        set => SetValue(LoopWidthProperty, value);
    }

    public float LoopXOffset
    {
        get => (float)GetValue(LoopXOffsetProperty);
        set => SetValue(LoopXOffsetProperty, value);
    }

    public float LoopYOffset
    {
        get => (float)GetValue(LoopYOffsetProperty);
        set => SetValue(LoopYOffsetProperty, value);
    }

    private void Init()
    {
        var units = UnitsConverter.GetUserUnitsSystem();
        // Picks the short meter label for metric and the short inch label for any other units
        // system.
        DataType = (units == UnitsSystem.METRIC) ? CommonResources.GENERAL_UNITS_METER_SHORT : CommonResources.GENERAL_UNITS_INCH_SHORT;
        DataStringFormat = (units == UnitsSystem.METRIC) ? "0.00" : "N0";
        // The step comes back from UnitsConverter and is converted to double because SliderStep
        // and the handlers' rounding work in double.
        SliderStep = Convert.ToDouble(UnitsConverter.GetUnitsStep(true));
    }

    /// <summary>
    /// Runs on each depth change to re-bound the X offset slider and refresh the buttons on both
    /// sliders, using the X offset value currently stored on the view.
    /// </summary>
    private static void LoopDepthChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var loopConfigurationSliderView = (LoopConfigurationSliderView)bindable;
        var currentValue = (float)newvalue;
        // Skips values off the step grid. With step 0.05, 1.23 gives 1.23/0.05 = 24.6, which
        // rounds to 25, and 25 × 0.05 = 1.25 ≠ 1.23, so the handler returns. With a step of 0, the
        // division yields NaN or infinity, the comparison never matches, and nothing updates.
        if ((float)(Math.Round(currentValue / loopConfigurationSliderView.SliderStep) * loopConfigurationSliderView.SliderStep) != currentValue || loopConfigurationSliderView?.LoopLimitations is null)
        {
            return;
        }
        // The X offset may not fall below global min depth minus depth, nor below MinXOffset. For
        // example, with global min 2, depth 3 and MinXOffset −5, the new minimum is max(−1, −5) =
        // −1.
        UpdateMinValue(loopConfigurationSliderView.SliderXOffset, loopConfigurationSliderView.LoopLimitations.GlobalMinDepthAllowed - currentValue, loopConfigurationSliderView.LoopLimitations.MinXOffset);
        // Minus stays enabled only while depth + X offset is strictly above the global minimum.
        // With depth 3 and X offset −1 the sum is 2, which is not above 2, so both minus buttons
        // turn off.
        var lowerLimit = (currentValue + loopConfigurationSliderView.LoopXOffset) > loopConfigurationSliderView.LoopLimitations.GlobalMinDepthAllowed;
        loopConfigurationSliderView.SliderDepth.MinusButtonEnabled(lowerLimit);
        loopConfigurationSliderView.SliderXOffset.MinusButtonEnabled(lowerLimit);
        // The upper bound is the global max minus depth, capped at MaxXOffset. For example, with
        // global max 10, depth 3 and MaxXOffset 5, the result is min(7, 5) = 5.
        UpdateMaxValue(loopConfigurationSliderView.SliderXOffset, loopConfigurationSliderView.LoopLimitations.GlobalMaxDepthAllowed - currentValue, loopConfigurationSliderView.LoopLimitations.MaxXOffset);
        // Plus stays enabled only while the sum is strictly below the global maximum. Both sliders
        // share the flag because raising either one raises the sum.
        var upperLimit = (currentValue + loopConfigurationSliderView.LoopXOffset) < loopConfigurationSliderView.LoopLimitations.GlobalMaxDepthAllowed;
        loopConfigurationSliderView.SliderDepth.PlusButtonEnabled(upperLimit);
        loopConfigurationSliderView.SliderXOffset.PlusButtonEnabled(upperLimit);
    }
    /// <summary>
    /// Mirror of the depth handler. Here the depth slider's range is recomputed from the new X
    /// offset and clamped to MinDepth and MaxDepth, and the stored LoopDepth forms the sum.
    /// </summary>
    private static void LoopXOffsetChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var loopConfigurationSliderView = (LoopConfigurationSliderView)bindable;
        var currentValue = (float)newvalue;
        if ((float)(Math.Round(currentValue / loopConfigurationSliderView.SliderStep) * loopConfigurationSliderView.SliderStep) != currentValue || loopConfigurationSliderView?.LoopLimitations is null)
        {
            return;
        }
        UpdateMinValue(loopConfigurationSliderView.SliderDepth, loopConfigurationSliderView.LoopLimitations.GlobalMinDepthAllowed - currentValue, loopConfigurationSliderView.LoopLimitations.MinDepth);
        var lowerLimit = (currentValue + loopConfigurationSliderView.LoopDepth) > loopConfigurationSliderView.LoopLimitations.GlobalMinDepthAllowed;
        loopConfigurationSliderView.SliderDepth.MinusButtonEnabled(lowerLimit);
        loopConfigurationSliderView.SliderXOffset.MinusButtonEnabled(lowerLimit);
        UpdateMaxValue(loopConfigurationSliderView.SliderDepth, loopConfigurationSliderView.LoopLimitations.GlobalMaxDepthAllowed - currentValue, loopConfigurationSliderView.LoopLimitations.MaxDepth);
        var upperLimit = (currentValue + loopConfigurationSliderView.LoopDepth) < loopConfigurationSliderView.LoopLimitations.GlobalMaxDepthAllowed;
        loopConfigurationSliderView.SliderXOffset.PlusButtonEnabled(upperLimit);
        loopConfigurationSliderView.SliderDepth.PlusButtonEnabled(upperLimit);
    }
    /// <summary>
    /// Same pattern as the depth handler for the second pair: a width change re-bounds the Y offset
    /// slider against the global width totals and MinYOffset/MaxYOffset.
    /// </summary>
    private static void LoopWidthChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var loopConfigurationSliderView = (LoopConfigurationSliderView)bindable;
        var currentValue = (float)newvalue;
        if ((float)(Math.Round(currentValue / loopConfigurationSliderView.SliderStep) * loopConfigurationSliderView.SliderStep) != currentValue || loopConfigurationSliderView?.LoopLimitations is null)
        {
            return;
        }
        UpdateMinValue(loopConfigurationSliderView.SliderYOffset, loopConfigurationSliderView.LoopLimitations.GlobalMinWidthAllowed - currentValue, loopConfigurationSliderView.LoopLimitations.MinYOffset);
        var lowerLimit = (currentValue + loopConfigurationSliderView.LoopYOffset) > loopConfigurationSliderView.LoopLimitations.GlobalMinWidthAllowed;
        loopConfigurationSliderView.SliderWidth.MinusButtonEnabled(lowerLimit);
        loopConfigurationSliderView.SliderYOffset.MinusButtonEnabled(lowerLimit);
        UpdateMaxValue(loopConfigurationSliderView.SliderYOffset, loopConfigurationSliderView.LoopLimitations.GlobalMaxWidthAllowed - currentValue, loopConfigurationSliderView.LoopLimitations.MaxYOffset);
        var upperLimit = (currentValue + loopConfigurationSliderView.LoopYOffset) < loopConfigurationSliderView.LoopLimitations.GlobalMaxWidthAllowed;
        loopConfigurationSliderView.SliderWidth.PlusButtonEnabled(upperLimit);
        loopConfigurationSliderView.SliderYOffset.PlusButtonEnabled(upperLimit);
    }
    /// <summary>
    /// A Y offset change re-bounds the width slider against the global width totals, clamped to
    /// MinWidth and MaxWidth, and uses the stored LoopWidth for the button checks.
    /// </summary>
    private static void LoopYOffsetChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var loopConfigurationSliderView = (LoopConfigurationSliderView)bindable;
        var currentValue = (float)newvalue;
        if ((float)(Math.Round(currentValue / loopConfigurationSliderView.SliderStep) * loopConfigurationSliderView.SliderStep) != currentValue || loopConfigurationSliderView?.LoopLimitations is null)
        {
            return;
        }
        UpdateMinValue(loopConfigurationSliderView.SliderWidth, loopConfigurationSliderView.LoopLimitations.GlobalMinWidthAllowed - currentValue, loopConfigurationSliderView.LoopLimitations.MinWidth);
        var lowerLimit = (currentValue + loopConfigurationSliderView.LoopWidth) > loopConfigurationSliderView.LoopLimitations.GlobalMinWidthAllowed;
        loopConfigurationSliderView.SliderWidth.MinusButtonEnabled(lowerLimit);
        loopConfigurationSliderView.SliderYOffset.MinusButtonEnabled(lowerLimit);
        UpdateMaxValue(loopConfigurationSliderView.SliderWidth, loopConfigurationSliderView.LoopLimitations.GlobalMaxWidthAllowed - currentValue, loopConfigurationSliderView.LoopLimitations.MaxWidth);
        var upperLimit = (currentValue + loopConfigurationSliderView.LoopWidth) < loopConfigurationSliderView.LoopLimitations.GlobalMaxWidthAllowed;
        loopConfigurationSliderView.SliderWidth.PlusButtonEnabled(upperLimit);
        loopConfigurationSliderView.SliderYOffset.PlusButtonEnabled(upperLimit);
    }

    /// <summary>
    /// Raises a proposed minimum to at least the slider's own limit before applying it. For
    /// example, a proposed −8 with limit −5 becomes −5, while a proposed −1 passes through
    /// unchanged.
    /// </summary>
    private static void UpdateMinValue(ConfigurationSlider targetedSlider, double newMinValue, double limit)
    {
        if (newMinValue < limit)
        {
            newMinValue = limit;
        }
        targetedSlider.UpdateMinValue(newMinValue);
    }
    /// <summary>
    /// Lowers a proposed maximum to at most the slider's own limit before applying it. For example,
    /// a proposed 7 with limit 5 becomes 5.
    /// </summary>
    private static void UpdateMaxValue(ConfigurationSlider targetedSlider, double newMaxValue, double limit)
    {
        if (newMaxValue > limit)
        {
            newMaxValue = limit;
        }
        targetedSlider.UpdateMaxValue(newMaxValue);
    }
}
