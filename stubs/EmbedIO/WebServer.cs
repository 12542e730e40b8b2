// Stand-in for EmbedIO's WebServer and WebServerState (package EmbedIO, not served here): listens through
// System.Net.HttpListener and hands each request to the first module whose base route matches its path.
using System.Net;
using EmbedIO.Files;

namespace EmbedIO;

public enum WebServerState
{
    Created,
    Loading,
    Listening,
    Stopping,
    Stopped
}

public class WebServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly List<FileModule> _modules = new();

    public WebServer(Func<WebServerOptions, WebServerOptions> configure)
    {
        foreach (var prefix in configure(new WebServerOptions()).UrlPrefixes)
            _listener.Prefixes.Add(prefix);
    }

    public WebServerState State { get; private set; } = WebServerState.Created;

    public WebServer WithStaticFolder(string baseRoute, string fileSystemPath, bool isImmutable)
    {
        _modules.Add(new FileModule(baseRoute, fileSystemPath, isImmutable));
        return this;
    }

    public async Task RunAsync(CancellationToken cancellationToken = default)
    {
        State = WebServerState.Loading;
        _listener.Start();
        State = WebServerState.Listening;
        using var registration = cancellationToken.Register(Dispose);
        try
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                _ = Task.Run(() => HandleAsync(context));
            }
        }
        catch (Exception) when (!_listener.IsListening)
        {
            // Stopped while waiting for a request.
        }
        finally
        {
            State = WebServerState.Stopped;
        }
    }

    private async Task HandleAsync(HttpListenerContext context)
    {
        try
        {
            var path = Uri.UnescapeDataString(context.Request.Url?.AbsolutePath ?? "/");
            var module = _modules.FirstOrDefault(m => path.StartsWith(m.BaseRoute, StringComparison.Ordinal));
            if (module is null || !await module.HandleAsync(context, path))
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
        }
        catch (Exception)
        {
            // A module's exception becomes a bare 500 with no body here, whereas EmbedIO passes it
            // to the server's OnUnhandledException handler.
            context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
        }
        finally
        {
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        if (State is WebServerState.Stopping or WebServerState.Stopped)
            return;
        State = WebServerState.Stopping;
        if (_listener.IsListening)
            _listener.Stop();
        _listener.Close();
        State = WebServerState.Stopped;
    }
}
