/*
 * Shows the sensor's virtual button list: a shared persistent web view is hosted inside the busy
 * indicator while this page is visible, and the view model is initialised each time the page
 * appears.
 */
using System;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.Teldabex.App.ViewModels.VirtualButton;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views.VirtualButton;

public partial class VirtualButtonPage : ContentPage
{
    private readonly VirtualButtonViewModel _viewModel;
    private WebViewHolder _webViewHolder;
    
    public VirtualButtonPage()
    {
        InitializeComponent();

        _viewModel = DependencyResolver.Resolve<VirtualButtonViewModel>();
        _webViewHolder = DependencyResolver.Resolve<WebViewHolder>();

        // A view can have only one parent, so the shared web view is removed from its previous
        // layout before being placed here.
        if (_webViewHolder.PersistentWebView?.Parent is Layout layout)
        {
            layout.Children.Remove(_webViewHolder.PersistentWebView);
        }
        
        busyIndicator.Content = _webViewHolder.PersistentWebView;
        BindingContext = _viewModel;
    }
    
    private async void VirtualButtonPage_OnAppearing(object sender, EventArgs e)
    {
        busyIndicator.Content = _webViewHolder.PersistentWebView;

        // Coming back from the confirmation popup skips Init once and clears the flag, so the list
        // is not reloaded.
        if (_viewModel.FromConfirmationPopup)
        {
            _viewModel.FromConfirmationPopup = false;
            return;
        }

        await _viewModel.Init();
    }
    
    private void VirtualButtonPage_OnDisappearing(object sender, EventArgs e)
    {
        // Detaches the shared web view while the page is hidden; OnAppearing attaches it again.
        busyIndicator.Content = null;
    }
}
