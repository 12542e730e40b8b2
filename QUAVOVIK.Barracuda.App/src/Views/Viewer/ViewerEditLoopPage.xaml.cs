/*
 * Binds the page to a container-resolved view model and, once that model has initialised behind a
 * busy indicator, reveals the apply button whenever the loop sliders report any property change.
 */
using System.ComponentModel;
using QUAVOVIK.Barracuda.App.ViewModels.Viewer;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Views.Viewer;

public partial class ViewerEditLoopPage : ContentPage
{
    private readonly ViewerEditLoopViewModel _viewModel;

    public ViewerEditLoopPage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<ViewerEditLoopViewModel>();
        _viewModel.ApplyStickyButton = ApplyStickyButton;
        BindingContext = _viewModel;
    }

    private async void ViewerEditLoopPage_OnLoaded(object? sender, EventArgs e)
    {
        GlobalBusyIndicator.IsBusy = true;

        await _viewModel.Init();

        GlobalBusyIndicator.IsBusy = false;

        // Subscribed only after Init, so slider changes made while loading do not reveal the
        // button.
        LoopConfigurationSliders.PropertyChanged += ConfigurationSlidersOnPropertyChanged;
    }

    private void ConfigurationSlidersOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Show runs only while the button is hidden.
        if (!ApplyStickyButton.IsVisible)
        {
            ApplyStickyButton.Show();
        }
    }
}
