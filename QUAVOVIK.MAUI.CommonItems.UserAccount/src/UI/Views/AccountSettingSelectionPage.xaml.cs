/*
 * Code-behind for a settings picker page that creates and binds its own SettingSelectionViewModel
 * and forwards list events to it. Typing filters the list, toggles in multi-selection mode can
 * reveal a sticky confirm button, and taps pass the tapped item to the view model.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using Microsoft.Maui.Controls.Shapes;
using Telerik.Maui;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

internal partial class AccountSettingSelectionPage : ContentPage
{
    private readonly SettingSelectionViewModel _viewModel;

    public AccountSettingSelectionPage()
    {
        InitializeComponent();

        _viewModel = new SettingSelectionViewModel();
        BindingContext = _viewModel;
    }

    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Null or empty search text turns load on demand back on below, so paging runs only on the
        // unfiltered list.
        var searchValue = SearchEntry.Text;
        
        //Filter the item list by new written value
        _viewModel.FilterValue(SearchEntry.Text);

        //look if load on demand should be enabled
        SettingSelectionListView.IsLoadOnDemandEnabled = string.IsNullOrEmpty(searchValue);
        
        //rerender scrollview
        MainScrollView?.InvalidateMeasure();
    }

    private void SettingSelectionListView_LoadOnDemand(object sender, EventArgs e)
    {
        _viewModel.LoadItemsOnDemand();
        
        //rerender scrollview
        MainScrollView?.InvalidateMeasure();
    }

    private void Switch_OnToggled(object sender, ToggledEventArgs e)
    {
        if (!_viewModel.IsMultiSelection)
        {
            return;
        }

        _viewModel.CheckItemSelection();
        
        // Show runs only while the button is hidden and the view model reports a changed
        // selection.
        if (!ConfirmStickyButton.IsVisible 
            && _viewModel.CheckSelectionChanged())
        {
            ConfirmStickyButton.Show();
        }
    }

    private void SettingSelectionListView_OnItemTapped(object sender, RadTappedEventArgs<object> e)
    {
        if (e?.Data == null)
        {
            return;
        }
        
        // Tapped data must be a ListPickerItemModel, or this cast throws.
        _viewModel.SelectedSectionItem = (ListPickerItemModel)e.Data;
        _viewModel.UpdateSelection();
    }
}
