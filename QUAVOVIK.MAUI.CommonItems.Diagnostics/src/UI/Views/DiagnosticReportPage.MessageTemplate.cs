/*
 * Builds the screen's template as a stack holding a bordered, fixed-height editor, and returns it
 * as the template content. The editor's text is bound to DiagnosticMessage, and its text and focus
 * events go to the page's handlers.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

public partial class DiagnosticReportPage : ContentPage
{
	private object LoadDataTemplate()
	{
		// AutoSize is disabled so the editor keeps its 190 height as text grows and scrolls
		// instead.
		Editor diagnosticMessageEditor = new Editor
		{
			StyleId = "DiagnosticMessageEditor",
			HeightRequest = 190D,
			AutoSize = EditorAutoSizeOption.Disabled,
			VerticalOptions = LayoutOptions.FillAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Placeholder = CommonResources.DIAGNOSTIC_REPORT_MESSAGE_PLACEHOLDER,
			Margin = new Thickness(10D, 0D, 10D, 0D)
		};
		diagnosticMessageEditor.SetBinding(Editor.TextProperty, "DiagnosticMessage");
		diagnosticMessageEditor.TextChanged += DiagnosticMessage_OnTextChanged;
		diagnosticMessageEditor.Focused += InstallDiagNote_Focused;
		diagnosticMessageEditor.Unfocused += Entry_Unfocused;
		diagnosticMessageEditor.AutomationId = "DiagnosticReportPage_DiagnosticsMessage_Editor";

		// The border is 10 taller than the editor it wraps.
		Border border = new Border
		{
			HeightRequest = 200D
		};
		// The page's own resources win, and application resources are searched only when the page
		// lacks the key. A null Application.Current makes the check false.
		if (Resources.TryGetValue("EntryBorderStyle", out object borderStyle)
			|| (Application.Current?.Resources.TryGetValue("EntryBorderStyle", out borderStyle) ?? false))
		{
			// A resource that is not a Style yields null here.
			border.Style = borderStyle as Style;
		}
		border.Content = diagnosticMessageEditor;

		StackLayout layout = new StackLayout();
		layout.Children.Add(border);
		return layout;
	}
}
