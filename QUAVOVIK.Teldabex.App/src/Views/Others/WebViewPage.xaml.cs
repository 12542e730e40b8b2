/*
 * Shows the web content chosen by its view model. For user guide pages it also injects scripts
 * after every navigation and steers link clicks. Clicking the download button leads to the taplink
 * scheme. The page then cancels that navigation and rewrites the guide-card dropdown links to the
 * openlink scheme. Following one of those links opens the decoded remainder with the system
 * launcher.
 */
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.ViewModels.Others;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Teldabex.App.Views.Others;

public partial class WebViewPage : ContentPage
{
	private readonly WebViewPageViewModel _viewModel;
	/// <summary>
	/// Keeps a second taplink navigation from running the link rewrite while one is still in
	/// progress.
	/// </summary>
	private bool _isProcessing = false;
	/// <summary>
	/// Ensures the navigation handlers are attached only once, even if Loaded fires again.
	/// </summary>
	private bool _handlersAttached = false;

	public WebViewPage()
	{
		InitializeComponent();
		_viewModel = DependencyResolver.Resolve<WebViewPageViewModel>();
		BindingContext = _viewModel;
	}

	private async void WebViewPage_OnLoaded(object sender, EventArgs e)
	{
		await _viewModel.LoadWebViewContent();

		if (_viewModel.Type == MenuItemType.UserGuide && !_handlersAttached)
		{
			_handlersAttached = true;
            DocumentWebView.Navigating += WebView_Navigating;
            // After each navigation three scripts run. The first logs, after 500 ms, whether a
            // loader element exists. The second removes the help element. The third, after 500 ms,
            // makes the download button go to the taplink scheme on its first click.
            DocumentWebView.Navigated += async (s, b) => 
			{
                string delayRemoveSpinner = "setTimeout(function() { if (document.querySelector('.loader')) { console.log('loader found'); } else { console.log('loader not found'); return; }}, 500);";
                await DocumentWebView.EvaluateJavaScriptAsync(delayRemoveSpinner);

                string removeUserGuideHelp = "var element = document.querySelector('.user-guide__help'); if (element) { element.remove();}";
                await DocumentWebView.EvaluateJavaScriptAsync(removeUserGuideHelp);

				string delayReplaceAndroidDomain = "setTimeout(function() {" +
													"var button = document.querySelector('.user-guide-nav__product__download'); " +
													"if (button) { " +
													"button.addEventListener('click', function (event) { event.preventDefault(); window.location.href = 'customscheme://taplink/';}," +
													"{once: true});}}, 500);";
                await DocumentWebView.EvaluateJavaScriptAsync(delayReplaceAndroidDomain);
            };
        }
	}

    private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
    {
        if(e.Url.StartsWith("customscheme://taplink/"))
		{
			e.Cancel = true;

			if (_isProcessing)
			{
				return;
			}

			_isProcessing = true;

            string redirectLinkToDefault = "var elements = document.querySelectorAll('.guide-card__dropdown a');" +
											" elements.forEach(element => {" +
                                            " element.setAttribute('target', '_self');" +
											" var href = element.getAttribute('href');" +
											" element.setAttribute('href', 'customscheme://openlink/' + href); });";
            await DocumentWebView.EvaluateJavaScriptAsync(redirectLinkToDefault);

			_isProcessing = false;
		}
		else if (e.Url.StartsWith("customscheme://openlink/"))
		{
			e.Cancel = true;
            await Launcher.OpenAsync(Uri.UnescapeDataString(e.Url.Replace("customscheme://openlink/", "")));
		}
    }
}
