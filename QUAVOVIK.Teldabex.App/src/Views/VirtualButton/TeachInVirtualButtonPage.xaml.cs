/*
 * Hosts the teach-in screen: resolves its view model, binds it, and uses its IsPreviousVisible
 * flag to decide whether the hardware back button may leave the page.
 */
namespace QUAVOVIK.Teldabex.App.Views.VirtualButton;

public partial class TeachInVirtualButtonPage : global::Microsoft.Maui.Controls.ContentPage
{
    private readonly ViewModels.VirtualButton.TeachInVirtualButtonViewModel _viewModel;

    public TeachInVirtualButtonPage()
    {
        InitializeComponent();
        _viewModel = global::QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection.DependencyResolver.Resolve<ViewModels.VirtualButton.TeachInVirtualButtonViewModel>();
        BindingContext = _viewModel;
    }

    protected override bool OnBackButtonPressed()
    {
        if (!_viewModel.IsPreviousVisible)
        {
            // Returning true marks the press as handled, so the user stays on the page.
            return true;
        }

        return base.OnBackButtonPressed();
    }
}
