/*
 * Registers one IEcosystemDataCollector singleton: the no-op mock when mockMode is true, otherwise
 * the real collector, built with apiUrl when first resolved, which is when its sending loops
 * start.
 */
using Microsoft.Maui.Hosting;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVIK.MAUI.DataCollect.Mock;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;

namespace QUAVOVIK.MAUI.DataCollect;

public static class DataCollectDependencyRecorder
{
    public static void Register(MauiAppBuilder mauiAppBuilder, string apiUrl, bool mockMode = false)
    {
        if (mockMode)
        {
            mauiAppBuilder.Services.AddSingleton<IEcosystemDataCollector, EcosystemDataCollectorMock>();
            return;
        }

        mauiAppBuilder.Services.AddSingleton<IEcosystemDataCollector>(_ => new EcosystemDataCollector(apiUrl));
    }
}
