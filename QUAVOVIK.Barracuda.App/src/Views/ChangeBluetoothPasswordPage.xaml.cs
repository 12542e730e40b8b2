/*
 * Code-behind of the Bluetooth password page: it resolves its view model, binds to it and hands it
 * the DataForm control. It passes entry focus changes to ScrollKeyboardHandler to move the content
 * around the keyboard, and it keeps the entries numeric.
 */
using QUAVOVIK.Barracuda.App.Handlers;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls.Xaml;
using System.Diagnostics.CodeAnalysis;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class ChangeBluetoothPasswordPage
{
    bool _isScrollKeyboardAdded;
    private readonly ChangeBluetoothPasswordViewModel _viewModel;

    public ChangeBluetoothPasswordPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<ChangeBluetoothPasswordViewModel>();
        BindingContext = _viewModel;
        _viewModel.DataForm = DataForm;
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }

    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Text that does not parse as an Int32, such as "12a", is replaced by the previous text;
        // empty text is let through so the field can be cleared.
        if(!Int32.TryParse(e.NewTextValue, out int result))
        {
            if(e.NewTextValue != "")
            {
                ((Entry)sender).Text = e.OldTextValue;
            }
        }
    }
}
