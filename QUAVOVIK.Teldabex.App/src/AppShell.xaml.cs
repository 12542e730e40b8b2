/*
 * Builds the app's Shell. After loading its XAML, it subscribes to the shared global error
 * notifier, so each error raised through that notifier goes to NotifiedErrorActionProcessor. It
 * then registers the routes of the common item modules and of the app's own pages.
 * DependencyResolver must already hold the built service provider when the shell is constructed. A
 * route string must match exactly the name later used to navigate to that page.
 */
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Tools.Utilities.ErrorManagement;
using QUAVOVIK.Teldabex.App.Notifiers;
using QUAVOVIK.Teldabex.App.Views;
using QUAVOVIK.Teldabex.App.Views.Help;
using QUAVOVIK.Teldabex.App.Views.Main;
using QUAVOVIK.Teldabex.App.Views.Others;
using QUAVOVIK.Teldabex.App.Views.TeachIn;
using QUAVOVIK.Teldabex.App.Views.UserFeedback;
using QUAVOVIK.Teldabex.App.Views.VirtualButton;

namespace QUAVOVIK.Teldabex.App;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();

        // IGlobalErrorNotifier is registered as a singleton, so this one handler receives errors
        // from every component that resolves the same notifier.
        DependencyResolver.Resolve<IGlobalErrorNotifier>()
            .OnError += ErrorNotifierOnOnError;

        // The common modules register their routes first and the app's pages after. Each name maps
        // to the page type that Shell creates when that route is navigated to.
        QUAVOVIK.MAUI.CommonItems.UserAccount.CommonUserAccountInitializer.InitializeShellRouting();
        QUAVOVIK.MAUI.CommonItems.Diagnostics.CommonDiagnosticsInitializer.InitializeShellRouting();
        QUAVOVIK.MAUI.CommonItems.Notifications.CommonNotificationsInitializer.InitializeShellRouting();
        QUAVOVIK.MAUI.CommonItems.Favorites.CommonFavoritesInitializer.InitializeShellRouting();
        QUAVOVIK.MAUI.Common.SensorSettings.SensorSettingsInitializer.InitializeShellRouting();

        Routing.RegisterRoute("OnBoardingPage", typeof(OnBoardingPage));
        Routing.RegisterRoute("MainPage", typeof(MainPage));
        Routing.RegisterRoute("SearchDevicePage", typeof(SearchDevicePage));
        Routing.RegisterRoute("MainTabbedPage", typeof(MainTabbedPage));
        Routing.RegisterRoute("NavigationMenuPage", typeof(NavigationMenuPage));
        Routing.RegisterRoute("ChangeBluetoothPasswordPage", typeof(ChangeBluetoothPasswordPage));
        Routing.RegisterRoute("DevPage", typeof(DevPage));
        Routing.RegisterRoute("AdminPage", typeof(AdminPage));
        Routing.RegisterRoute("FirmwareNotSupportedPage", typeof(FirmwareNotSupportedPage));
        Routing.RegisterRoute("ServiceModePage", typeof(ServiceModePage));
        Routing.RegisterRoute("WebViewPage", typeof(WebViewPage));
        Routing.RegisterRoute("WorkInProgressPage", typeof(WorkInProgressPage));
        Routing.RegisterRoute("HelpPage", typeof(HelpPage));
        Routing.RegisterRoute("TeachInPage", typeof(TeachInPage));
        Routing.RegisterRoute("TeachInAutoPage", typeof(TeachInAutoPage));
        Routing.RegisterRoute("TeachInManualPage", typeof(TeachInManualPage));
        Routing.RegisterRoute("TeachInManualDoorsPage", typeof(TeachInManualDoorsPage));
        Routing.RegisterRoute("TeachInDoorPage", typeof(TeachInDoorPage));
        Routing.RegisterRoute("TeachInConfirmPage", typeof(TeachInConfirmPage));
        Routing.RegisterRoute("TeachInRadarPage", typeof(TeachInRadarPage));
        Routing.RegisterRoute("VirtualButtonPage", typeof(VirtualButtonPage));
        Routing.RegisterRoute("TeachInVirtualButtonPage", typeof(TeachInVirtualButtonPage));

        Routing.RegisterRoute("ExperienceFeedbackPage", typeof(ExperienceFeedbackPage));
        Routing.RegisterRoute("UserFeedbackPage", typeof(UserFeedbackPage));
        Routing.RegisterRoute("ShareExperiencePage", typeof(ShareExperiencePage));
        Routing.RegisterRoute("ThankYouForFeedbackPage", typeof(ThankYouForFeedbackPage));
    }

    /// <summary>
    /// Only the error type and metadata are forwarded, and the sender is ignored. The processor
    /// itself moves work to the UI thread, so this handler can be raised from any thread.
    /// </summary>
    private void ErrorNotifierOnOnError(object source, GlobalErrorEventArgs e)
    {
        NotifiedErrorActionProcessor.Process(e.ErrorType, e.MetaData);
    }
}
