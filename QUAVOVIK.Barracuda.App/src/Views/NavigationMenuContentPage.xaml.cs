/*
 * Creates its own view model as binding context and, once the page has loaded, passes the view
 * model's opening mode to the embedded navigation menu view.
 */
using QUAVOVIK.Barracuda.App.ViewModels;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class NavigationMenuContentPage : ContentPage
{
	private readonly NavigationMenuContentViewModel _viewModel;

	public NavigationMenuContentPage()
	{
		// Builds the elements declared in XAML, including NavigationMenuContentView used in the
		// Loaded handler.
		InitializeComponent();

        _viewModel = new NavigationMenuContentViewModel();
        BindingContext = _viewModel;
    }

    private void NavigationMenuContentPage_OnLoaded(object sender, System.EventArgs e)
    {
        NavigationMenuContentView.ReceivedOpeningMode = _viewModel.OpeningMode;
    }
}
