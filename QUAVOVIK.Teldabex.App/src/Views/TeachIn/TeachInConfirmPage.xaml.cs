/*
 * Shows a shared, persistent web view inside this page and binds the page to its confirm view
 * model. The constructor detaches the web view from any layout that already holds it and adds it
 * to viewerStackLayout. The first Loaded event starts the view model's data load. Unloading
 * detaches the web view again and sends a viewer message.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using QUAVOVIK.Teldabex.Logic.Viewer;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls.Xaml;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeachInConfirmPage
{
    /// <summary>
    /// Set on the first Loaded event so later Loaded events skip InitData.
    /// </summary>
    private bool _loaded;
    private readonly TeachInConfirmViewModel _viewModel;
    private WebViewHolder _webViewHolder;


#nullable disable
    public TeachInConfirmPage()
    {
        InitializeComponent();

        _webViewHolder = DependencyResolver.Resolve<WebViewHolder>();
        _viewModel = DependencyResolver.Resolve<TeachInConfirmViewModel>();

        // A view can have only one parent, so it is removed from its previous layout before being
        // added here.
        var persistentParents = _webViewHolder.PersistentWebView.Parent as Microsoft.Maui.Controls.Layout;
        if (persistentParents != null)
        {
            persistentParents.Children.Remove(_webViewHolder.PersistentWebView);
        }

        if (!viewerStackLayout.Contains(_webViewHolder.PersistentWebView))
        {
            viewerStackLayout.Add(_webViewHolder.PersistentWebView);
        }

        BindingContext = _viewModel;
    }
#nullable restore

    /// <summary>
    /// Returning true marks the back press as handled, so the hardware back button does not leave
    /// this page.
    /// </summary>
    protected override bool OnBackButtonPressed() => true;

    private async void TeachInConfirmPage_OnLoaded(object sender, EventArgs e)
    {
        if (_loaded)
            return;

        _loaded = true;
        await _viewModel.InitData();
    }

    private void TeachInConfirmPage_OnUnloaded(object? sender, EventArgs e)
    {
        if (viewerStackLayout.Contains(_webViewHolder.PersistentWebView))
        {
            viewerStackLayout.Remove(_webViewHolder.PersistentWebView);
        }

        // Also detaches it from any other layout, leaving it unparented for the next page.
        var persistentParents = _webViewHolder.PersistentWebView.Parent as Microsoft.Maui.Controls.Layout;
        if (persistentParents != null)
        {
            persistentParents.Children.Remove(_webViewHolder.PersistentWebView);
        }

        // Broadcast on the default messenger to any registered recipients of ViewerActionMessage.
        WeakReferenceMessenger.Default.Send(new ViewerActionMessage(false, true));
    }
}
