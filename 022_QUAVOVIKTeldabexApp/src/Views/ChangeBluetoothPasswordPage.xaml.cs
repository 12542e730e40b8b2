using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views;

public partial class ChangeBluetoothPasswordPage : ContentPage
{
    public ChangeBluetoothPasswordPage()
    {
        InitializeComponent();
    }
}
