/*
 * Registers every service the app resolves at run time into the MAUI builder's service collection.
 * This covers pages and view models, the app's implementations of shared view-model types, the
 * device logic services, the Bluetooth communication stack and four ecosystem managers. It ends
 * with the registrations of the shared libraries, most of which receive the same API base address.
 * Register is the only public entry point and must run before the builder is built; the private
 * helpers only group calls. Lifetimes matter: singletons keep one instance, and so their state,
 * for the whole app, while transients are rebuilt on every resolve.
 */
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.App.Views;
using QUAVOVIK.Barracuda.App.Views.TeachIn;
using QUAVOVIK.Barracuda.App.ViewModels;
using QUAVOVIK.Barracuda.App.ViewModels.TeachIn;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop;
using QUAVOVIK.Barracuda.App.Helpers;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Dump;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.ViewModels;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.Barracuda.Logic.Ecosystem;
using QUAVOVIK.Barracuda.App.ViewModels.Diagnostics;
using QUAVOVIK.Barracuda.App.ViewModels.Viewer;

namespace QUAVOVIK.Barracuda.App;

public static class DependencyRecorder
{
    /// <summary>
    /// Called from MauiProgram.CreateMauiApp before Build, since the service provider is built from
    /// the collection as it stands at that moment.
    /// </summary>
    public static void Register(MauiAppBuilder mauiAppBuilder)
    {
        // Views
        mauiAppBuilder.Services.AddSingleton<OnBoardingPage>();
        // OnBoardingPage and MainPage are singletons, so a page instance and whatever it holds
        // survive navigation away and back. Their view models are scoped and share one instance
        // per DI scope.
        mauiAppBuilder.Services.AddScoped<OnBoardingViewModel>();
        mauiAppBuilder.Services.AddSingleton<MainPage>();
        mauiAppBuilder.Services.AddScoped<MainViewModel>();
        // Transient pages such as DeviceListPage are created anew on every resolve, each with a
        // fresh transient view model.
        mauiAppBuilder.Services.AddTransient<DeviceListPage>();
        mauiAppBuilder.Services.AddTransient<DeviceListViewModel>();
        mauiAppBuilder.Services.AddSingleton<MainConfigurationPage>();
        mauiAppBuilder.Services.AddScoped<MainConfigurationViewModel>();
        mauiAppBuilder.Services.AddTransient<MainTabbedPage>();
        mauiAppBuilder.Services.AddScoped<MainTabbedViewModel>();
        mauiAppBuilder.Services.AddTransient<ChangeBluetoothPasswordPage>();
        mauiAppBuilder.Services.AddTransient<ChangeBluetoothPasswordViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInPage>();
        mauiAppBuilder.Services.AddTransient<TeachInViewModel>();
        mauiAppBuilder.Services.AddTransient<TeachInManuallyUpdateValuesPage>();
        mauiAppBuilder.Services.AddTransient<TeachInManuallyUpdateValuesViewModel>();
        mauiAppBuilder.Services.AddTransient<DeviceConnectedNoTeachInPage>();
        mauiAppBuilder.Services.AddTransient<DeviceConnectedNoTeachInViewModel>();
        mauiAppBuilder.Services.AddTransient<OutputLogicViewModel>();
        mauiAppBuilder.Services.AddTransient<LoopTeachInPage>();
        mauiAppBuilder.Services.AddTransient<LoopTeachInViewModel>();
        // The edit-loop and viewer view models are transient, so each consumer gets its own copy
        // and no state is shared between them.
        mauiAppBuilder.Services.AddTransient<EditLoopTabViewModel>();
        mauiAppBuilder.Services.AddTransient<EditLoopMotionViewModel>();
        mauiAppBuilder.Services.AddTransient<EditLoopPresenceViewModel>();
        mauiAppBuilder.Services.AddTransient<EditLoopProtectionViewModel>();
        mauiAppBuilder.Services.AddTransient<EditTestTabViewModel>();
        mauiAppBuilder.Services.AddTransient<QUAVOVIK.Barracuda.App.Views.Components.Viewer.MultiLoopViewer>();
        mauiAppBuilder.Services.AddTransient<ViewerPageViewModel>();
        mauiAppBuilder.Services.AddTransient<ViewerEditLoopViewModel>();
        mauiAppBuilder.Services.AddTransient<ViewerPageLoopDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<ViewerPageDetailsPopupViewModel>();
        mauiAppBuilder.Services.AddTransient<NavigationMenuViewModel>();
        mauiAppBuilder.Services.AddTransient<SettingSelectionPage>();
        mauiAppBuilder.Services.AddTransient<SettingSelectionViewModel>();
        mauiAppBuilder.Services.AddTransient<Views.DirectionType.DirectionTypeSelectionPage>();
        mauiAppBuilder.Services.AddTransient<DirectionTypeSelectionViewModel>();
        mauiAppBuilder.Services.AddTransient<ViewModels.LedIntensityViewModel>();
        // ErrorPage is a singleton, so NotifiedErrorActionProcessor pushes the same instance every
        // time it shows the error screen.
        mauiAppBuilder.Services.AddSingleton<ErrorPage>();
        mauiAppBuilder.Services.AddTransient<ServiceModeViewModel>();

        // New ViewModels
        mauiAppBuilder.Services.AddTransient<SupportViewModel>();
        mauiAppBuilder.Services.AddTransient<WorkInProgressViewModel>();
        mauiAppBuilder.Services.AddTransient<ViewModels.UserFeedback.ShareExperienceViewModel>();
        mauiAppBuilder.Services.AddTransient<ViewModels.UserFeedback.ThankYouForFeedbackViewModel>();
        mauiAppBuilder.Services.AddTransient<ViewModels.UserFeedback.UserFeedbackViewModel>();

        // Common Implementations
        mauiAppBuilder.Services.AddTransient<LoginViewModel, ConnectionViewModel>();
        mauiAppBuilder.Services.AddTransient<DiagnosticsPage>();
        // Each pair maps a type from the shared modules to this app's implementation, as
        // LoginViewModel is mapped to ConnectionViewModel just above. Shared views that ask for
        // the common type, such as the diagnostics views, therefore receive the app-specific
        // version.
        mauiAppBuilder.Services.AddTransient<DiagnosticGeneralCommonViewModel, DiagnosticGeneralViewModel>();
        mauiAppBuilder.Services.AddTransient<DiagnosticSettingsCommonViewModel, DiagnosticSettingsViewModel>();
        mauiAppBuilder.Services.AddTransient<DiagnosticSensorLogCommonViewModel, DiagnosticLogViewModel>();
        mauiAppBuilder.Services.AddTransient<NotificationCommonViewModel, NotificationViewModel>();
        mauiAppBuilder.Services.AddTransient<ISpecificFavoritesBehaviors, SpecificFavoritesBehaviors>();

        // Other Services
        mauiAppBuilder.Services.AddSingleton<LanguageAggregatorHelper, LanguageAggregatorHelperManager>();

        // The app's own logic, Bluetooth and ecosystem services are added before the shared
        // libraries register theirs. With Microsoft.Extensions.DependencyInjection, the last
        // registration of a type wins when a single instance is resolved. Reordering these calls
        // can therefore change which implementation is used, if the same type is registered twice.
        RegisterLogic(mauiAppBuilder);
        RegisterBleCommunication(mauiAppBuilder);
        RegisterCalvinix(mauiAppBuilder);

        QUAVOVIK.MAUI.Tools.Utilities.ToolsUtilitiesDependencyRecorder.Register(mauiAppBuilder);
        // Each shared module gets the base API address read afresh from the environment. All
        // modules point at the same server only as long as the variable stays unchanged during
        // start-up.
        QUAVOVIK.Barracuda.Diagnostics.DiagnosticsDependencyRecorder.Register(mauiAppBuilder, GetCalvinixApiUrl());
        QUAVOVIK.MAUI.DataCollect.DataCollectDependencyRecorder.Register(mauiAppBuilder, GetCalvinixApiUrl());
        QUAVOVIK.Barracuda.Favorites.FavoritesDependencyRecorder.Register(mauiAppBuilder, GetCalvinixApiUrl());

        QUAVOVIK.MAUI.CommonItems.UserAccount.CommonUserAccountInitializer.RegisterDependencyInjection(mauiAppBuilder, GetCalvinixApiUrl());
        QUAVOVIK.MAUI.CommonItems.Notifications.CommonNotificationsInitializer.RegisterDependencyInjection(mauiAppBuilder, GetCalvinixApiUrl());
        QUAVOVIK.MAUI.CommonItems.Diagnostics.CommonDiagnosticsInitializer.RegisterDependencyInjection(mauiAppBuilder, GetCalvinixApiUrl());
        QUAVOVIK.MAUI.CommonItems.Favorites.CommonFavoritesInitializer.RegisterDependencyInjection(mauiAppBuilder, GetCalvinixApiUrl());
    }

    private static void RegisterLogic(MauiAppBuilder mauiAppBuilder)
    { 
        mauiAppBuilder.Services.AddTransient<IDumpFetcher, DumpFetcher>();
        // The dump cache is a singleton, so cached dump data outlives any single page, while the
        // dump fetcher is transient and built on every resolve.
        mauiAppBuilder.Services.AddSingleton<IDumpDataCache, DumpDataCache>();
        mauiAppBuilder.Services.AddSingleton<IViewerDataFetcher, ViewerDataFetcher>();
        // Command fetching and writing, the teach-in processor and the progress-bar updater are
        // scoped. The loop teach-in processor and the loop dimension rules are singletons that
        // keep their state app-wide.
        mauiAppBuilder.Services.AddScoped<ICommandFetcher, CommandFetcher>();
        mauiAppBuilder.Services.AddScoped<ICommandWriter, CommandWriter>();
        mauiAppBuilder.Services.AddScoped<ITeachInProcessor, QUAVOVIK.Barracuda.Logic.TeachIn.TeachInProcessor>();
        mauiAppBuilder.Services.AddSingleton<ILoopTeachInProcessor, QUAVOVIK.Barracuda.Logic.TeachIn.LoopTeachInProcessor>();
        mauiAppBuilder.Services.AddTransient<IEventLogsProcessor, EventLogsProcessor>();
        mauiAppBuilder.Services.AddSingleton<ILoopDimensionRulesFetcher, QUAVOVIK.Barracuda.Logic.Loops.LoopDimensionRulesFetcher>();
        mauiAppBuilder.Services.AddScoped<QUAVOVIK.Barracuda.Logic.TeachIn.ProgressBarManagement.IProgressBarUpdater, QUAVOVIK.Barracuda.Logic.TeachIn.ProgressBarManagement.ProgressBarUpdater>();
    }

    private static void RegisterBleCommunication(MauiAppBuilder mauiAppBuilder)
    {
        // All Bluetooth pieces are singletons, so the whole app shares one communicator and one
        // reconnector. NotifiedErrorActionProcessor resolves that same reconnector after a
        // disconnection.
        mauiAppBuilder.Services.AddSingleton<IBluetoothCommunicator, BluetoothCommunicator>();
        mauiAppBuilder.Services.AddSingleton<QUAVOVIK.Barracuda.Communication.BLE.Interfaces.IBluetoothInitializer, QUAVOVIK.Barracuda.Communication.BLE.Bluetooth.BluetoothInitializer>();
        mauiAppBuilder.Services.AddSingleton<QUAVOVIK.Barracuda.Communication.BLE.Interfaces.IBluetoothConnectionBehaviour, QUAVOVIK.Barracuda.Communication.BLE.Bluetooth.BluetoothConnectionBehaviour>();
        mauiAppBuilder.Services.AddSingleton<QUAVOVIK.Barracuda.Communication.BLE.Interfaces.IBluetoothReconnector, QUAVOVIK.Barracuda.Communication.BLE.Bluetooth.BluetoothReconnector>();
        mauiAppBuilder.Services.AddSingleton<QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement.IDisconnectionNotifier, QUAVOVIK.Barracuda.Communication.BLE.DisconnectionManagement.DisconnectionNotifier>();
    }

    private static void RegisterCalvinix(MauiAppBuilder mauiAppBuilder)
    {     
        // The address is read once here and captured by each factory lambda. Each manager is built
        // only when first resolved and is then kept as a singleton.
        string baseApiUrl = GetCalvinixApiUrl();

        mauiAppBuilder.Services.AddSingleton<IEcosystemOptionManager>((_) => { return new EcosystemOptionManager(baseApiUrl); });
        mauiAppBuilder.Services.AddSingleton<IEcosystemSupportZoneManager>((_) => { return new EcosystemSupportZoneManager(baseApiUrl); });
        mauiAppBuilder.Services.AddSingleton<IEcosystemUserFeedbackManager>((_) => { return new EcosystemUserFeedbackManager(baseApiUrl); });
        mauiAppBuilder.Services.AddSingleton<IEcosystemApplicationVersionManager>((_) => { return new EcosystemApplicationVersionManager(baseApiUrl); });
    }

    private static string GetCalvinixApiUrl()
    {
        // A non-empty QUAVOVIK_API_URL environment variable overrides the built-in default. The
        // property pattern rejects both null (variable not set) and an empty value, and both fall
        // back to the default. A value made only of spaces has a length above zero and is kept as
        // it is.
        return Environment.GetEnvironmentVariable("QUAVOVIK_API_URL") is { Length: > 0 } apiUrl ? apiUrl : "https://device-portal.example/api";
    }
}
