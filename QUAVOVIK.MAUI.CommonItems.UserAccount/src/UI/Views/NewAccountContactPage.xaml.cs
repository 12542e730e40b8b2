/*
 * Code-behind of the sign-up contact step: binds a new contact view model, hands it the page's data form,
 * starts the phone code from the country chosen at the preferences step once the page is loaded, opens the
 * phone code picker on a tap of the code, and forwards each entry's focus changes to the keyboard scroll handler.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;
using QUAVOVIK.MAUI.GUI.Common.Handlers;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

public partial class NewAccountContactPage : ContentPage
{
    private readonly NewAccountContactViewModel _viewModel;

    private bool _isLoaded;

    public NewAccountContactPage()
    {
        InitializeComponent();
        _viewModel = new NewAccountContactViewModel();
        BindingContext = _viewModel;
        _viewModel._dataForm = dataForm;
    }

    private void NewAccountContactPage_OnLoaded(object sender, EventArgs e)
    {
        if (_isLoaded)
            return;

        _isLoaded = true;
        var countryCode = _viewModel.UserAccount.CountryCode;
        _viewModel.UpdateCountryFlag(countryCode);
        _viewModel.InitPhoneCode(countryCode);
        _viewModel.InitSelectedPhoneCode(countryCode);
    }

    private async void PhoneCode_Tapped(object sender, TappedEventArgs e)
    {
        await _viewModel.OpenPhoneCodePicker();
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }
}
