/*
 * Sets up the password page by creating and binding its view model, and passes entry focus changes
 * to ScrollKeyboardHandler with the page's layout.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;
using QUAVOVIK.MAUI.GUI.Common.Handlers;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

public partial class NewAccountPasswordPage : ContentPage
{
    public NewAccountPasswordPage()
    {
        InitializeComponent();
        var newAccountPasswordViewModel = new NewAccountPasswordViewModel();
        BindingContext = newAccountPasswordViewModel;
        // Assigned after construction, so the view model's constructor runs before it holds the
        // form.
        newAccountPasswordViewModel._dataForm = dataForm;
    }
    
    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }
    
    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        // Unlike focusing, unfocusing also hands over MainScrollView.
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }
}
