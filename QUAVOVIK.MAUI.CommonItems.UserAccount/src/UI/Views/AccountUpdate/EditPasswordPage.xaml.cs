/*
 * Wires the password form to a view model resolved from the dependency container, which becomes
 * the binding context and receives the page's data form control. The model is started on load, and
 * entry focus changes go to the shared keyboard scroll handler.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using QUAVOVIK.MAUI.GUI.Common.Handlers;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

public partial class EditPasswordPage
{
    private readonly EditPasswordViewModel _viewModel;

    public EditPasswordPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<EditPasswordViewModel>();
        BindingContext = _viewModel;
        // This runs after InitializeComponent, because DataForm exists only once the markup is
        // built.
        _viewModel.DataForm = DataForm;
    }

    private void EditPasswordPage_OnLoaded(object sender, EventArgs e)
    {
        _viewModel.Init();
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        // Unlike focusing, losing focus also passes the main scroll view to the handler.
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }
}
