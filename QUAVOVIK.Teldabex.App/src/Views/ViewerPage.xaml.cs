using System.Threading.Tasks;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels;
using QUAVOVIK.Teldabex.Logic.Settings;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.Generic;
using System;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using Microsoft.Maui.Controls;
using Telerik.Maui.Controls;


#if IOS
using static UIKit.UIPopoverController;
#endif

#if ANDROID

using Android.Widget;

#endif


namespace QUAVOVIK.Teldabex.App.Views;

public partial class ViewerPage : ContentView
{
    
    private bool _loaded;
    private readonly ViewerViewModel _viewModel;

    private WebViewHolder _webViewHolder;
    
    

    public ViewerPage()
    {
        InitializeComponent();
        
        
        this._viewModel = DependencyResolver.Resolve<ViewerViewModel>();
        
        
        this._webViewHolder = DependencyResolver.Resolve<WebViewHolder>();

        if(this._webViewHolder.PersistentWebView.Parent is Layout parent)
        {
            parent.Children.Remove(this._webViewHolder.PersistentWebView);
        }
        
        this.busyIndicator.Content = this._webViewHolder.PersistentWebView;
        
        _viewModel.ApplyStickyButton = ApplyStickyButton;
        ApplyStickyButton.Hide();
        
        WeakReferenceMessenger.Default.Register<WebViewAttachMessage>(this, (m, e) =>
        {
            
            Console.WriteLine($"ViewerPage - Register WebViewAttachMessage :{e.Origin} {e.ShouldAttach} ");
            
            if (e.Origin != WebViewOrigin.Viewer)
                return;
            
            if (e.ShouldAttach)
            {
                this.busyIndicator.Content = null;
                this.busyIndicator.Content = this._webViewHolder.PersistentWebView;
            }
            else
            {
                
                this.busyIndicator.Content = null;

                if(this._webViewHolder.PersistentWebView.Parent is Layout parent1)
                {
                    parent1.Children.Remove(this._webViewHolder.PersistentWebView);
                }
                
               
            }
            
        });

        base.BindingContext = this._viewModel;
    }
    
    public async Task ScrollToSection(SettingsTabType section = SettingsTabType.Opening)
    {

        if (section == SettingsTabType.Thresholds)
        {
            await Task.Delay(100);
            await MainScrollView.ScrollToAsync(ThresholdSection, ScrollToPosition.Start, false);
        }
        
        if (section == SettingsTabType.Opening)
        {
            await Task.Delay(100);
            await MainScrollView.ScrollToAsync(OpeningSection, ScrollToPosition.Start, false);
        }
        
    }

    public void SetWebView()
    {
        

        if(this._webViewHolder.PersistentWebView.Parent is Layout parent)
        {
            parent.Children.Remove(this._webViewHolder.PersistentWebView);
        }
        
        this.busyIndicator.Content = null;
        this.busyIndicator.Content = _webViewHolder.PersistentWebView;
    }
    
    public async Task DiscardUpdates()
    {
        await _viewModel.InitUI();
        ApplyStickyButton.Hide();
    }
    
    /// <summary>
    /// Handler for the 'Loaded' event.
    /// </summary>
    private async void ViewerPage_OnLoaded(object sender, EventArgs e)
    {

        RadarFieldShapeComboBox.SelectionChanged -= RadarFieldShapeComboBox_OnSelectionChanged;
        RadarFieldShapeComboBox.SelectionChanged += RadarFieldShapeComboBox_OnSelectionChanged;
        
        if (this._loaded)
        {
            return;
        }

        this._loaded = true;
        await _viewModel.InitUI();
    }

    private void ConfigurationSlider_OnValueChangedEvent(object sender, EventArgs e)
    {
        if (_viewModel.Initializing)
            return;

        DisplayStickyButton();
    }
    
    private void RadarFieldShapeComboBox_OnSelectionChanged(object? sender, ComboBoxSelectionChangedEventArgs e)
    {
        if (_viewModel.Initializing)
            return;
        
        DisplayStickyButton();
    }
    

    private void DisplayStickyButton()
    {
        SettingsUpdateTracker.ViewerDataUpdating = true;
        
        if (ApplyStickyButton.IsVisible == false)
            ApplyStickyButton.Show();
    }

    private async void Refresher_OnRefreshing(object sender, EventArgs e)
    {
        
        if (ApplyStickyButton.IsVisible)
        {

            //show the dialog
            if(await PopupGenerator.Show(new MessagePopup(
                                              AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE, 
                                              EnumAlertLevel.Warning.ToString(), 
                                              true,
                                              QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_GO_BACK, 
                                              QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_DISCARD, 
                                              AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE_TITLE )))
            {
                Refresher.IsRefreshing = false;
                return;
            }
                
            
            
        }

        await DiscardUpdates();
        Refresher.IsRefreshing = false;
    }
    public void CloseDropDown()
    {
        if(RadarFieldShapeComboBox.IsDropDownOpen)
        {
            RadarFieldShapeComboBox.IsDropDownOpen = false;
        }
    }
    
    private void MainScrollView_OnScrolled(object sender, ScrolledEventArgs e)
    {
        CloseDropDown();
    }

   
    
}
