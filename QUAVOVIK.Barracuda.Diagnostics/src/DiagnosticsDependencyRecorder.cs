/*
 * Registers the diagnostics services with the MAUI container: the report initializer and sender
 * are created anew on each resolution, while one reporter bound to the given API URL is shared by
 * every sender.
 */
using QUAVOVIK.Barracuda.Diagnostics.Logic;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic;
using Microsoft.Extensions.DependencyInjection;

namespace QUAVOVIK.Barracuda.Diagnostics;

public static class DiagnosticsDependencyRecorder
{
    /// <summary>
    /// Used to register all necessary service for all dependencies
    /// </summary>
    public static void Register(MauiAppBuilder mauiAppBuilder, string calvinixApiUrl)
    {
        mauiAppBuilder.Services.AddTransient<IDiagnosticsReportInitializer, DiagnosticsReportInitializer>();
        mauiAppBuilder.Services.AddTransient<IDiagnosticsReportSender, DiagnosticsReportSender>();
        
        mauiAppBuilder.Services.AddSingleton<IEcosystemDiagnosticsReporter>(sp =>
            new EcosystemDiagnosticsReporter(calvinixApiUrl));
    }
}
