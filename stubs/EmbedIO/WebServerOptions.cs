// Stand-in for EmbedIO's WebServerOptions and HttpListenerMode (package EmbedIO, not served here).
namespace EmbedIO;

public enum HttpListenerMode
{
    EmbedIO,
    Microsoft
}

public sealed class WebServerOptions
{
    internal List<string> UrlPrefixes { get; } = new();

    internal HttpListenerMode Mode { get; private set; }

    public WebServerOptions WithUrlPrefix(string urlPrefix)
    {
        UrlPrefixes.Add(urlPrefix.EndsWith('/') ? urlPrefix : urlPrefix + "/");
        return this;
    }

    // Both modes are served by System.Net.HttpListener here.
    public WebServerOptions WithMode(HttpListenerMode mode)
    {
        Mode = mode;
        return this;
    }
}
