// Stand-in for Telerik UI for .NET MAUI: the radial gauge with its axis and coloured ranges. The gauge holds them
// (their bindings follow its BindingContext); it draws nothing.
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Telerik.Maui.Controls.Gauges;

namespace Telerik.Maui.Controls
{
    public abstract class RadGaugeBase : View
    {
        public static readonly BindableProperty AxisProperty =
            BindableProperty.Create(nameof(Axis), typeof(GaugeAxisBase), typeof(RadGaugeBase),
                propertyChanged: (b, _, n) => Inherit((BindableObject)n, b.BindingContext));

        public static readonly BindableProperty RangesProperty =
            BindableProperty.Create(nameof(Ranges), typeof(GaugeRangesDefinition), typeof(RadGaugeBase),
                propertyChanged: (b, _, n) => Inherit((BindableObject)n, b.BindingContext));

        public GaugeAxisBase Axis
        {
            get => (GaugeAxisBase)GetValue(AxisProperty);
            set => SetValue(AxisProperty, value);
        }

        public GaugeRangesDefinition Ranges
        {
            get => (GaugeRangesDefinition)GetValue(RangesProperty);
            set => SetValue(RangesProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Inherit(Axis, BindingContext);
            Inherit(Ranges, BindingContext);
        }

        /// <summary>
        /// The axis and the range definition are property values here, not child elements, so this
        /// call is the only way they get the gauge's BindingContext. It runs when either one is set
        /// and whenever the context changes, and a null part is skipped.
        /// </summary>
        private static void Inherit(BindableObject part, object bindingContext)
        {
            if (part != null)
            {
                SetInheritedBindingContext(part, bindingContext);
            }
        }
    }

    public class RadRadialGauge : RadGaugeBase
    {
        public static readonly BindableProperty StartAngleProperty =
            BindableProperty.Create(nameof(StartAngle), typeof(double), typeof(RadRadialGauge), 0d);

        public static readonly BindableProperty SweepAngleProperty =
            BindableProperty.Create(nameof(SweepAngle), typeof(double), typeof(RadRadialGauge), 360d);

        public double StartAngle
        {
            get => (double)GetValue(StartAngleProperty);
            set => SetValue(StartAngleProperty, value);
        }

        public double SweepAngle
        {
            get => (double)GetValue(SweepAngleProperty);
            set => SetValue(SweepAngleProperty, value);
        }
    }
}

namespace Telerik.Maui.Controls.Gauges
{
    public abstract class GaugeAxisBase : BindableObject
    {
        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(GaugeAxisBase), 0d);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(GaugeAxisBase), 100d);

        public static readonly BindableProperty ShowLabelsProperty =
            BindableProperty.Create(nameof(ShowLabels), typeof(bool), typeof(GaugeAxisBase), true);

        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(GaugeAxisBase), 1d);

        public static readonly BindableProperty TickThicknessProperty =
            BindableProperty.Create(nameof(TickThickness), typeof(double), typeof(GaugeAxisBase), 1d);

        public static readonly BindableProperty TickLengthProperty =
            BindableProperty.Create(nameof(TickLength), typeof(double), typeof(GaugeAxisBase), 0d);

        public static readonly BindableProperty TickOffsetProperty =
            BindableProperty.Create(nameof(TickOffset), typeof(double), typeof(GaugeAxisBase), 0d);

        public static readonly BindableProperty LabelOffsetProperty =
            BindableProperty.Create(nameof(LabelOffset), typeof(double), typeof(GaugeAxisBase), 0d);

        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        public bool ShowLabels { get => (bool)GetValue(ShowLabelsProperty); set => SetValue(ShowLabelsProperty, value); }

        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }

        public double TickThickness { get => (double)GetValue(TickThicknessProperty); set => SetValue(TickThicknessProperty, value); }

        public double TickLength { get => (double)GetValue(TickLengthProperty); set => SetValue(TickLengthProperty, value); }

        public double TickOffset { get => (double)GetValue(TickOffsetProperty); set => SetValue(TickOffsetProperty, value); }

        public double LabelOffset { get => (double)GetValue(LabelOffsetProperty); set => SetValue(LabelOffsetProperty, value); }
    }

    public class GaugeLinearAxis : GaugeAxisBase
    {
        public static readonly BindableProperty StepProperty =
            BindableProperty.Create(nameof(Step), typeof(double), typeof(GaugeLinearAxis), 0d);

        public double Step { get => (double)GetValue(StepProperty); set => SetValue(StepProperty, value); }
    }

    public abstract class GaugeRangeBase : BindableObject
    {
        public static readonly BindableProperty FromProperty =
            BindableProperty.Create(nameof(From), typeof(double), typeof(GaugeRangeBase), 0d);

        public static readonly BindableProperty ToProperty =
            BindableProperty.Create(nameof(To), typeof(double), typeof(GaugeRangeBase), 0d);

        public double From { get => (double)GetValue(FromProperty); set => SetValue(FromProperty, value); }

        public double To { get => (double)GetValue(ToProperty); set => SetValue(ToProperty, value); }
    }

    public class GaugeRange : GaugeRangeBase
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(GaugeRange));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    public class GaugeRangesDefinition : BindableObject
    {
        public GaugeRangesDefinition()
        {
            // A range gets the current context when it is added, and again when the definition's
            // own context changes. A removed range keeps the context it was last given.
            Ranges.CollectionChanged += (_, e) =>
            {
                foreach (BindableObject range in e.NewItems ?? new object[0])
                {
                    SetInheritedBindingContext(range, BindingContext);
                }
            };
        }

        /// <summary>
        /// These three are plain properties with no BindableProperty behind them, so XAML can give
        /// them fixed values but not bindings.
        /// </summary>
        public double StartThickness { get; set; }

        public double EndThickness { get; set; }

        public double Offset { get; set; }

        public ObservableCollection<GaugeRangeBase> Ranges { get; } = new();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            foreach (var range in Ranges)
            {
                SetInheritedBindingContext(range, BindingContext);
            }
        }
    }
}
