/*
 * Registers the services of this library that its consumers resolve. The apps call it more than once
 * (their own recorder and the user-account initializer), so each registration is only added when
 * absent: the app keeps a single error notifier.
 */
using Microsoft.Extensions.DependencyInjection.Extensions;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers;

namespace QUAVOVIK.MAUI.Tools.Utilities;

public static class ToolsUtilitiesDependencyRecorder
{
    /// <summary>
    /// Used to register all necessary service for all dependencies
    /// </summary>
    public static void Register(MauiAppBuilder mauiAppBuilder)
    {
        mauiAppBuilder.Services.TryAddSingleton<IGlobalErrorNotifier, GlobalErrorNotifier>();
        mauiAppBuilder.Services.TryAddSingleton<IOpenManager, OpenManager>();
    }
}
