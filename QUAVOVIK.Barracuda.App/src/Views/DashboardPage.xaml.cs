/*
 * Code-behind for the dashboard page: builds the XAML layout, then takes its DashboardViewModel
 * from the dependency resolver as the binding context.
 */
using QUAVOVIK.Barracuda.App.Utils;
using QUAVOVIK.Barracuda.App.Classes;
using QUAVOVIK.Barracuda.App.Commons;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls;
using QUAVOVIK.Barracuda.App.Commons.Ecosystem;
using QUAVOVIK.Barracuda.App.Interfaces;
using QUAVOVIK.Barracuda.App.Commons.Popup.Alert.Model;
using QUAVOVIK.Barracuda.App.Commons.Popup.Alert.Service;
using QUAVOVIK.Barracuda.App.ContractImpl;

namespace QUAVOVIK.Barracuda.App.Views;

public partial class DashboardPage : ContentPage
{
    public DashboardPage()
    {
        InitializeComponent();

        // Set after InitializeComponent so the bindings declared in the markup resolve against
        // this view model.
        BindingContext = DependencyResolver.Resolve<DashboardViewModel>();
    }
}
