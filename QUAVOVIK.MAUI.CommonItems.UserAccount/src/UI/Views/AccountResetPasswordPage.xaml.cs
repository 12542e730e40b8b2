namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

public partial class AccountResetPasswordPage : ContentPage
{
	public AccountResetPasswordPage()
	{
		InitializeComponent();

		var viewModel = new ViewModels.AccountResetPasswordViewModel();
		BindingContext = viewModel;
		viewModel._dataForm = dataForm;
	}

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        // Spustit metodu, která nastavuje marginBottom parent StackLayoutu podle aktuální výšky focusovaného Entry
        GUI.Common.Handlers.ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        // Spustit metodu, která nastavuje marginBottom parent StackLayoutu podle aktuální výšky focusovaného Entry
        GUI.Common.Handlers.ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }
}
