/*
 * Code-behind for the diagnostic report page: the view model resolved in the constructor receives
 * every page event, from initialization on appearing to refreshing the message and note length
 * counters, while focus changes go to ScrollKeyboardHandler with the page's stack layout and
 * scroll view.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Handlers;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

public partial class DiagnosticReportPage : ContentPage
{
	private readonly DiagnosticReportViewModel _viewModel;

	protected override async void OnAppearing()
	{
		base.OnAppearing();
		// OnAppearing fires on each return to the page, so Init runs every time, not just once.
		await _viewModel.Init();
	}

	private void DiagnosticMessage_OnTextChanged(object sender, TextChangedEventArgs e)
	{
		_viewModel.UpdateDiagnosticMessageLengthText();
	}

	private void InstallationNote_OnTextChanged(object sender, TextChangedEventArgs e)
	{
		_viewModel.UpdateInstallationNoteLengthText();
	}

	private void InstallDiagNote_Focused(object sender, FocusEventArgs e)
	{
		ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
	}

	private void Entry_Unfocused(object sender, FocusEventArgs e)
	{
		ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
	}

	/// <summary>
	/// Static and new per realization; the numeric keyboard applies to the sensor ID field only,
	/// and its text binds two-way to SensorId.
	/// </summary>
	private static DataTemplate CreateSensorIdEntryTemplate()
	{
		return new DataTemplate(() =>
		{
			EntryComponents sensorIdEntry = new EntryComponents();
			sensorIdEntry.SetValue(EntryComponents.EntryTextPlaceholderProperty, CommonResources.SENSOR_ID);
			sensorIdEntry.SetValue(EntryComponents.EntryTitleProperty, CommonResources.SENSOR_ID);
			sensorIdEntry.SetBinding(EntryComponents.EntryTextProperty, new Binding(nameof(DiagnosticReportViewModel.SensorId), BindingMode.TwoWay));
			sensorIdEntry.SetValue(EntryComponents.EntryKeyboardProperty, Keyboard.Numeric);
			sensorIdEntry.SetValue(Element.AutomationIdProperty, "DiagnosticReportPage_SensorId_EntryComponents");
			return sensorIdEntry;
		});
	}
}
