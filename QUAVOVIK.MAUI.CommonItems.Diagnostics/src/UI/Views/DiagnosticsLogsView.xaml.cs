/*
 * Resolves its view model from the dependency resolver, uses it as binding context, reloads the
 * logs list on load and on pull-to-refresh, and passes tapped items to it.
 */
using System;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

public partial class DiagnosticsLogsView
{
    private readonly DiagnosticSensorLogCommonViewModel _viewModel;

    public DiagnosticsLogsView()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<DiagnosticSensorLogCommonViewModel>();
        BindingContext = _viewModel;
    }

    private async void ContentView_Loaded(object sender, EventArgs e)
    {
        await _viewModel.InitLogsList();
    }

    private async void Refresher_OnRefreshing(object sender, EventArgs e)
    {
        // Clears the refresh indicator before the reload, so it stops at once rather than after
        // loading finishes.
        Refresher.IsRefreshing = false;
        await _viewModel.InitLogsList();
    }

    private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
    {
        // Null arguments or item-less taps are ignored.
        if (e?.Item == null)
        {
            return;
        }

        _viewModel.HandleSelectedLogItem(e.Item);
    }
}
