/*
 * Code-behind for a view holding a color and a text meaning as bindable properties; each wrapper
 * only reads or writes the property store, so bindings and direct sets share one value.
 */
using Microsoft.Maui.Graphics;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer.DebugTool;

public partial class TargetColorView
{
	/// <summary>
	/// Starts black; TwoWay lets changes made in the view flow back to the bound source.
	/// </summary>
	public static readonly BindableProperty TargetColorProperty =
		BindableProperty.Create(nameof(TargetColor), typeof(Color), typeof(TargetColorView), Colors.Black, BindingMode.TwoWay);

	public static readonly BindableProperty ColorMeaningProperty =
		BindableProperty.Create(nameof(ColorMeaning), typeof(string), typeof(TargetColorView), "Unknown", BindingMode.TwoWay);

	public TargetColorView()
	{
		InitializeComponent();
	}

	public Color TargetColor
	{
		get => (Color)GetValue(TargetColorProperty);
		set => SetValue(TargetColorProperty, value);
	}

	public string ColorMeaning
	{
		get => (string)GetValue(ColorMeaningProperty);
		set => SetValue(ColorMeaningProperty, value);
	}
}
