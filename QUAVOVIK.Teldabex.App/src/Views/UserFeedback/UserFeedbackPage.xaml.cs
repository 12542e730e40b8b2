using System;
using System.Web;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.ViewModels.UserFeedback;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace QUAVOVIK.Teldabex.App.Views.UserFeedback;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UserFeedbackPage : ContentPage
{
    private readonly UserFeedbackViewModel _viewModel;
    /// <summary>
    /// Set on the first intercepted id so that Finish runs at most once; later intercepts are
    /// ignored.
    /// </summary>
    private bool _alreadyBack;

    public UserFeedbackPage()
    {
        InitializeComponent();
        BindingContext = DependencyResolver.Resolve<UserFeedbackViewModel>();
        _viewModel = (UserFeedbackViewModel)BindingContext;
        myWV.Navigated += OnWebViewNavigated;
        myWV.Navigating += OnWebViewNavigating;
        _alreadyBack = false;
    }

    private async void OnWebViewNavigated(object sender, WebNavigatedEventArgs e)
    {
        var webView = sender as WebView;
        if (webView is not null)
        {
            var script = "(function() { var originalXHR = window.XMLHttpRequest; var originalOpen = originalXHR.prototype.open; var originalSend = originalXHR.prototype.send; originalXHR.prototype.open = function(method, url) { this._url = url; return originalOpen.apply(this, arguments); }; originalXHR.prototype.send = function(body) { this.addEventListener('load', function() { if (this._url && this._url.endsWith('/responses')) { try { var jsonResponse = JSON.parse(this.responseText); var id = jsonResponse.id; window.location.href = 'maui://idExtracted?id=' + id; } catch (error) { console.error('Error parsing JSON response:', error); } } }); return originalSend.apply(this, arguments); }; })();";
            await webView.EvaluateJavaScriptAsync(script);
        }
    }

    private void OnWebViewNavigating(object sender, WebNavigatingEventArgs e)
    {
        if (_alreadyBack)
            return;
        if (e.Url.StartsWith("maui://idExtracted"))
        {
            var uri = new Uri(e.Url);
            var query = HttpUtility.ParseQueryString(uri.Query);
            // Get returns null when the query has no id, and that null is passed on unchanged.
            var id = query.Get("id");

            // Cancelled so the web view never tries to load the custom-scheme address.
            e.Cancel = true;
            _alreadyBack = true;

            _viewModel.Finish(id);
        }
    }
}
