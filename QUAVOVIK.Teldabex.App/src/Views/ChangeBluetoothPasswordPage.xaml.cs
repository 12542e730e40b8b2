/*
 * Builds the Bluetooth password page, handing the page's DataForm control to the resolved view
 * model before binding it.
 */
using Microsoft.Maui.Controls;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.Others;

namespace QUAVOVIK.Teldabex.App.Views;

public partial class ChangeBluetoothPasswordPage : ContentPage
{
    public ChangeBluetoothPasswordPage()
    {
        InitializeComponent();
        // DataForm is assigned before BindingContext, so the view model already holds the form
        // when bindings first read it.
        var viewModel = DependencyResolver.Resolve<ChangeBluetoothPasswordViewModel>();
        viewModel.DataForm = DataForm;
        BindingContext = viewModel;
    }
}
