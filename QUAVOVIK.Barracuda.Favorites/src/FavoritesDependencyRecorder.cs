using QUAVOVIK.Barracuda.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace QUAVOVIK.Barracuda.Favorites;

/// <summary>
/// The Favorites dependency registrar.
/// </summary>
public static class FavoritesDependencyRecorder
{
    /// <summary>
    /// Registers the dependencies.
    /// </summary>
    /// <param name="mauiAppBuilder">The maui app builder.</param>
    /// <param name="calvinixApiUrl">The API base URL.</param>
    public static void Register(MauiAppBuilder mauiAppBuilder, string calvinixApiUrl)
    {
        mauiAppBuilder.Services.AddTransient<ILocalFavoriteManager, LocalFavoriteManager>();

        mauiAppBuilder.Services.AddSingleton<IEcosystemFavoriteManager>(_ => new EcosystemFavoriteManager(calvinixApiUrl));
    }
}
