/*
 * Draws a row of circles that shows progress through a sequence of steps, one circle per step,
 * colored by whether it comes before, at or after the current step. The first build happens in
 * StepIndicator_OnLoaded, and a private flag records it. After that, changes to CurrentStep or
 * TotalStep rebuild the row through PropertyChanged and UpdateStepIndicator. Before the first
 * build, such changes are ignored. The color, border and size properties are read only during a
 * build, so changing just those does not redraw the row until UpdateStepIndicator is called.
 */
using Microsoft.Maui.Controls.Shapes;

namespace QUAVOVIK.MAUI.GUI.CustomTools;

public partial class StepIndicator : ContentView
{
    /// <summary>
    /// Set after the first build. UpdateStepIndicator returns early until it is true, so property
    /// changes made before load never touch MainStackLayout.
    /// </summary>
    private bool _isLoaded;
    /// <summary>
    /// This value is 1-based. A value of 0 makes every circle take NextStepColor. A value above
    /// TotalStep makes every circle take PreviousStepColor.
    /// </summary>
    public static readonly BindableProperty CurrentStepProperty =
        BindableProperty.Create("CurrentStep",
            typeof(int),
            typeof(StepIndicator),
            0,
            defaultBindingMode: BindingMode.TwoWay, propertyChanged: PropertyChanged);
    /// <summary>
    /// Sets the number of circles drawn. Zero or a negative value draws none.
    /// </summary>
    public static readonly BindableProperty TotalStepProperty =
        BindableProperty.Create("TotalStep",
            typeof(int),
            typeof(StepIndicator),
            0,defaultBindingMode:BindingMode.TwoWay, propertyChanged: PropertyChanged);

    public static readonly BindableProperty PreviousStepColorProperty =
        BindableProperty.Create("PreviousStepColor",
            typeof(Color),
            typeof(StepIndicator),
            Color.FromArgb("#DCDCDC"), defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty CurrentStepColorProperty =
        BindableProperty.Create("CurrentStepColor",
            typeof(Color),
            typeof(StepIndicator),
            Color.FromArgb("#1F325B"), defaultBindingMode: BindingMode.TwoWay);
    
    /// <summary>
    /// Used only when CurrentStepBorderVisible is true, as the stroke of the ring around the
    /// current circle.
    /// </summary>
    public static readonly BindableProperty BorderCurrentStepColorProperty =
        BindableProperty.Create("BorderCurrentStepColor",
            typeof(Color),
            typeof(StepIndicator),
            Color.FromArgb("#1F325B"), defaultBindingMode: BindingMode.TwoWay);
    public static readonly BindableProperty NextStepColorProperty =
        BindableProperty.Create("NextStepColor",
            typeof(Color),
            typeof(StepIndicator),
            Color.FromArgb("#DCDCDC"), defaultBindingMode: BindingMode.TwoWay);
    
    public static readonly BindableProperty CurrentStepBorderVisibleProperty =
        BindableProperty.Create("CurrentStepBorderVisible",
            typeof(bool),
            typeof(StepIndicator),
            false,defaultBindingMode:BindingMode.TwoWay);
    
    /// <summary>
    /// Sets the diameter of each circle. The current-step ring is Size + 6, so it extends 3 units
    /// beyond the circle on every side.
    /// </summary>
    public static readonly BindableProperty SizeProperty =
        BindableProperty.Create("Size",
            typeof(double),
            typeof(StepIndicator),
            9d, defaultBindingMode: BindingMode.TwoWay);
    
    public int CurrentStep
    {
        get => (int)GetValue(CurrentStepProperty);
        set => SetValue(CurrentStepProperty, value);
    }

    public int TotalStep
    {
        get => (int)GetValue(TotalStepProperty);
        set => SetValue(TotalStepProperty, value);
    }

    public Color PreviousStepColor
    {
        get => (Color)GetValue(PreviousStepColorProperty);
        set => SetValue(PreviousStepColorProperty, value);
    }

    public Color CurrentStepColor
    {
        get => (Color)GetValue(CurrentStepColorProperty);
        set => SetValue(CurrentStepColorProperty, value);
    }
    
    public Color BorderCurrentStepColor
    {
        get => (Color)GetValue(BorderCurrentStepColorProperty);
        set => SetValue(BorderCurrentStepColorProperty, value);
    }

    public Color NextStepColor
    {
        get => (Color)GetValue(NextStepColorProperty);
        set => SetValue(NextStepColorProperty, value);
    }
    
    public bool CurrentStepBorderVisible
    {
        get => (bool)GetValue(CurrentStepBorderVisibleProperty);
        set => SetValue(CurrentStepBorderVisibleProperty, value);
    }
    
    public double Size
    {
        get => (double)GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }

    public StepIndicator()
    {
        InitializeComponent();
    }

    private void StepIndicator_OnLoaded(object sender, EventArgs e)
    {
        // InitStepIndicator only appends, so a second run of this handler without this guard would
        // add a duplicate row.
        if (_isLoaded) return;
        InitStepIndicator();
        _isLoaded = true;
    }

    public void UpdateStepIndicator()
    {
        if (!_isLoaded)
            return;

        // Clearing is required before rebuilding, because InitStepIndicator adds to the layout
        // without removing existing children.
        MainStackLayout.Clear();
        InitStepIndicator();
    }

    private void InitStepIndicator()
    {
        for (int index = 0; index < TotalStep; index++)
        {
             
            // Each step gets its own Grid so that the optional ring and the circle share one cell
            // and stay centered on each other.
            var main = new Grid()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(2.5, 5, 2.5, 0)
            };
            var child = new Ellipse()
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = Size,
                HeightRequest = Size,
                StrokeThickness = 0
            };
            // Converts the 1-based CurrentStep into a 0-based index. For example, with TotalStep 4
            // and CurrentStep 2 this gives 1: index 0 is previous, index 1 is current, and indexes
            // 2 and 3 are next.
            int iCurrentStepMinus1 = CurrentStep - 1;
            
            if (index < iCurrentStepMinus1)
            {
                child.Fill = PreviousStepColor;
                main.Children.Add(child);
            }
            else if (iCurrentStepMinus1 == index)
            {
                if (CurrentStepBorderVisible)
                {
                    // The ring is added to the Grid before the circle, so the filled circle is
                    // drawn on top of the ring's transparent center.
                    var border = new Ellipse()
                    {
                        WidthRequest = Size + 6,
                        HeightRequest = Size + 6,
                        StrokeThickness = 2,
                        Stroke = BorderCurrentStepColor,
                        Fill = Colors.Transparent,
                        Margin = new Thickness(0),
                    };
                    main.Children.Add(border);
                }
                child.Fill = CurrentStepColor;
                child.Margin = new Thickness(0);
                main.Children.Add(child);
            }
            else
            {
                child.Fill = NextStepColor;
                main.Children.Add(child);
            }
            MainStackLayout.Add(main);
        }
    }

    /// <summary>
    /// Shared by CurrentStep and TotalStep, so after load, setting both of them rebuilds the whole
    /// row twice.
    /// </summary>
    private static void PropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is StepIndicator stepIndicator)
        {
            stepIndicator.UpdateStepIndicator();
        }
    }
}
