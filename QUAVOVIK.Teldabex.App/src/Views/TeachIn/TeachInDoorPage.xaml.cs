/*
 * Binds a view model taken from the dependency container to this page, and ignores the hardware
 * back button whenever that view model hides its previous button.
 */
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeachInDoorPage : ContentPage
{
    private readonly TeachInDoorViewModel _viewModel;
    private readonly object _locker = new();
    private bool _loaded = false;

    public TeachInDoorPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<TeachInDoorViewModel>();
        BindingContext = _viewModel;
    }

    /// <summary>
    /// Returning true marks the back press as handled, so the page stays open.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        // disable going back while teaching door...
        if (!_viewModel.IsPreviousVisible)
            return true;

        return base.OnBackButtonPressed();
    }
}
