/*
 * Registers the diagnostics services in the MAUI app's container, so Register must run while the
 * app is being built, before the container exists.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic;
using QUAVOVIK.Teldabex.Diagnostics.EventLogs;
using QUAVOVIK.Teldabex.Diagnostics.Logic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace QUAVOVIK.Teldabex.Diagnostics;

public static class DiagnosticsDependencyRecorder
{
    public static void Register(MauiAppBuilder mauiAppBuilder, string calvinixApiUrl)
    {
        mauiAppBuilder.Services.AddTransient<IEventLogsProcessor, EventLogsProcessor>();
        mauiAppBuilder.Services.AddTransient<IDiagnosticsReportInitializer, DiagnosticsReportInitializer>();
        mauiAppBuilder.Services.AddTransient<IDiagnosticsReportSender, DiagnosticsReportSender>();
        // A factory is needed because the API URL is a plain string the container cannot supply,
        // and one reporter instance is shared across the whole app.
        mauiAppBuilder.Services.AddSingleton<IEcosystemDiagnosticsReporter>(_ =>
            new EcosystemDiagnosticsReporter(calvinixApiUrl));
    }
}
