/*
 * Page whose XAML bindings resolve against a MetroLog log controller.
 */
using MetroLog;
using MetroLog.Maui;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class LogsPage : ContentPage
{
	public LogsPage()
	{
		InitializeComponent();
		// Each page instance gets its own new controller.
		BindingContext = new LogController();
	}
}
