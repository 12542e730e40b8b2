/*
 * Code-behind for the sign-up confirmation page: it creates its own view model as the binding
 * context, gives it the data form, and forwards the code entry's text and focus events to the view
 * model and the keyboard scroll helper.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;
using QUAVOVIK.MAUI.GUI.Common.Handlers;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

public partial class NewAccountConfirmationPage : ContentPage
{
    private readonly NewAccountConfirmationViewModel _viewModel;

    public NewAccountConfirmationPage()
	{
		InitializeComponent();
		_viewModel = new NewAccountConfirmationViewModel();
		BindingContext = _viewModel;
		// Must run after InitializeComponent, which creates dataForm; before that call the field
		// is still null.
		_viewModel._dataForm = dataForm;
	}

    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
		_viewModel.UpdateNextButtonEnable();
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
