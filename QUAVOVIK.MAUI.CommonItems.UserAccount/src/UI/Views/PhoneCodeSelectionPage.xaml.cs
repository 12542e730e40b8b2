/*
 * Connects the country phone code list to its view model. Tapping an item stores it as the
 * selection and awaits the view model's confirmation. Typing filters through the view model and
 * stops load-more while any text is present. After each filter or load, the scroll view is
 * measured again.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

public partial class PhoneCodeSelectionPage
{
    private PhoneCodeSelectionViewModel _viewModel { get; set; }

    public PhoneCodeSelectionPage()
    {
        InitializeComponent();
        _viewModel = new PhoneCodeSelectionViewModel();
        BindingContext = _viewModel;
    }

    private async void PhoneCodeSelectionListView_ItemTapped(object? sender, Telerik.Maui.RadTappedEventArgs<object?> e)
    {
        // Taps with no item are ignored, because the cast below assumes each item is a
        // CountryPhone.
        if (e?.Data == null)
        {
            return;
        }
        _viewModel.SelectedItem = (CountryPhone)e.Data;
        await _viewModel.SelectItem();
    }

#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.
    private bool CountryNameFilter(object arg)
    {
        // Both sides are lowercased, so the match ignores case, and an empty search matches every
        // country.
        var searchText = SearchEntry.Text.ToLower();
        return ((CountryPhone)arg).CountryName.ToLower().Contains(searchText);
    }
#pragma warning restore CS8625 // Cannot convert null literal to non-nullable reference type.

    private void SearchEntry_TextChanged(object? sender, TextChangedEventArgs e)
    {
        var text = SearchEntry.Text;
        _viewModel.FilterValue(SearchEntry.Text);
        // Load-more is offered only when the box is empty, so typing "fr" turns it off and
        // clearing the text turns it back on.
        PhoneCodeSelectionListView.IsLoadOnDemandEnabled = string.IsNullOrEmpty(text);
        // The list sits inside a ScrollView, so a change in its item count needs a new measure.
        MainScrollView?.InvalidateMeasure();
    }

    private void PhoneCodeSelectionListView_LoadOnDemand(object sender, EventArgs e)
    {
        _viewModel.LoadItemsOnDemand();
        MainScrollView?.InvalidateMeasure();
    }
}
