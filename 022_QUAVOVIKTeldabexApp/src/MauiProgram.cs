using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.App.Initialization;
using Telerik.Maui.Controls.Compatibility;

namespace QUAVOVIK.Teldabex.App;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseCustomTools()
            .UseTelerik();

        DefaultSentryInitializer.Initialize(builder, "https://YOUR_SENTRY_KEY@sentry.example/YOUR_PROJECT_ID");

        // The admin simulation switch: the sensor is simulated, the ecosystem stays real.
        DependencyRecorder.Register(builder, App.IsMockMode);

        var app = builder.Build();

        DependencyResolver.SetServiceProvider(app.Services);

        GlobalInitializer.InitializeCommonItems();

        return app;
    }
}
