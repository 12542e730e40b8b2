/*
 * Code-behind for a settings view that binds a dependency-resolved view model, loads its data on
 * the first Loaded event, reloads it on pull-to-refresh, and expands every group when a group
 * header is tapped.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

public partial class DiagnosticsSettingsView
{
    private bool _isLoaded;
    private readonly DiagnosticSettingsCommonViewModel _commonViewModel;

    public DiagnosticsSettingsView()
    {
        InitializeComponent();

        _commonViewModel = DependencyResolver.Resolve<DiagnosticSettingsCommonViewModel>();
        BindingContext = _commonViewModel;
    }

    private async void DiagnosticsSettingsView_OnLoaded(object? sender, EventArgs e)
    {
        // Loaded can fire more than once, so this flag limits the automatic load to the first
        // time.
        if (_isLoaded)
        {
            return;
        }

        _isLoaded = true;

        await _commonViewModel.InternalLoadData();
    }

    private async void Refresher_OnRefreshing(object? sender, EventArgs e)
    {
        await _commonViewModel.InternalLoadData();
        // Clears the refresh indicator once the reload finishes.
        Refresher.IsRefreshing = false;
    }

    private void SettingsListView_OnGroupTapped(object? sender, Telerik.Maui.RadTappedEventArgs<Telerik.Maui.Controls.CollectionView.GroupContext> e)
    {
        var dataView = SettingsListView.GetDataView();
        dataView.ExpandAll();
    }
}
