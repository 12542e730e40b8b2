/*
 * Loads the work-in-progress page layout and binds it to a WorkInProgressViewModel taken from the
 * dependency resolver.
 */
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class WorkInProgressPage : ContentPage
{
	public WorkInProgressPage()
	{
		InitializeComponent();

        BindingContext = DependencyResolver.Resolve<WorkInProgressViewModel>();
    }
}
