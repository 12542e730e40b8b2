/*
 * Popup for renaming a sensor, bound to an EditNameViewModel seeded with the current name. Confirm
 * returns the edited name through PopupGenerator.Close only after the data form validates. Cancel
 * closes with no result.
 */
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.Teldabex.App.ViewModels.Popup;
using MauiPopup.Views;
using Telerik.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views.Popup;

public partial class EditName : BasePopupPage
{
    private readonly EditNameViewModel _viewModel;

    public EditName(string sensorName)
    {
        InitializeComponent();

        _viewModel = new EditNameViewModel(sensorName);
        BindingContext = _viewModel;
    }

    private void ConfirmButton_OnClicked(object sender, EventArgs e)
    {
        if (!DataForm.ValidateChanges()) return;
        
        // Spaces become underscores, so "Left Wing" comes back as "Left_Wing".
        PopupGenerator.Close(_viewModel.SensorName.Replace(" ", "_"));
    }

    private void CancelButton_OnClicked(object sender, EventArgs e)
    {
        PopupGenerator.Close();
    }

    private void InputView_OnTextChanged(object? sender, TextChangedEventArgs e)
    {
        // Refreshes the length text on every keystroke so it tracks the current input.
        _viewModel.UpdateNameLengthText();
    }
}
