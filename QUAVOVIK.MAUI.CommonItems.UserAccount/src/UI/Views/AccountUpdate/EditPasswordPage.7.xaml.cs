/*
 * Code-behind for the password edit page that swaps the view model's commands during navigation.
 * On arrival it saves the view model's two commands into fields, then binds new commands. On
 * leaving it puts the saved commands back, so the view model ends with the same command objects it
 * had before the page showed.
 */
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using Microsoft.Maui.Controls;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;

/// <inheritdoc />
public partial class EditPasswordPage : ContentPage
{
	/// <summary>
	/// Keeps the view model's command from arrival so it can be restored on leaving.
	/// </summary>
	private Command? _changeNewPasswordEntryTypeCommand;
	private AsyncCommand? _passwordRulesInfoCommand;

	/// <inheritdoc />
	public EditPasswordPage()
	{
		InitializeComponent();
	}

	private void PasswordPageBase_OnNavigatingTo(object? sender, object e)
	{
		// If the BindingContext is null or another type, viewModel is null and both fields are set
		// to null.
		EditPasswordViewModel? viewModel = this.BindingContext as EditPasswordViewModel;
		_changeNewPasswordEntryTypeCommand = viewModel?.ChangeNewPasswordEntryTypeCommand;
		_passwordRulesInfoCommand = viewModel?.PasswordRulesInfoCommand;

		// If the user clicked on the "eye" button when navigated back, the password entry type is wrong.
		if (viewModel is { IsNewPasswordEntryPasswordType: true })
		{
			// The flag goes false, then back to true, with a new command after each change. The
			// flag stays true and the command is newly created.
			viewModel.IsNewPasswordEntryPasswordType = false;
			viewModel.ChangeNewPasswordEntryTypeCommand = new Command(viewModel.ChangeNewPasswordEntryType);

			viewModel.IsNewPasswordEntryPasswordType = true;
			viewModel.ChangeNewPasswordEntryTypeCommand = new Command(viewModel.ChangeNewPasswordEntryType);
		}
		else if (viewModel is { IsNewPasswordEntryPasswordType: false })
		{
			// Both commands are replaced here, but the branch above replaces only the entry-type
			// command.
			viewModel.ChangeNewPasswordEntryTypeCommand = new Command(viewModel.ChangeNewPasswordEntryType);
			viewModel.PasswordRulesInfoCommand = new AsyncCommand(viewModel.PasswordRulesInfoAsync);
		}
	}

	private void PasswordPageBase_OnNavigatingFrom(object? sender, object e)
	{
		EditPasswordViewModel? viewModel = this.BindingContext as EditPasswordViewModel;
		if (viewModel is null)
			return;

		// If arrival found no view model, these fields are null and the view model gets null
		// commands.
		viewModel.ChangeNewPasswordEntryTypeCommand = _changeNewPasswordEntryTypeCommand;
		viewModel.PasswordRulesInfoCommand = _passwordRulesInfoCommand;
	}
}
