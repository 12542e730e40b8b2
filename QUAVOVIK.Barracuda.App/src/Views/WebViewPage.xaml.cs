/*
 * Shows web content loaded by the view model. For the user guide, it edits the page with injected
 * scripts and sends chosen links back into the app through custom scheme URLs. After each
 * navigation the help section is removed and the download button is pointed at a custom scheme.
 * The Navigating handler cancels that navigation and rewrites the dropdown links to a second
 * scheme. Those links open in the external browser, but only when they turn out to be absolute
 * http or https URLs.
 */
namespace QUAVOVIK.Barracuda.App.Views;

public partial class WebViewPage
{
    private readonly QUAVOVIK.Barracuda.App.ViewModels.WebViewPageViewModel _viewModel;
    /// <summary>
    /// Stops the link-rewrite script from starting again while an earlier run is still awaiting its
    /// result.
    /// </summary>
    private bool _isProcessing;

    public WebViewPage()
    {
        InitializeComponent();

        _viewModel = new QUAVOVIK.Barracuda.App.ViewModels.WebViewPageViewModel();

        BindingContext = _viewModel;
    }

    private async void WebViewPage_OnLoaded(object sender, EventArgs e)
    {
        await _viewModel.LoadWebViewContent();

        if (_viewModel.Type == Enums.ConfigurationModelType.UserGuide)
        {
            DocumentWebView.Navigating += WebView_Navigating;

            DocumentWebView.Navigated += async (s, b) =>
            {
                // Only logs to the console, after 500 ms, whether a loader element is present.
                var script = "setTimeout(function() { if (document.querySelector('.loader')) { console.log('loader found'); } else { console.log('loader not found'); return; }}, 500);";
                await DocumentWebView.EvaluateJavaScriptAsync(script);

                // Remove the help section from the document
                script = "var element = document.querySelector('.user-guide__help'); if (element) { element.remove();}";
                await DocumentWebView.EvaluateJavaScriptAsync(script);

                // Make the download button redirect to the taplink scheme
                script = "setTimeout(function() {var button = document.querySelector('.user-guide-nav__product__download'); if (button) { button.addEventListener('click', function (event) { event.preventDefault(); window.location.href = 'customscheme://taplink/';},{once: true});}}, 500);";
                // The listener fires once, then cancels the default action and navigates to the
                // custom scheme, which WebView_Navigating intercepts.
                await DocumentWebView.EvaluateJavaScriptAsync(script);
            };
        }
    }

    private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
    {
        if (e.Url.StartsWith("customscheme://taplink/"))
        {
            // Cancelling keeps the WebView on the current document, and the scheme is only used as
            // a signal.
            e.Cancel = true;

            if (_isProcessing)
            {
                return;
            }

            _isProcessing = true;

            // Rewrite the dropdown links so they are opened through Launcher.OpenAsync
            var script = "var elements = document.querySelectorAll('.guide-card__dropdown a'); elements.forEach(element => { element.setAttribute('target', '_self'); var href = element.getAttribute('href'); element.setAttribute('href', 'customscheme://openlink/' + href); });";
            await DocumentWebView.EvaluateJavaScriptAsync(script);

            _isProcessing = false;
        }
        else if (e.Url.StartsWith("customscheme://openlink/"))
        {
            e.Cancel = true;
            // Removes the prefix and decodes percent-escapes. Links that are not absolute, or use
            // a scheme other than http or https, are dropped without any message.
            var link = Uri.UnescapeDataString(e.Url.Replace("customscheme://openlink/", ""));

            if (Uri.TryCreate(link, UriKind.Absolute, out var uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                await Launcher.OpenAsync(uri);
            }
        }
    }
}
