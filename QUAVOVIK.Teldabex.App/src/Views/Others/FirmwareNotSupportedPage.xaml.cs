/*
 * Builds the page from its XAML markup, then binds it to a view model obtained from the dependency
 * resolver.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Controls;
using QUAVOVIK.Teldabex.App.ViewModels.Others;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Teldabex.App.Views.Others;

public partial class FirmwareNotSupportedPage : ContentPage
{
    public FirmwareNotSupportedPage()
    {
        InitializeComponent();
        // Set after InitializeComponent, so the XAML-created elements inherit this binding
        // context.
        BindingContext = DependencyResolver.Resolve<FirmwareNotSupportedViewModel>();
    }
}
