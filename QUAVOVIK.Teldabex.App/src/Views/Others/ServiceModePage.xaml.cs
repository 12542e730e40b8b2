/*
 * Builds the service mode page, binding it to a container-resolved view model that also receives
 * the page's confirm button.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.Others;

namespace QUAVOVIK.Teldabex.App.Views.Others;

public partial class ServiceModePage : ContentPage
{
    public ServiceModePage()
    {
        InitializeComponent();
        
        var viewModel = DependencyResolver.Resolve<ServiceModeViewModel>();
        BindingContext = viewModel;
        // Valid only after InitializeComponent, which creates the XAML-named button this
        // assignment passes on.
        viewModel.ConfirmStickyButton = ConfirmStickyButton;
    }
}
