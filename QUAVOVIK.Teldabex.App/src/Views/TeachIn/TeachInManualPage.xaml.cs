/*
 * Code-behind for a manual teach-in page. It gets its view model from the dependency resolver and
 * binds to it. It blocks the hardware back button while the view model's previous control is
 * hidden. It forwards long-press and release gestures on the minus and plus icons to the view
 * model.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using CommunityToolkit.Maui.Core;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

public partial class TeachInManualPage : ContentPage
{
    private readonly TeachInManualViewModel _viewModel;

    public TeachInManualPage()
    {
        InitializeComponent();

        // The view model is resolved here, so the page keeps a parameterless constructor.
        this._viewModel = DependencyResolver.Resolve<TeachInManualViewModel>();
        BindingContext = _viewModel;
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the page stays open while
        // IsPreviousVisible is false.
        if (!_viewModel.IsPreviousVisible)
            return true;

        return base.OnBackButtonPressed();
    }

    private void OnMinusIconLongPressCompleted(object sender, LongPressCompletedEventArgs e)
    {
        _viewModel.ExecuteLongPressOnMinus();
    }

    private void OnMinusIconTouchGestureCompleted(object sender, TouchGestureCompletedEventArgs e)
    {
        _viewModel.ExecuteReleaseOnMinus();
    }

    private void OnPlusIconLongPressCompleted(object sender, LongPressCompletedEventArgs e)
    {
        _viewModel.ExecuteLongPressOnPlus();
    }

    private void OnPlusIconTouchGestureCompleted(object sender, TouchGestureCompletedEventArgs e)
    {
        _viewModel.ExecuteReleaseOnPlus();
    }
}
