/*
 * Builds the app shell. After the XAML is loaded, it subscribes to the shared global error
 * notifier so that every error raised through it is handed to NotifiedErrorActionProcessor. It
 * then registers navigation routes: first the routes of the shared user-account, diagnostics,
 * notifications and favorites modules, then the app's own pages. Each route maps a name used by
 * Shell navigation to the page type that is created for it.
 */
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.App.Views;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;
using QUAVOVIK.Barracuda.App.Views.TeachIn;

namespace QUAVOVIK.Barracuda.App;

public partial class AppShell : Shell
{
    public AppShell()
    {
        // Loads the shell's XAML-defined items, and it has to come first in the constructor, as is
        // usual for XAML code-behind.
        InitializeComponent();

        // The notifier comes from the service provider through DependencyResolver, so the provider
        // must already be set when the shell is built. Errors raised through this notifier
        // anywhere in the app then reach ErrorNotifierOnOnError.
        DependencyResolver.Resolve<IGlobalErrorNotifier>()
            .OnError += ErrorNotifierOnOnError;

        // The shared modules register their routes before the app-specific ones below.
        QUAVOVIK.MAUI.CommonItems.UserAccount.CommonUserAccountInitializer.InitializeShellRouting();
        QUAVOVIK.MAUI.CommonItems.Diagnostics.CommonDiagnosticsInitializer.InitializeShellRouting();
        QUAVOVIK.MAUI.CommonItems.Notifications.CommonNotificationsInitializer.InitializeShellRouting();
        QUAVOVIK.MAUI.CommonItems.Favorites.CommonFavoritesInitializer.InitializeShellRouting();

        // Route names are the exact strings that Shell navigation is given, so renaming one here
        // means renaming every navigation call that uses it.
        Routing.RegisterRoute("OnBoardingPage", typeof(OnBoardingPage));
        Routing.RegisterRoute("MainPage", typeof(MainPage));
        Routing.RegisterRoute("DeviceListPage", typeof(DeviceListPage));
        Routing.RegisterRoute("MainTabbedPage", typeof(MainTabbedPage));
        Routing.RegisterRoute("DeviceConnectedNoTeachInPage", typeof(DeviceConnectedNoTeachInPage));
        Routing.RegisterRoute("OutputLogicPage", typeof(OutputLogicPage));
        Routing.RegisterRoute("TeachInPage", typeof(TeachInPage));
        Routing.RegisterRoute("TeachInManuallyUpdateValuesPage", typeof(TeachInManuallyUpdateValuesPage));
        Routing.RegisterRoute("LoopTeachInPage", typeof(LoopTeachInPage));
        Routing.RegisterRoute("ServiceModePage", typeof(ServiceModePage));
        Routing.RegisterRoute("ChangeBluetoothPasswordPage", typeof(ChangeBluetoothPasswordPage));
        Routing.RegisterRoute("SettingSelectionPage", typeof(SettingSelectionPage));
        // A few page types live in sub-namespaces and are qualified here, for example Views.Viewer
        // for the viewer pages.
        Routing.RegisterRoute("DirectionTypeSelectionPage", typeof(Views.DirectionType.DirectionTypeSelectionPage));
        Routing.RegisterRoute("ViewerPage", typeof(Views.Viewer.ViewerPage));
        Routing.RegisterRoute("ViewerEditLoopPage", typeof(Views.Viewer.ViewerEditLoopPage));
        Routing.RegisterRoute("NavigationMenuContentPage", typeof(NavigationMenuContentPage));
        Routing.RegisterRoute("LogsPage", typeof(LogsPage));
        Routing.RegisterRoute("DevPage", typeof(DevPage));

        Routing.RegisterRoute("WorkInProgressPage", typeof(WorkInProgressPage));
        Routing.RegisterRoute("UserFeedbackPage", typeof(Views.UserFeedback.UserFeedbackPage));
        Routing.RegisterRoute("ShareExperiencePage", typeof(Views.UserFeedback.ShareExperiencePage));
        Routing.RegisterRoute("ThankYouForFeedbackPage", typeof(Views.UserFeedback.ThankYouForFeedbackPage));
        Routing.RegisterRoute("SupportPage", typeof(SupportPage));
        Routing.RegisterRoute("WebViewPage", typeof(WebViewPage));
    }

    /// <summary>
    /// Passes on only the error type and its metadata. The processor chooses the reaction and moves
    /// the work to the main thread when needed.
    /// </summary>
    private void ErrorNotifierOnOnError(object source, GlobalErrorEventArgs e)
    {
        NotifiedErrorActionProcessor.Process(e.ErrorType, e.MetaData);
    }
}
