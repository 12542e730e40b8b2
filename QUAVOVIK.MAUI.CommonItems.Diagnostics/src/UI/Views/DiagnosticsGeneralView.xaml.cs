/*
 * Resolves its view model from the dependency resolver and uses it as the binding context, loads
 * data on the first Loaded event, reloads it on pull-to-refresh, and passes configuration list
 * taps to the view model.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

public partial class DiagnosticsGeneralView
{
    private readonly DiagnosticGeneralCommonViewModel _commonViewModel;
    private bool _loaded;

    public DiagnosticsGeneralView()
    {
        InitializeComponent();

        _commonViewModel = DependencyResolver.Resolve<DiagnosticGeneralCommonViewModel>();
        BindingContext = _commonViewModel;
    }

    private async void ContentView_Loaded(object sender, EventArgs e)
    {
        // The flag restricts loading to the first Loaded event.
        if (_loaded) return;
        _loaded = true;

        await _commonViewModel.LoadData();
    }

    private async void Refresher_OnRefreshing(object sender, EventArgs e)
    {
        await _commonViewModel.LoadData();
        // Cleared only after the awaited load, so the spinner stays visible until data returns.
        Refresher.IsRefreshing = false;
    }

    private void ConfigurationList_OnItemTapped(object sender, GUI.CustomTools.Models.ItemTapEventArgs e)
    {
        _commonViewModel.AppDataClickCommandAction();
    }
}
