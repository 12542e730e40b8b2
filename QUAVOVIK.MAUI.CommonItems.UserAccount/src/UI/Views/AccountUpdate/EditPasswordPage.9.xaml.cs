/*
 * Keeps a confirm-password entry and an EditPasswordViewModel in sync by hand. When the binding
 * context changes, the page detaches from the previous view model, attaches to the new one, and
 * pushes its confirm text, masking, icon and toggle command into the entry. Later view model
 * changes are dispatched to the UI thread, and typing in the entry writes back to ConfirmPassword.
 */
using System.ComponentModel;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;
using QUAVOVIK.MAUI.GUI.CustomTools.Models.Interfaces;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;
/// <summary>
/// Used as a default "Edit User Password" GUI
/// </summary>
public partial class EditPasswordPage : ContentPage {
	/// <summary>
	/// The view model currently subscribed to, kept so its handler can be detached when the binding
	/// context is replaced.
	/// </summary>
	private EditPasswordViewModel? viewModel;

	public EditPasswordPage() {
		this.InitializeComponent();

		this.BindingContextChanged += this.HandleViewModelChanges;

		this.confirmNewPasswordForMeAccountEntry.TextChanged += (sender, e) => {
			if (this.BindingContext is not EditPasswordViewModel _vm)
				return;

			// Comparing first avoids setting an unchanged value, which would raise PropertyChanged
			// and push the text back into the entry.
			if (_vm.ConfirmPassword != this.confirmNewPasswordForMeAccountEntry.Text)
				_vm.ConfirmPassword = this.confirmNewPasswordForMeAccountEntry.Text;
		};
	}

	/// <summary>
	/// Used to handle the ViewModel changes of the <see cref="EditPasswordPage"/> view
	/// </summary>
	/// <param name="sender">The object that has caused the change</param>
	/// <param name="e">The change args</param>
	private void HandleViewModelChanges(object? sender, EventArgs e) {
		// Detaching first stops a replaced view model from still updating this page.
		if (this.viewModel != null) {
			this.viewModel.PropertyChanged -= this.HandleViewModelPropertyChanged;
		}

		// A binding context of another type leaves this null, so nothing stays subscribed.
		this.viewModel = this.BindingContext as EditPasswordViewModel;

		if (this.viewModel is not EditPasswordViewModel vm) {
			return;
		}

		vm.PropertyChanged += this.HandleViewModelPropertyChanged;

		// No PropertyChanged has fired yet for the new view model, so all three values are pushed
		// once here.
		this.UpdateConfirmPassword(vm);
		this.UpdateConfirmPasswordEntryType(vm);
		this.UpdateConfirmPasswordEntryTypeCommand(vm);
	}

	/// <summary>
	/// Used to forward a property change of the ViewModel to the bound controls
	/// </summary>
	/// <param name="sender">The ViewModel that has changed</param>
	/// <param name="e">The change args</param>
	private void HandleViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e) {
		if (sender is not EditPasswordViewModel vm) {
			return;
		}

		switch (e.PropertyName) {
			case nameof(EditPasswordViewModel.ConfirmPassword):
				// Dispatch applies the change on the UI dispatcher whichever thread raised the
				// event.
				this.Dispatcher.Dispatch(() => this.UpdateConfirmPassword(vm));
				break;
			case nameof(EditPasswordViewModel.IsConfirmPasswordEntryPasswordType):
				this.Dispatcher.Dispatch(() => this.UpdateConfirmPasswordEntryType(vm));
				break;
			case nameof(EditPasswordViewModel.ChangeConfirmPasswordEntryTypeCommand):
				this.Dispatcher.Dispatch(() => this.UpdateConfirmPasswordEntryTypeCommand(vm));
				break;
			// A null or empty property name means any property may have changed, so every update
			// runs.
			case null:
			case "":
				this.Dispatcher.Dispatch(() => {
					this.UpdateConfirmPassword(vm);
					this.UpdateConfirmPasswordEntryType(vm);
					this.UpdateConfirmPasswordEntryTypeCommand(vm);
				});
				break;
		}
	}

	private void UpdateConfirmPassword(EditPasswordViewModel vm) {
		// Skipping equal text avoids firing TextChanged and looping back into the view model.
		if (this.confirmNewPasswordForMeAccountEntry.Text != vm.ConfirmPassword)
			this.confirmNewPasswordForMeAccountEntry.Text = vm.ConfirmPassword;
	}

	private void UpdateConfirmPasswordEntryType(EditPasswordViewModel vm) {
		this.confirmNewPasswordForMeAccountEntry.IsPassword = vm.IsConfirmPasswordEntryPasswordType;

		// When masked (true) the entry shows eye.svg; when unmasked it shows eye_closed.svg.
		this.confirmNewPasswordForMeAccountEntry.ImageName = vm.IsConfirmPasswordEntryPasswordType ? "eye.svg" : "eye_closed.svg";
	}

	private void UpdateConfirmPasswordEntryTypeCommand(EditPasswordViewModel vm) {
		this.confirmNewPasswordForMeAccountEntry.ButtonCommand = vm.ChangeConfirmPasswordEntryTypeCommand;
	}
}
