/*
 * Code-behind that resolves the safety view model from the container and binds the page to it.
 * Init only forwards to the view model. The first Loaded event broadcasts a forced safety-tab
 * refresh, and taps from every configuration list go to the view model.
 */
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using QUAVOVIK.Teldabex.App.ViewModels.Settings;
using QUAVOVIK.Teldabex.Domain.Data.Settings;

namespace QUAVOVIK.Teldabex.App.Views.Settings;

public partial class SettingsSafetyView : ContentView
{
#region private properties

	private readonly SettingsSafetyViewModel _viewModel;
	/// <summary>
	/// Guards the refresh message so it is sent only on the first Loaded event.
	/// </summary>
	private bool _isLoaded;
	
#endregion

#region constructors and destructors

	public SettingsSafetyView()
	{
		InitializeComponent();

		_viewModel = DependencyResolver.Resolve<SettingsSafetyViewModel>();

		BindingContext = _viewModel;
	}
	
#endregion

#region public functions

	public async Task Init()
	{
		await _viewModel.Init();
	}
	
#endregion

#region eventhandlers

	private async void SettingsSafetyView_OnLoaded(object sender, EventArgs e)
	{
		if (_isLoaded)
		{
			return;
		}
		
		_isLoaded = true;
		
		WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters{SettingsType = SettingsTabType.SAFETY, ForceRefresh = true}));
	}

	private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
	{
		if (e?.Item == null)
		{
			return;
		}
		
		// The cast throws if a list ever holds items of another type.
		_viewModel.HandleSetting((ConfigurationListItemExtended)e.Item);
	}
	
#endregion
}
