/*
 * Code-behind that binds a new identity view model, hands it the page's data form, and forwards
 * each entry's focus changes to the shared keyboard scroll handler.
 */
using QUAVOVIK.MAUI.GUI.Common.Handlers;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

public partial class NewAccountIdentityPage : ContentPage
{
	#region Constructor
	public NewAccountIdentityPage()
	{
		InitializeComponent();
		var viewModel = new ViewModels.AccountCreation.NewAccountIdentityViewModel();
		BindingContext =  viewModel;
		// Must follow InitializeComponent, which creates the named dataForm; before that call the
		// field is still null.
		viewModel._dataForm = this.dataForm;	
    }
	#endregion
	#region Event Methods
	private void Entry_Focused(object sender, FocusEventArgs e)
	{
		ScrollKeyboardHandler.Entry_Focused(this.ScrollKeyboardStackLayout);
	}
	private void Entry_Unfocused(object sender, FocusEventArgs e)
	{
		ScrollKeyboardHandler.Entry_Unfocused(this.ScrollKeyboardStackLayout, this.MainScrollView);
    }
	#endregion
}
