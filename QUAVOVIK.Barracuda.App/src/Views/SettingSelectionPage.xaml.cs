/*
 * Code-behind for a settings picker page that takes its view model from the dependency resolver
 * and forwards list, search and switch events to it. Search text filters the items and turns
 * load-on-demand off while the search is non-empty. Switch toggles matter only in multi-selection
 * mode, where they can reveal a sticky confirm button. Tapping an item records it as the
 * selection.
 */
using QUAVOVIK.Barracuda.App.Helpers;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class SettingSelectionPage : ContentPage
{
    public SettingSelectionViewModel _viewModel { get; set; }

    public SettingSelectionPage()
    {
        InitializeComponent();
        // The view model must exist before it becomes the binding context, so bindings see it from
        // the start.
        _viewModel = DependencyResolver.Resolve<SettingSelectionViewModel>();
        BindingContext = _viewModel;
    }

    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        //filter the Item based on Value
        var oldValue = SearchEntry.Text;
        _viewModel.FilterValue(SearchEntry.Text);
        // hide the load more button when search criteria is not empty
        SettingSelectionListView.IsLoadOnDemandEnabled = string.IsNullOrEmpty(oldValue) ? true : false;
        // The filtered list can change height, so the scroll view re-measures its content.
        MainScrollView?.InvalidateMeasure();
    }

    private void SettingSelectionListView_LoadOnDemand(object sender, EventArgs e)
    {
        _viewModel.LoadItemsOnDemand();
        MainScrollView?.InvalidateMeasure();
    }

    private void Switch_OnToggled(object sender, ToggledEventArgs e)
    {
        if (!_viewModel.IsMultiSelection)
            return;

        _viewModel.CheckItemSelection();
        // Once the confirm button is showing, the change check is skipped, so later toggles never
        // hide it here.
        if (ConfirmStickyButton.IsVisible)
            return;

        var showConfirmButton = _viewModel.CheckSelectionChanged();
        if(showConfirmButton)
            ConfirmStickyButton.Show();
    }

    private void SettingSelectionListView_OnItemTapped(object sender, Telerik.Maui.RadTappedEventArgs<object> e)
    {
        if (e?.Data == null)
            return;

        // A tapped item that is not a ListPickerItemModel makes this cast throw
        // InvalidCastException.
        _viewModel.SelectedSectionItem = (ListPickerItemModel)e.Data;

        _viewModel.UpdateSelection();
    }
}
