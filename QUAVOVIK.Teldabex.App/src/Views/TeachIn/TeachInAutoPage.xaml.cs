/*
 * Resolves the teach-in view model from the dependency resolver and binds the page to it, then
 * blocks the hardware back button while that view model hides the previous button.
 */
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

public partial class TeachInAutoPage
{
    private readonly TeachInAutoViewModel _viewModel;

    public TeachInAutoPage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<TeachInAutoViewModel>();
        BindingContext = _viewModel;
        
    }
    /// <summary>
    /// Returning true marks the press as handled, so MAUI performs no back navigation.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        // Check if the previous button is hidden
        if (!_viewModel.IsPreviousVisible)
        {
            return true; // Prevent navigating back
        }

        return base.OnBackButtonPressed();
    }
}
