/*
 * Code-behind for the sensor search page: it resolves the view model, binds it, runs the first
 * refresh only on the first Loaded event, and forwards pull-to-refresh and list taps to the view
 * model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using QUAVOVIK.Teldabex.App.ViewModels.Main;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Teldabex.App.Views.Main;

public partial class SearchDevicePage : ContentPage
{
    /// <summary>
    /// Set on the first load so that any later Loaded event does not rerun setup.
    /// </summary>
    private bool _loaded;
    private readonly SearchDeviceViewModel _viewModel;

    public SearchDevicePage()
    {
        InitializeComponent();

        //Create the viewModel and attach it to the view
        _viewModel = DependencyResolver.Resolve<SearchDeviceViewModel>();
        BindingContext = _viewModel;
    }

    private async void ContentPage_Loaded(object sender, EventArgs e)
    {
        // Do not launch initialization again if already loaded
        if (_loaded)
            return;

        _loaded = true;

        //Set the visibility of the SimulationModePanel depending on the value in App.IsMockMode
        SimulationModePanel.IsVisible = App.IsMockMode;

        await _viewModel.Refresh();
    }

    private async void RefreshView_OnRefreshing(object? sender, EventArgs e)
    {
        // The pull spinner is cleared at once, and the busy indicator bound to IsBusy shows
        // progress during the refresh instead.
        Refresher.IsRefreshing = false;
        await _viewModel.Refresh();
    }

    private void ConfigurationList_OnItemTapped(object? sender, ItemTapEventArgs e)
    {
        // Taps that carry no item leave the current selection unchanged.
        if (e?.Item == null)
            return;

        _viewModel.SelectedDevice = e.Item;
    }
}
