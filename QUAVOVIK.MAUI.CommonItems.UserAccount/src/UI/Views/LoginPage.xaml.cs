/*
 * Backs the sign-in page: it resolves the view model, binds it, and hands it the data form, then
 * initializes the UI on first load. Focus events on the entries adjust the scroll layout around
 * the keyboard.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;
using QUAVOVIK.MAUI.GUI.Common.Handlers;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LoginPage : ContentPage
{
    private bool _loaded;
    private readonly LoginViewModel _viewModel;

    public LoginPage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<LoginViewModel>();
        BindingContext = _viewModel;
        // This must come after InitializeComponent, which creates dataForm.
        _viewModel._dataForm = dataForm;
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the user cannot leave the page this
        // way.
        return true;
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }

    private void ConnectionPage_OnLoaded(object sender, EventArgs e)
    {
        // Loaded can fire again when the page re-enters the visual tree. This flag limits InitUI
        // to one call per page instance.
        if (_loaded)
        {
            return;
        }
        _loaded = true;

        _viewModel.InitUI();
    }
}
