/*
 * Code-behind for the rename popup: the constructor binds a view model built from the current
 * name, each text edit refreshes the counter, OK closes with the name only after form validation,
 * and Cancel closes with null.
 */
using QUAVOVIK.Barracuda.App.ViewModels.Components.Popup;
using QUAVOVIK.MAUI.GUI.CustomTools;
using MauiPopup.Views;

namespace QUAVOVIK.Barracuda.App.Views.Components.Popup;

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
        // An invalid form leaves the popup open with nothing returned.
        if (!DataForm.ValidateChanges()) return;

        // Only spaces are replaced, so "my sensor" is returned as "my_sensor".
        PopupGenerator.Close($"{_viewModel.SensorName.Replace(" ", "_")}");
    }

    private void CancelButton_OnClicked(object sender, EventArgs e) => PopupGenerator.Close(null);

    private void InputView_OnTextChanged(object sender, TextChangedEventArgs e) => _viewModel.UpdateNameLengthText();
}
