/*
 * Code-behind for the dashboard page: it resolves a view model, binds it, and hands the page's
 * load, pull-to-refresh and list-tap events to it.
 */
using System;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels;

namespace QUAVOVIK.Teldabex.App.Views;

public partial class DashboardPage
{
    private bool _loaded;

    private readonly DashboardViewModel _viewModel;
    
    public DashboardPage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<DashboardViewModel>();
        BindingContext = _viewModel;
    }

    private async void DashboardPage_OnLoaded(object sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }

        // The flag is cleared again after the refresh, so it only skips a load that arrives while
        // one is still running, not later loads.
        _loaded = true;
        await RefreshData();
        _loaded = false;
    }

    public async Task RefreshData()
    {
        await _viewModel.Init();
    }

    public async Task HandleNotifications()
    {
        await _viewModel.HandleNotifications();
    }

    private async void Refresher_OnRefreshing(object sender, EventArgs e)
    {
        await RefreshData();
        // The spinner is turned off only once the awaited refresh has finished.
        Refresher.IsRefreshing = false;
    }

    private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        // Taps that carry no item are ignored.
        if (e?.Item is null)
        {
            return;
        }

        _viewModel.SelectedSectionItem = e.Item;

        _viewModel.HandleSelectedItemAction();
    }
}
