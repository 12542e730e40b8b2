/*
 * Code-behind for the edit popup. It builds the view model from the constructor arguments and sets
 * it as the binding context. It refreshes the length label on every text change, and closes with
 * the entered value only once the form validates.
 */
using QUAVOVIK.Barracuda.App.ViewModels.Components.Popup;
using QUAVOVIK.MAUI.GUI.CustomTools;
using MauiPopup.Views;

namespace QUAVOVIK.Barracuda.App.Views.Components.Popup;

public partial class EditParameterPopup : BasePopupPage
{
    private readonly EditParameterPopupViewModel _viewModel;

    public EditParameterPopup(string title, string parameterValue, string okButtonText = "", string cancelButtonText = "", int maxLength = -1, string parameterName = "")
    {
        InitializeComponent();

        _viewModel = new EditParameterPopupViewModel(title, parameterValue, okButtonText, cancelButtonText, maxLength, parameterName);
        BindingContext = _viewModel;
    }

    /// <summary>
    /// Closes the popup without passing a result.
    /// </summary>
    private void CancelButtonClicked(object? sender, EventArgs e)
    {
        PopupGenerator.Close();
    }

    private void OkButtonClicked(object? sender, EventArgs e)
    {
        // If validation fails, the popup stays open so the user can correct the entry.
        if (!DataForm.ValidateChanges()) 
        { 
            return;
        }

        PopupGenerator.Close(_viewModel.ParameterValue);
    }

    private void InputView_OnTextChanged(object? sender, TextChangedEventArgs e)
    {
        _viewModel.UpdateLengthText();
    }

}
