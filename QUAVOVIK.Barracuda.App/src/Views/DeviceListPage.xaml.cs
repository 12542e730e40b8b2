/*
 * Binds the page to a view model resolved from the dependency resolver, refreshes it once on first
 * load and again on each pull-to-refresh, and passes tapped items to it as the selected device.
 */
using System;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls;



namespace QUAVOVIK.Barracuda.App.Views;


public partial class DeviceListPage
{
    /// <summary>
    /// Set on the first Loaded event so that later Loaded events skip the initial refresh.
    /// </summary>
    private bool _loaded;
    private readonly DeviceListViewModel _viewModel;


    public DeviceListPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<DeviceListViewModel>();
        BindingContext = _viewModel;
    }


    private async void ContentPage_Loaded(object sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }
        _loaded = true;

        await ((DeviceListViewModel)BindingContext).Refresh();
    }


    private async void RefreshView_OnRefreshing(object sender, EventArgs e)
    {
        // The pull indicator is cleared before the refresh starts, so it does not stay visible
        // while the refresh runs.
        Refresher.IsRefreshing = false;
        await ((DeviceListViewModel)BindingContext).Refresh();
    }


    private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        // Taps with no event data or no item leave the current selection unchanged.
        if (e?.Item == null)
        {
            return;
        }

        _viewModel.SelectedDevice = e.Item;
    }
}
