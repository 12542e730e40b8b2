/*
 * Registers the diagnostic report view model with the dependency container and sets up the Shell
 * routes of the diagnostics pages. Both methods are static and act on shared app setup.
 */
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics;

public class CommonDiagnosticsInitializer
{
    public static void RegisterDependencyInjection(MauiAppBuilder mauiAppBuilder, string calvinixApiUrl)
    {
        mauiAppBuilder.Services.AddTransient<DiagnosticReportViewModel>();
    }

    public static void InitializeShellRouting()
    {
        // Each route name maps to one page type; navigating by one of these strings creates that
        // page.
        Routing.RegisterRoute("DiagnosticsPage", typeof(DiagnosticsPage));
        Routing.RegisterRoute("DiagnosticReportPage", typeof(DiagnosticReportPage));
        Routing.RegisterRoute("DiagnosticPhotoVisualizationPage", typeof(DiagnosticPhotoVisualizationPage));
        Routing.RegisterRoute("DiagnosticsEventDetailsPage", typeof(DiagnosticsEventDetailsPage));
    }
}
