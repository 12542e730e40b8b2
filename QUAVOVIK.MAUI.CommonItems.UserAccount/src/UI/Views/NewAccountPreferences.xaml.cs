/*
 * Code-behind for the new-account preferences page: it creates its view model, gives it the page's
 * data form, and passes entry focus changes to a keyboard-scroll helper.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.Common.Handlers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

/// <summary>
/// Page to define the preferences of a new account.
/// </summary>
public partial class NewAccountPreferences : ContentPage
{
    public NewAccountPreferences()
	{
		InitializeComponent();

        NewAccountPreferencesViewModel vm = new NewAccountPreferencesViewModel();
        this.BindingContext = vm;
        // This must run after InitializeComponent, which creates dataForm from the XAML; before
        // that call the field is null.
        vm._dataForm = this.dataForm;

    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        // Unfocus also passes MainScrollView, while focus passes only the stack layout.
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout,MainScrollView);
    }
}
