/*
 * Fills the MAUI service collection for the whole app in one pass. Pages and their view models
 * come first, then app-side implementations of common interfaces, the 3D viewer services, and
 * finally each library and module recorder. The API base URL is read once and handed to the
 * recorders that take it. Registrations only take effect if made before builder.Build().
 */
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.App.ViewModels;
using QUAVOVIK.Teldabex.App.ViewModels.CommonItems;
using QUAVOVIK.Teldabex.App.ViewModels.CommonItems.Diagnostics;
using QUAVOVIK.Teldabex.App.ViewModels.Help;
using QUAVOVIK.Teldabex.App.ViewModels.Main;
using QUAVOVIK.Teldabex.App.ViewModels.Others;
using QUAVOVIK.Teldabex.App.ViewModels.Settings;
using QUAVOVIK.Teldabex.App.ViewModels.TeachIn;
using QUAVOVIK.Teldabex.App.ViewModels.UserFeedback;
using QUAVOVIK.Teldabex.App.ViewModels.VirtualButton;
using QUAVOVIK.Teldabex.App.Views;
using QUAVOVIK.Teldabex.App.Views.Help;
using QUAVOVIK.Teldabex.App.Views.Main;
using QUAVOVIK.Teldabex.App.Views.Others;
using QUAVOVIK.Teldabex.App.Views.TeachIn;
using QUAVOVIK.Teldabex.App.Views.UserFeedback;
using QUAVOVIK.Teldabex.App.Views.VirtualButton;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;

namespace QUAVOVIK.Teldabex.App;

public static class DependencyRecorder
{
    public static void Register(MauiAppBuilder mauiAppBuilder, bool mockMode)
    {
        // Views
        mauiAppBuilder.Services.AddTransient<OnBoardingPage>();
        // A scoped service gets one instance per service scope, unlike the transient pages beside
        // it, which get a new instance on every resolve.
        mauiAppBuilder.Services.AddScoped<OnBoardingViewModel>();
        mauiAppBuilder.Services.AddTransient<MainPage>();
        mauiAppBuilder.Services.AddScoped<MainViewModel>();
        mauiAppBuilder.Services.AddTransient<SearchDevicePage>();
        mauiAppBuilder.Services.AddTransient<SearchDeviceViewModel>();
        mauiAppBuilder.Services.AddTransient<MainTabbedPage>();
        mauiAppBuilder.Services.AddScoped<MainTabbedViewModel>();
        mauiAppBuilder.Services.AddTransient<DashboardViewModel>();
        mauiAppBuilder.Services.AddTransient<NavigationMenuContentViewModel>();
        mauiAppBuilder.Services.AddTransient<ViewerViewModel>();
        mauiAppBuilder.Services.AddTransient<ChangeBluetoothPasswordPage>();
        mauiAppBuilder.Services.AddTransient<ChangeBluetoothPasswordViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInPage>();
        mauiAppBuilder.Services.AddTransient<TeachInViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInAutoPage>();
        mauiAppBuilder.Services.AddTransient<TeachInAutoViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInManualPage>();
        mauiAppBuilder.Services.AddTransient<TeachInManualViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInManualDoorsPage>();
        mauiAppBuilder.Services.AddTransient<TeachInManualDoorsViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInDoorPage>();
        mauiAppBuilder.Services.AddTransient<TeachInDoorViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInConfirmPage>();
        mauiAppBuilder.Services.AddTransient<TeachInConfirmViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInRadarPage>();
        mauiAppBuilder.Services.AddTransient<TeachInRadarViewModel>();
        mauiAppBuilder.Services.AddTransient<VirtualButtonPage>();
        mauiAppBuilder.Services.AddTransient<VirtualButtonViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInVirtualButtonPage>();
        mauiAppBuilder.Services.AddTransient<TeachInVirtualButtonViewModel>();
        mauiAppBuilder.Services.AddTransient<SettingsTabViewModel>();
        mauiAppBuilder.Services.AddTransient<SettingsOpeningViewModel>();
        mauiAppBuilder.Services.AddTransient<SettingsSafetyViewModel>();
        mauiAppBuilder.Services.AddTransient<SettingsAdditionalViewModel>();
        mauiAppBuilder.Services.AddTransient<ServiceModePage>();
        mauiAppBuilder.Services.AddTransient<ServiceModeViewModel>();
        mauiAppBuilder.Services.AddTransient<FirmwareNotSupportedPage>();
        mauiAppBuilder.Services.AddTransient<FirmwareNotSupportedViewModel>();
        mauiAppBuilder.Services.AddTransient<WebViewPage>();
        mauiAppBuilder.Services.AddTransient<WebViewPageViewModel>();
        mauiAppBuilder.Services.AddTransient<WorkInProgressPage>();
        mauiAppBuilder.Services.AddTransient<WorkInProgressViewModel>();
        mauiAppBuilder.Services.AddTransient<HelpPage>();
        mauiAppBuilder.Services.AddTransient<HelpViewModel>();
        // ErrorPage is a singleton, so each error modal pushed by resolving it reuses the same
        // page instance.
        mauiAppBuilder.Services.AddSingleton<ErrorPage>();

        // User feedback
        mauiAppBuilder.Services.AddTransient<ExperienceFeedbackPage>();
        mauiAppBuilder.Services.AddTransient<ExperienceFeedbackViewModel>();
        mauiAppBuilder.Services.AddTransient<UserFeedbackPage>();
        mauiAppBuilder.Services.AddTransient<UserFeedbackViewModel>();
        mauiAppBuilder.Services.AddTransient<ShareExperiencePage>();
        mauiAppBuilder.Services.AddTransient<ShareExperienceViewModel>();
        mauiAppBuilder.Services.AddTransient<ThankYouForFeedbackPage>();
        mauiAppBuilder.Services.AddTransient<ThankYouForFeedbackViewModel>();

        // Common Implementations
        mauiAppBuilder.Services.AddTransient<LoginViewModel, InternalLoginViewModel>();
        // For a single resolve, Microsoft dependency injection returns the last Add registration
        // of a service type. If a module recorder below adds one of these base types again, its
        // registration takes precedence, while a TryAdd call skips types that are already present.
        mauiAppBuilder.Services.AddTransient<NotificationCommonViewModel, NotificationViewModel>();
        mauiAppBuilder.Services.AddTransient<DiagnosticGeneralCommonViewModel, DiagnosticGeneralViewModel>();
        mauiAppBuilder.Services.AddTransient<DiagnosticSettingsCommonViewModel, DiagnosticSettingsViewModel>();
        mauiAppBuilder.Services.AddTransient<DiagnosticSensorLogCommonViewModel, DiagnosticLogViewModel>();
        mauiAppBuilder.Services.AddTransient<ISpecificFavoritesBehaviors, SpecificFavoritesBehaviors>();
        mauiAppBuilder.Services.AddTransient<ICommonSettingDataFetcher, SettingsDataFetcher>();

        // Other Services
        mauiAppBuilder.Services.AddSingleton<LanguageAggregatorHelper, LanguageAggregatorHelperManager>();
        mauiAppBuilder.Services.AddSingleton<ParameterNameExtractor>();

        // Runs before the module recorders, so the viewer registrations are already in the
        // collection when those recorders run.
        RegisterViewer3D(mauiAppBuilder);

        // Resolved once here and reused by every recorder below that takes a URL, so they all
        // share the same base address.
        string calvinixApiUrl = GetCalvinixApiUrl();

        QUAVOVIK.MAUI.Tools.Utilities.ToolsUtilitiesDependencyRecorder.Register(mauiAppBuilder);
        // mockMode is passed only to the BLE common logic, logic and dump recorders, and the other
        // recorders get no simulation switch.
        QUAVOVIK.MAUI.Communication.BLE.Common.Logic.BleCommonLogicDependencyRecorder.Register(mauiAppBuilder, mockMode);
        QUAVOVIK.MAUI.DataCollect.DataCollectDependencyRecorder.Register(mauiAppBuilder, calvinixApiUrl);

        QUAVOVIK.Teldabex.Communication.BLE.BleCommunicationDependencyRecorder.Register(mauiAppBuilder);
        QUAVOVIK.Teldabex.Logic.LogicDependencyRecorder.Register(mauiAppBuilder, calvinixApiUrl, mockMode);
        QUAVOVIK.Teldabex.Dump.DumpManagementDependencyRecorder.Register(mauiAppBuilder, mockMode);
        QUAVOVIK.Teldabex.Diagnostics.DiagnosticsDependencyRecorder.Register(mauiAppBuilder, calvinixApiUrl);
        QUAVOVIK.Teldabex.Favorites.FavoritesDependencyRecorder.Register(mauiAppBuilder, calvinixApiUrl);

        QUAVOVIK.MAUI.CommonItems.UserAccount.CommonUserAccountInitializer.RegisterDependencyInjection(mauiAppBuilder, calvinixApiUrl);
        QUAVOVIK.MAUI.CommonItems.Notifications.CommonNotificationsInitializer.RegisterDependencyInjection(mauiAppBuilder, calvinixApiUrl);
        QUAVOVIK.MAUI.CommonItems.Diagnostics.CommonDiagnosticsInitializer.RegisterDependencyInjection(mauiAppBuilder, calvinixApiUrl);
        QUAVOVIK.MAUI.CommonItems.Favorites.CommonFavoritesInitializer.RegisterDependencyInjection(mauiAppBuilder, calvinixApiUrl);
        // SensorSettings is the only common initializer registered without the URL.
        QUAVOVIK.MAUI.Common.SensorSettings.SensorSettingsInitializer.RegisterDependencyInjection(mauiAppBuilder);
    }

    /// <summary>
    /// All four viewer types are singletons, so each is built once per container and every consumer
    /// gets the same instance.
    /// </summary>
    private static void RegisterViewer3D(MauiAppBuilder mauiAppBuilder)
    {
        mauiAppBuilder.Services.AddSingleton<WebViewHolder>();
        mauiAppBuilder.Services.AddSingleton<I3DViewerService, Viewer3DService>();
        mauiAppBuilder.Services.AddSingleton<I3DViewerServerManager, WebViewServerManager>();
        mauiAppBuilder.Services.AddSingleton<I3DViewerResourceManager, WebViewResourceManager>();
    }

    /// <summary>
    /// The property pattern rejects both null and "" in one check. An unset or empty
    /// QUAVOVIK_API_URL therefore gives the built-in default, while a value such as "x" is returned
    /// as is.
    /// </summary>
    private static string GetCalvinixApiUrl()
    {
        return Environment.GetEnvironmentVariable("QUAVOVIK_API_URL") is { Length: > 0 } url
            ? url
            : "https://device-portal.example/api";
    }
}
