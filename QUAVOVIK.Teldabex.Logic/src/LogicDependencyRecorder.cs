/*
 * Registers the logic layer's teach-in processors, door data processor, ecosystem managers, viewer
 * manager and command fetcher and writer with the MAUI dependency injection container, so it has
 * to run on the builder before the app is built. Lifetimes differ: processors are transient, the
 * ecosystem and viewer managers are singletons, and the command services are scoped.
 */
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.Ecosystem;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Mock;
using QUAVOVIK.Teldabex.Logic.TeachIn;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;
using QUAVOVIK.Teldabex.Logic.Viewer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace QUAVOVIK.Teldabex.Logic;

/// <summary>
/// A dependency recorder to automatically register services into the handler
/// </summary>
public static class LogicDependencyRecorder
{
    /// <summary>
    /// Register all dependencies in the service, called from entry point
    /// </summary>
    public static void Register(MauiAppBuilder mauiAppBuilder, string calvinixApi, bool mockMode = false)
    {
        //Services
        mauiAppBuilder.Services.AddTransient<IAutomaticTeachInProcessor, AutomaticTeachInProcessor>();
        mauiAppBuilder.Services.AddTransient<IDoorTeachInProcessor, DoorTeachInProcessor>();
        mauiAppBuilder.Services.AddTransient<IManualTeachInProcessor, ManualTeachInProcessor>();
        mauiAppBuilder.Services.AddTransient<IDoorDataProcessor, DoorDataProcessor>();
        mauiAppBuilder.Services.AddTransient<IVirtualOpeningButtonTeachInProcessor, VirtualOpeningButtonTeachInProcessor>();
        // The factory lambda captures calvinixApi, so the single instance the container creates on
        // first resolution keeps the value passed to Register.
        mauiAppBuilder.Services.AddSingleton<IEcosystemApplicationVersionManager>((_) => new EcosystemApplicationVersionManager(calvinixApi));
        mauiAppBuilder.Services.AddSingleton<IEcosystemUserFeedbackManager>((_) => new EcosystemUserFeedbackManager(calvinixApi));
        mauiAppBuilder.Services.AddSingleton<IViewerManager, ViewerManager>();

        // With mockMode the same interfaces resolve to mock classes, so consumers that depend only
        // on the interfaces need no change.
        if (mockMode)
        {
            mauiAppBuilder.Services.AddScoped<ICommandFetcher, CommandFetcherMock>();
            mauiAppBuilder.Services.AddScoped<ICommandWriter, CommandWriterMock>();
        }
        else
        {
            mauiAppBuilder.Services.AddScoped<ICommandFetcher, CommandFetcher>();
            mauiAppBuilder.Services.AddScoped<ICommandWriter, CommandWriter>();
        }
    }

}
