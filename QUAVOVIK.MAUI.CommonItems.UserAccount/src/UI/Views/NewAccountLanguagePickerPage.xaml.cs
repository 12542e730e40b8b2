/*
 * Code-behind for a page where a new account's language is chosen: the constructor creates a view
 * model and makes it the binding context, and each list tap passes the tapped item to that view
 * model before asking it to update the selection.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;
using Microsoft.Maui.Controls;
using Telerik.Maui;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views
{
    public partial class NewAccountLanguagePickerPage : ContentPage
    {
        private readonly NewAccountLanguagePickerViewModel _viewModel;

        public NewAccountLanguagePickerPage()
        {
            InitializeComponent();
            _viewModel = new NewAccountLanguagePickerViewModel();
            BindingContext = _viewModel;
        }

        private void LanguageSelectionListView_ItemTapped(object sender, RadTappedEventArgs<object> e)
        {
            // A tap with no event args or no data is ignored, so the current selection is left as
            // it was.
            if (e?.Data == null)
                return;

            // The cast throws InvalidCastException if the tapped data is not a
            // ListPickerItemModel.
            _viewModel.SelectedItem = (GUI.Common.ListItem.ListPickerItemModel)e.Data;
            _viewModel.UpdateSelection();
        }
    }
}
