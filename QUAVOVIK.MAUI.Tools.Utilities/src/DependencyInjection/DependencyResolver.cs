/*
 * Static access to the app's dependency container for code that is not built by the container
 * (pages, static helpers, view models created with new). The app's MauiProgram hands it the built
 * provider once, right after Build(); Resolve then serves singleton, transient and scoped
 * registrations from one scope that lives as long as the app.
 */
using Microsoft.Extensions.DependencyInjection;

namespace QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

public static class DependencyResolver
{
    private static IServiceProvider _serviceProvider;

    /// <summary>
    /// Hands in the provider built by MauiProgram (MauiApp.Services). Scoped services are served
    /// from one app-wide scope, so they also resolve when the provider validates scopes.
    /// </summary>
    public static void SetServiceProvider(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider.CreateScope().ServiceProvider;
    }

    /// <summary>
    /// Returns the registered service of type T, or null (default) when none is registered.
    /// </summary>
    public static T Resolve<T>()
    {
        if (_serviceProvider == null)
        {
            throw new InvalidOperationException(
                "DependencyResolver has no service provider: call SetServiceProvider after MauiAppBuilder.Build().");
        }

        return _serviceProvider.GetService<T>();
    }
}
