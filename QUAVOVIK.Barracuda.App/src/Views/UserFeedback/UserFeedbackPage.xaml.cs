using QUAVOVIK.Barracuda.App.ViewModels.UserFeedback;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using System.Web;

namespace QUAVOVIK.Barracuda.App.Views.UserFeedback;

/// <summary>
/// Represents the user feedback page.
/// </summary>
public partial class UserFeedbackPage : ContentPage
{
    private readonly UserFeedbackViewModel viewModel;

    /// <summary>
    /// Set once the id has been handed over and never reset, so at most one Finish call happens per
    /// page instance.
    /// </summary>
    private bool alreadyBack = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="UserFeedbackPage"/> class.
    /// </summary>
    public UserFeedbackPage()
    {
        InitializeComponent();
        BindingContext = DependencyResolver.Resolve<UserFeedbackViewModel>();

        // The cast depends on BindingContext having just been set to the resolved view model.
        viewModel = (UserFeedbackViewModel)BindingContext;

        myWV.Navigated += OnWebViewNavigated;
        myWV.Navigating += OnWebViewNavigating;

        alreadyBack = false;
    }

    /// <summary>
    /// Runs after every navigation, so each newly loaded page gets the script again; being async
    /// void, its errors do not reach the caller.
    /// </summary>
    private async void OnWebViewNavigated(object? sender, WebNavigatedEventArgs e)
    {
        if (sender is WebView webView)
        {
            // JavaScript code to listen for AJAX requests and execute intercept script in the responses
            string script = @"
                (function() {
                    var originalXHR = window.XMLHttpRequest;
                            var originalOpen = originalXHR.prototype.open;
                            var originalSend = originalXHR.prototype.send;

                            originalXHR.prototype.open = function(method, url) {
                                this._url = url;
                                return originalOpen.apply(this, arguments);
                            };

                            originalXHR.prototype.send = function(body) {
                                this.addEventListener('load', function() {
                          if (this._url && this._url.endsWith('/responses')) {
                                try {
                                    var jsonResponse = JSON.parse(this.responseText);
                                    var id = jsonResponse.id;
                                    window.location.href = 'maui://idExtracted?id=' + id;
                                } catch (error) {
                                    console.error('Error parsing JSON response:', error);
                                }
                
                            }
                        });

                        return originalSend.apply(this, arguments);
                    };
                })();";

            // Execute arbitrary JavaScript after page navigation
            await webView.EvaluateJavaScriptAsync(script);
        }
    }

    private void OnWebViewNavigating(object? sender, WebNavigatingEventArgs e)
    {
        if (!alreadyBack && e.Url.StartsWith("maui://idExtracted"))
        {
            var uri = new Uri(e.Url);
            var queryString = HttpUtility.ParseQueryString(uri.Query);
            var id = queryString.Get("id");

            e.Cancel = true; // Cancel navigation to prevent actual loading
            alreadyBack = true; // prevent repetition
            viewModel.Finish(id);
        }
    }
}
