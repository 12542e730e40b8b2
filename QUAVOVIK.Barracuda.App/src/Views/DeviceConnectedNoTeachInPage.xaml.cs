/*
 * Binds this page to a view model taken from the dependency resolver, blocks the hardware back
 * button, and passes entry focus changes to a keyboard scroll helper and text edits to the view
 * model.
 */
using QUAVOVIK.Barracuda.App.Handlers;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class DeviceConnectedNoTeachInPage : ContentPage
{
    private bool _isScrollKeyboardAdded = false;
    private readonly DeviceConnectedNoTeachInViewModel _viewModel;

    public DeviceConnectedNoTeachInPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<DeviceConnectedNoTeachInViewModel>();
        BindingContext = _viewModel;
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the system does not navigate away.
        return true;
    }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Focused(ScrollKeyboardStackLayout);
    }
    
    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        ScrollKeyboardHandler.Entry_Unfocused(ScrollKeyboardStackLayout, MainScrollView);
    }

    private void InputView_OnTextChanged(object? sender, TextChangedEventArgs e)
    {
        // Runs on every text change.
        _viewModel.UpdateNameLengthText();
    }
}
