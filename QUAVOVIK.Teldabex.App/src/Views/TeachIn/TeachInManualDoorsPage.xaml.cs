/*
 * A page that resolves its view model through the dependency resolver, binds to it and keeps the
 * hardware back button from leaving.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

public partial class TeachInManualDoorsPage : ContentPage
{
    private readonly TeachInManualDoorsViewModel _viewModel;

    public TeachInManualDoorsPage()
    {
        InitializeComponent();
        _viewModel = DependencyResolver.Resolve<TeachInManualDoorsViewModel>();
        BindingContext = _viewModel;
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the page is not popped.
        return true;
    }
}
