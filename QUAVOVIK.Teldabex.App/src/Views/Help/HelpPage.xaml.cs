/*
 * Code-behind that resolves the help view model, makes it the binding source, loads its support
 * zones on the first Loaded event and passes tapped list items to it.
 */
#nullable enable

using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.Teldabex.App.ViewModels.Help;

namespace QUAVOVIK.Teldabex.App.Views.Help;

public partial class HelpPage
{
    private readonly HelpViewModel _viewModel;
    private bool _loaded;

    public HelpPage()
    {
        InitializeComponent();

        _viewModel = MAUI.Tools.Utilities.DependencyInjection.DependencyResolver.Resolve<HelpViewModel>();
        BindingContext = _viewModel;
    }

    private async void SupportPage_OnLoaded(object? sender, EventArgs e)
    {
        if (_loaded)
            return;

        // Set before the await, so a Loaded event raised again while loading still returns early.
        _loaded = true;

        await _viewModel.InitializeSupportZones();
    }

    private void ConfigurationList_OnItemTapped(object? sender, ItemTapEventArgs e)
    {
        _viewModel.HandleSelectedItemAction(e.Item);
    }
}
