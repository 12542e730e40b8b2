/*
 * Code-behind for a phone-editing page that creates its view model, binds it and passes it the
 * page's DataForm. On first load it sets the flag and phone codes from the view model's
 * CountryCode. Taps open the phone-code picker, and entry focus changes hand scrolling to
 * ScrollKeyboardHandler.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using QUAVOVIK.MAUI.GUI.Common.Handlers;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

public partial class EditPhonePage : ContentPage
{
    private readonly EditPhoneViewModel _viewModel;

    /// <summary>
    /// Makes the Loaded setup run once even if the event fires again.
    /// </summary>
    private bool _isLoaded = false;

    public EditPhonePage()
    {
        InitializeComponent();
        _viewModel = new EditPhoneViewModel();
        BindingContext = _viewModel;
        // This must come after InitializeComponent, because before that the XAML-named DataForm is
        // still null.
        _viewModel.DataForm = DataForm;
    }

    private void ContentPage_Loaded(object sender, EventArgs e)
    {
        if (_isLoaded)
            return;

        _isLoaded = true;
        _viewModel.UpdateCountryFlag(_viewModel.CountryCode);
        _viewModel.InitPhoneCode(_viewModel.CountryCode);
        _viewModel.InitSelectedPhoneCode(_viewModel.CountryCode);
    }

    private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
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
