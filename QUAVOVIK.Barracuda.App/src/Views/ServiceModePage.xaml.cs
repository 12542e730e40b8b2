/*
 * Builds the service mode page: resolves its view model, binds the page to it, and gives it the
 * page's sticky confirm button.
 */
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls.Xaml;

namespace QUAVOVIK.Barracuda.App.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ServiceModePage : ContentPage
{
    private readonly ServiceModeViewModel _viewModel;

    public ServiceModePage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<ServiceModeViewModel>();
        BindingContext = _viewModel;

        // Set after InitializeComponent, which builds the page's XAML elements, so the view model
        // receives the created button.
        _viewModel.ConfirmStickyButton = ConfirmStickyButton;
    }
}
