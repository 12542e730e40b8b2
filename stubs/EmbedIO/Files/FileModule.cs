// Stand-in for EmbedIO's FileModule (package EmbedIO, not served here): serves the files of one folder under a
// base route, index.html for a folder, with the content type of each extension.
using System.Net;

namespace EmbedIO.Files;

public sealed class FileModule
{
    /// <summary>
    /// Only these nine extensions get a specific type here, and any other file is sent as
    /// application/octet-stream, whereas EmbedIO's own MIME table knows far more extensions.
    /// </summary>
    private static readonly Dictionary<string, string> ContentTypes = new(StringComparer.OrdinalIgnoreCase)
    {
        [".html"] = "text/html; charset=utf-8",
        [".htm"] = "text/html; charset=utf-8",
        [".js"] = "text/javascript; charset=utf-8",
        [".mjs"] = "text/javascript; charset=utf-8",
        [".css"] = "text/css; charset=utf-8",
        [".json"] = "application/json",
        [".png"] = "image/png",
        [".jpg"] = "image/jpeg",
        [".svg"] = "image/svg+xml",
    };

    private readonly string _root;
    private readonly bool _isImmutable;

    public FileModule(string baseRoute, string fileSystemPath, bool isImmutable)
    {
        BaseRoute = baseRoute.EndsWith('/') ? baseRoute : baseRoute + "/";
        _root = Path.GetFullPath(fileSystemPath);
        _isImmutable = isImmutable;
    }

    public string BaseRoute { get; }

    internal async Task<bool> HandleAsync(HttpListenerContext context, string path)
    {
        var method = context.Request.HttpMethod;
        if (method != "GET" && method != "HEAD")
        {
            context.Response.StatusCode = (int)HttpStatusCode.MethodNotAllowed;
            return true;
        }

        var file = Path.GetFullPath(Path.Combine(_root, path[BaseRoute.Length..]));
        if (Directory.Exists(file))
            file = Path.Combine(file, "index.html");
        if (!file.StartsWith(_root, StringComparison.Ordinal) || !File.Exists(file))
            return false;

        var response = context.Response;
        response.ContentType = ContentTypes.GetValueOrDefault(Path.GetExtension(file), "application/octet-stream");
        if (_isImmutable)
            response.AddHeader("Cache-Control", "max-age=31536000, immutable");
        var bytes = await File.ReadAllBytesAsync(file);
        response.ContentLength64 = bytes.Length;
        if (method == "GET")
            await response.OutputStream.WriteAsync(bytes);
        return true;
    }
}
