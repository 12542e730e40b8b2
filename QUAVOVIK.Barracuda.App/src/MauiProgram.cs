/*
 * Builds the MAUI application. It enables the app class, the custom controls and Telerik, sets up
 * Sentry logging, registers all services and builds the app. It then hands the service provider to
 * DependencyResolver before the shared modules are initialized.
 */
using QUAVOVIK.Barracuda.App.Handlers;
using QUAVOVIK.Barracuda.App.Initialization;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.Logging.Sentry;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Telerik.Maui.Controls.Compatibility;

namespace QUAVOVIK.Barracuda.App;

public static class MauiProgram
{
    // The code names no Sentry DSN: Sentry stays off until one is given.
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

        DependencyRecorder.Register(builder);
        FormHandler.RemoveBorders();

        var app = builder.Build();
        // Until this runs, DependencyResolver has no provider, so GlobalInitializer and any other
        // code that resolves services must come after this line.
        DependencyResolver.SetServiceProvider(app.Services);

        GlobalInitializer.InitializeCommonItems();

        return app;
    }
}
