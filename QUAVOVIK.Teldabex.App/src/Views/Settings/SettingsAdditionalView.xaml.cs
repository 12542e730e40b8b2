/*
 * Code-behind that binds the additional-settings tab to a resolved view model, forwards Init to it
 * and hands tapped list items to it. The first Loaded event broadcasts a forced-refresh request
 * for the Additional tab.
 */
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.Settings;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Teldabex.App.Views.Settings;

public partial class SettingsAdditionalView
{
    private readonly SettingsAdditionalViewModel _viewModel;

    /// <summary>
    /// Set on the first Loaded event so that a later Loaded event on the same instance does not
    /// send the refresh message again.
    /// </summary>
    private bool _isLoaded;

    public SettingsAdditionalView()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<SettingsAdditionalViewModel>();
        BindingContext = _viewModel;
    }

    public async Task Init()
    {
        await _viewModel.Init();
    }

    private void SettingsAdditionalView_OnLoaded(object? sender, EventArgs e)
    {
        if (_isLoaded)
        {
            return;
        }

        _isLoaded = true;

        WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
        {
            SettingsType = SettingsTabType.Additional,
            ForceRefresh = true
        }));
    }

    // List items
    private void ConfigurationList_OnItemTapped(object? sender, ItemTapEventArgs e)
    {
        // A null event argument or a null item is ignored.
        if (e?.Item == null)
        {
            return;
        }

        // Every tapped item must be a ConfigurationListItemExtended, or this cast throws
        // InvalidCastException.
        _viewModel.HandleSetting((ConfigurationListItemExtended)e.Item);
    }
}
