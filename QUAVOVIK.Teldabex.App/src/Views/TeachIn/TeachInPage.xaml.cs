/*
 * Page code-behind that resolves its view model, binds to it, and passes UI events on: appearing
 * starts loading, tapping a list item sets the selection and runs its action, and pull-to-refresh
 * reloads the data.
 */
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

public partial class TeachInPage : ContentPage
{
    private readonly TeachInViewModel _viewModel;

    public TeachInPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<TeachInViewModel>();
        BindingContext = _viewModel;
    }

    private void TeachInPage_OnAppearing(object? sender, EventArgs e)
    {
        // Init runs on a background thread and is not awaited, so the page shows before loading
        // finishes.
        Task.Run(_viewModel.Init);
    }

    private void ConfigurationList_OnItemTapped(object? sender, QUAVOVIK.MAUI.GUI.CustomTools.Models.ItemTapEventArgs e)
    {
        if (e?.Item == null)
        {
            return;
        }
        // The item is stored before the action call.
        _viewModel.SelectedSectionItem = e.Item;
        _viewModel.HandleSelectedItemAction();
    }

    private async void Refresher_OnRefreshing(object? sender, EventArgs e)
    {
        await _viewModel.Init();
        // Reset only after Init completes, so the refresh spinner stays visible during the reload.
        Refresher.IsRefreshing = false;
    }
}
