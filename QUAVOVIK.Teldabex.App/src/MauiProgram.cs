using QUAVOVIK.Teldabex.App.Handlers;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.Initialization;
using Telerik.Maui.Controls.Compatibility;

namespace QUAVOVIK.Teldabex.App;

public static class MauiProgram
{
    // The only DSN the code names (App.6) is a placeholder: Sentry stays off until a real one is given.
    private const string SentryDsn = "";
    private const string SentryEnvironment = "Dev";

    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseCustomTools()
            .UseTelerik();

        DefaultSentryInitializer.Initialize(builder, SentryDsn, SentryEnvironment);

        // The admin simulation switch: the sensor is simulated, the ecosystem stays real.
        DependencyRecorder.Register(builder, App.IsMockMode);
        FormHandler.RemoveBorders();

        var app = builder.Build();

        DependencyResolver.SetServiceProvider(app.Services);

        GlobalInitializer.InitializeCommonItems();

        return app;
    }
}
