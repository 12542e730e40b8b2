/*
 * Binds the teach-in page to the teach-in view model held by the app's main view model and, when
 * teach-in finishes, makes launching visible again and raises the close event.
 */
using QUAVOVIK.Barracuda.App.Contracts.Navigation;
using QUAVOVIK.Barracuda.App.Contracts.TeachIn;
using QUAVOVIK.Barracuda.App.Services.Navigation;
using QUAVOVIK.Barracuda.App.ViewModels.TeachIn;
using QUAVOVIK.Barracuda.Logic.Contracts.Lift;
using QUAVOVIK.Barracuda.Logic.Domain;
using QUAVOVIK.Barracuda.Logic.Navigation;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Barracuda.App.Views.TeachIn;

using static QUAVOVIK.Barracuda.Logic.Navigation.NavigationPages;

public partial class TeachInPage : ContentPage
{

	TeachInViewModel ViewModel = null;

	public TeachInPage()
	{
		InitializeComponent();
		
		// Binding to this shared instance makes the markup's bindings resolve against it.
		ViewModel = App.MainViewModel.TeachInViewModel;
		BindingContext = ViewModel;

		ViewModel.TeachInFinished += ViewModelOnTeachInFinished;

		// Do not wait async method no hang up UI Thread
		Task.Run(async () => IsLaunchTeachInVisible = InitializeController.SasControl.IsAddOnPopulated);

        // Runs the appearing logic once during construction too.
        OnAppearing();
    }

	private void ViewModelOnTeachInFinished(object sender, EventArgs e)
	{
		IsLaunchTeachInVisible = true;

        // With no subscriber, raising is skipped.
        if(this.CloseButtonPressed != null)
		{
			this.CloseButtonPressed(this, EventArgs.Empty);
		}
    }
}
