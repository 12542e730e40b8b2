/*
 * Part of the back-end stand-in (see Program.cs): builds the web application on 127.0.0.1 and maps every route.
 */
namespace EcosystemServer;

internal static class ServerApp
{
    public static WebApplication Create(string[] args, EcosystemStore store = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] is null)
        {
            builder.WebHost.UseUrls($"http://127.0.0.1:{builder.Configuration["port"] ?? "5080"}");
        }

        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

        var app = builder.Build();
        store ??= new EcosystemStore();
        AccountEndpoints.Map(app, store, app.Configuration);
        FavoriteEndpoints.Map(app, store);
        OtherEndpoints.Map(app, store, app.Configuration);
        return app;
    }
}
