/*
 * Registers the favorites services: a new local favorite manager each time one is requested, and
 * one shared ecosystem favorite manager built with the given API address.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.Teldabex.Favorites.Logic;
using Microsoft.Extensions.DependencyInjection;

namespace QUAVOVIK.Teldabex.Favorites;

public static class FavoritesDependencyRecorder
{
    /// <summary>
    /// Registers the Oscan specific favorites dependency injection
    /// </summary>
    public static void Register(Microsoft.Maui.Hosting.MauiAppBuilder mauiAppBuilder, string calvinixApiUrl)
    {
        mauiAppBuilder.Services.AddTransient<ILocalFavoriteManager, LocalFavoriteManager>();
        // The factory captures the URL, because the constructor needs a string the container
        // cannot supply.
        mauiAppBuilder.Services.AddSingleton<IEcosystemFavoriteManager>(c => new EcosystemFavoriteManager(calvinixApiUrl));
    }
}
