/*
 * Code-behind for a page that gets its view model from the dependency container and lets a caller
 * await the page's closing to learn whether reference values were updated.
 */
using QUAVOVIK.Barracuda.App.ViewModels.TeachIn;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views.TeachIn;

public partial class TeachInManuallyUpdateValuesPage
{
    private readonly TaskCompletionSource<bool> _pageClosedCompletionSource;

    public TeachInManuallyUpdateValuesPage()
    {
        InitializeComponent();

        BindingContext = DependencyResolver.Resolve<TeachInManuallyUpdateValuesViewModel>();

        _pageClosedCompletionSource = new TaskCompletionSource<bool>();
    }

    /// <summary>
    /// The returned task stays pending until the page first disappears.
    /// </summary>
    public Task<bool> WaitForPageToCloseAsync()
    {
        return _pageClosedCompletionSource.Task;
    }

    private void TeachInManuallyUpdateValuesPage_OnDisappearing(object? sender, EventArgs e)
    {
        TeachInManuallyUpdateValuesViewModel viewModel = (TeachInManuallyUpdateValuesViewModel)BindingContext;
        viewModel.ClearEvents();
        // TrySetResult keeps the first result and does not throw if the page disappears again.
        _pageClosedCompletionSource.TrySetResult(viewModel.ReferenceValuesUpdated);
    }
}
