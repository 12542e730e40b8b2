/*
 * Runs an EmbedIO web server on localhost port 8080 that serves the copied wwwroot folder, and
 * navigates a WebView to the viewer page it hosts. Starting copies the resources, launches the
 * server in the background and polls its state instead of awaiting it. Start errors are logged,
 * not thrown, so callers learn the outcome only from the server state. Loading the page subscribes
 * to navigation before setting the source and awaits the exact viewer URL.
 * EnsureServerRunningAsync wraps the start with a second, shorter wait.
 */
using QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;
using EmbedIO;
using EmbedIO.Files;
using MetroLog;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Viewer3D.Logic;

public class WebViewServerManager : I3DViewerServerManager
{
    /// <summary>
    /// Null until the first start; a listening server makes later starts return at once.
    /// </summary>
    private WebServer? _server;
    private WebView? _webView;
    private readonly I3DViewerResourceManager _resourceManager;
    private readonly ILogger _logger;

    public WebViewServerManager(I3DViewerResourceManager resourceManager)
    {
        _resourceManager = resourceManager;
        _logger = LoggerFactory.GetLogger("WebViewServerManager");
    }

    /// <summary>
    /// Null before any start, otherwise the state's enum name, e.g. Listening.
    /// </summary>
    public string? GetServerState()
    {
        if (_server is null) return null;
        return _server.State.ToString();
    }

    public async Task StartServerAsync()
    {
        try
        {
            // Check if already running
            if (_server?.State == WebServerState.Listening)
                return;

            // Upper bound for the polling loop below.
            var timeoutMs = 10000; // 10 second timeout

            _logger.Info("Starting 3D Viewer server");

            // Resources are copied on every real start, before the server begins serving them.
            await _resourceManager.InitializeResourcesAsync();

            var appDataPath = FileSystem.AppDataDirectory;

            // Serves wwwroot at the site root, so /html/viewer3D.html maps to
            // wwwroot/html/viewer3D.html.
            _server = new WebServer(o => o.WithUrlPrefix("http://localhost:8080")
                .WithMode(HttpListenerMode.EmbedIO))
                .WithStaticFolder(
                    "/",
                    appDataPath + "/wwwroot"
                    ,  true
                );

            // RunAsync is not awaited, so this method can return while the server keeps running in
            // the background.
            _ = Task.Run(() => _server.RunAsync());

            // Wait for server to be listening
            var sw = Stopwatch.StartNew();
            // Checks every 100 ms for up to 10 s, about 100 checks.
            while (_server.State != WebServerState.Listening && sw.ElapsedMilliseconds < timeoutMs)
            {
                await Task.Delay(100);
            }

            // A timeout is logged, not thrown.
            if (_server.State == WebServerState.Listening) 
                _logger.Info($"3D Viewer server started successfully. Server state {_server.State}");
            else
                _logger.Error($"3D Viewer server failed to start within {timeoutMs}ms. Current state: {_server?.State}");
        }
        catch (Exception ex)
        {
            // Any start error is only logged; callers must check the state to notice it.
            _logger.Error("Failed to start 3D Viewer server", ex);
        }
    }

    public async Task LoadViewerPageAsync(WebView webView)
    {
        try
        {
            // A null web view throws here, is logged by the catch block below and rethrown.
            _webView = webView ?? throw new ArgumentNullException(nameof(webView));
            // Create a TaskCompletionSource to wait for navigation to complete
            var pageLoadedTcs = new TaskCompletionSource<bool>();

            // Completes only on the exact viewer URL, so navigations to other pages keep the wait
            // going.
            EventHandler<WebNavigatedEventArgs> navigatedHandler = (s, e) =>
            {
                MainThread.InvokeOnMainThreadAsync(() =>
                {
                    if (e.Url == "http://localhost:8080/html/viewer3D.html")
                    {
                        pageLoadedTcs.TrySetResult(true);
                    }
                });
            };
            // Subscribed before the source changes so the navigation event is not missed.
            _webView.Navigated += navigatedHandler;

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                _webView.Source = "http://localhost:8080/html/viewer3D.html";
                // Reload forces navigation even when the source already holds this URL.
                _webView.Reload();
            });
            // Wait for navigation to complete
            await pageLoadedTcs.Task;
            // Unsubscribed once the page has loaded, so later navigations do not reach this
            // handler.
            _webView.Navigated -= navigatedHandler;

            _logger.Info("WebView successfully loaded page: http://localhost:8080/html/viewer3D.html");
        }
        catch (Exception ex)
        {
            _logger.Error("Failed to load viewer page in WebView", ex);
            throw;
        }
    }

    public void StopServer()
    {
        _server?.Dispose();
    }

    /// <summary>
    /// Starts the server if needed and then waits up to 3 s more for it to listen, returning early
    /// if it already is.
    /// </summary>
    public async Task EnsureServerRunningAsync()
    {
        var timeoutMs = 3000; // 3 second timeout

        // Check if already running
        if (_server?.State == WebServerState.Listening)
            return;

        await StartServerAsync();

        // Wait for server to be listening
        var sw = Stopwatch.StartNew();
        // The null check covers a start that failed before the server object was created.
        while (_server is not null && _server.State != WebServerState.Listening && sw.ElapsedMilliseconds < timeoutMs)
        {
            await Task.Delay(100);
        }
    }
}
