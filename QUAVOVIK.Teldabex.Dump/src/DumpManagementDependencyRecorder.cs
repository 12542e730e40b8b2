/*
 * Registers dump fetching and caching services with the MAUI service container, picking mock or
 * real implementations by flag; fetchers are transient, created anew per resolution, while one
 * cache instance is shared app-wide.
 */
using QUAVOVIK.Teldabex.Dump.Logic;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Dump.Logic.Mock;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace QUAVOVIK.Teldabex.Dump;

public static class DumpManagementDependencyRecorder
{
    /// <summary>
    /// Omitting mockMode registers the real implementations.
    /// </summary>
    public static void Register(MauiAppBuilder mauiAppBuilder, bool mockMode = false)
    {
        if (mockMode)
        {
            mauiAppBuilder.Services.AddTransient<IDumpFetcher, DumpFetcherMock>();
            mauiAppBuilder.Services.AddSingleton<IDumpDataCache, DumpDataCacheMock>();
        }
        else
        {
            mauiAppBuilder.Services.AddTransient<IDumpFetcher, DumpFetcher>();
            mauiAppBuilder.Services.AddSingleton<IDumpDataCache, DumpDataCache>();
        }
    }
}
