using System;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.Views
{
    /// <summary>
    /// Main configuration page - the page with navigation bar, header and configuration sections
    /// </summary>
    public partial class MainConfigurationPage : ContentView
	{
		private readonly MainConfigurationViewModel _viewModel;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public MainConfigurationPage()
		{
			InitializeComponent();

			// get viewModel
			_viewModel = DependencyResolver.Resolve<MainConfigurationViewModel>();
			BindingContext = _viewModel;
		}
		
		/// <summary>
		/// Refresh data.
		/// </summary>
		public void RefreshData()
		{
			((MainConfigurationViewModel)BindingContext).InitializeData();
		}
		
		private void LedActivationChanged(object sender, ToggledEventArgs e)
		{
			if (!IsLoaded) return; // the switch taking the view model's value as the page is built (each connection) is no user's toggle

			_viewModel.LedActivationChanged(e.Value);
		}
		
		private void Refresher_OnRefreshing(object sender, EventArgs e)
		{
			// refresh page
			RefreshData();
			
			Refresher.IsRefreshing = false;
		}
		
		/// <summary>
		/// Handle push notifications actions
		/// </summary>
		public void HandleNotifications()
		{
			((MainConfigurationViewModel)BindingContext).HandleNotifications();;
		}

		/// <summary>
		/// Configuration list item selected.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void ConfigurationList_OnItemTapped(object sender, ItemTapEventArgs e)
		{
			if (e?.Item == null)
			{
				return;
			}
			
			_viewModel.SelectedSectionItem = e.Item;
			_viewModel.HandleSelectedItemAction();
		}
	}
}
