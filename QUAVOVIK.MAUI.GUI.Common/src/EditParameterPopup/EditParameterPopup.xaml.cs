/*
 * Shows a popup for editing one text value, backed by a view model built from the constructor
 * arguments and set as the binding context. Cancel closes the popup with null, and OK closes it
 * with the edited value only after form validation passes.
 */
using QUAVOVIK.MAUI.GUI.CustomTools;
using MauiPopup.Views;

namespace QUAVOVIK.MAUI.GUI.Common.EditParameterPopup;

using Microsoft.Maui.Controls;

public partial class EditParameterPopup : BasePopupPage
{
    private readonly EditParameterPopupViewModel _viewModel;

    public EditParameterPopup(string title, string parameterValue, string okButtonText = "", string cancelButtonText = "", int maxLength = -1, string parameterName = "")
    {
        InitializeComponent();

        _viewModel = new EditParameterPopupViewModel(title, parameterValue, okButtonText, cancelButtonText, maxLength, parameterName);
        BindingContext = _viewModel;
    }

    private void CancelButtonClicked(object sender, EventArgs e)
    {
        // Null lets the caller tell a cancel apart from an edited value.
        PopupGenerator.Close(null);
    }

    private void OkButtonClicked(object sender, EventArgs e)
    {
        // When validation fails, the popup stays open for correction.
        if (!DataForm.ValidateChanges())
        {
            return;
        }

        PopupGenerator.Close(_viewModel.ParameterValue);
    }

    private void InputView_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        // This refreshes the counter as length over max, for example "5/20".
        _viewModel.UpdateLengthText();
    }
}
