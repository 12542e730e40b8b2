/*
 * Code-behind that resolves its view model, binds it, passes menu selections to it and starts
 * support-zone initialization on the first Loaded event.
 */
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.Barracuda.App.Views.Components;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class SupportPage
{
    private bool _loaded;
    private readonly SupportViewModel _viewModel;
    public SupportPage()
	{
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<SupportViewModel>();
        BindingContext = _viewModel;
	}

    private void MenuListView_OnOnItemSelected(object? sender, MenuListViewSelectedItemEventArgs e)
    {
        _viewModel.HandleSelectedItemAction(e.SelectedItem);
    }

    private async void SupportPage_OnLoaded(object? sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }

        // Set before the await, so a Loaded event raised while initialization is still running
        // returns early instead of starting it again.
        _loaded = true;

        await _viewModel.InitializeSupportZones();
    }
}
