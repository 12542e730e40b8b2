/*
 * Resolves the opening-settings view model, binds the view to it, forwards Init to it, sends one
 * forced opening-tab refresh through the weak-reference messenger on first load, and passes tapped
 * list items to it.
 */
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Settings;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Teldabex.App.Views.Settings;

public partial class SettingsOpeningView : ContentView
{
    private readonly SettingsOpeningViewModel _viewModel;
    /// <summary>
    /// Set on the first Loaded event so that the refresh message is sent only once for this view
    /// instance, even if Loaded is raised again.
    /// </summary>
    private bool _isLoaded;

    public SettingsOpeningView()
	{
		InitializeComponent();
        _viewModel = DependencyResolver.Resolve<SettingsOpeningViewModel>();
        BindingContext = _viewModel;
	}

    public async Task Init()
    {
        await _viewModel.Init();
    }

    #region EventHandlers

    private void SettingsOpeningView_OnLoaded(object sender, EventArgs e)
    {
        if (_isLoaded) return;
        _isLoaded = true;

        WeakReferenceMessenger.Default.Send(
            new SettingsActionMessage(new SettingsActionMessageParameters()
            {
                SettingsType = SettingsTabType.Opening,
                ForceRefresh = true
            }));
    }

    /// <summary>
    /// All three configuration lists in the layout share this handler, so the view model receives
    /// tapped items from every section through one method.
    /// </summary>
    private void ConfigurationList_OnItemTapped(object? sender, ItemTapEventArgs e)
    {
        if (e?.Item == null)
        {
            return;
        }

        _viewModel.HandleSetting((ConfigurationListItemExtended)e.Item);
    }

    #endregion
}
