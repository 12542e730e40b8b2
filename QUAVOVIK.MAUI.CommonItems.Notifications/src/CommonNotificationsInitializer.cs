/*
 * Wires the notifications module into the app: one shared notification manager built with the
 * given API URL, and a Shell route to the notification page.
 */
using QUAVOVIK.MAUI.CommonItems.Notifications.Logic;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.Views;

namespace QUAVOVIK.MAUI.CommonItems.Notifications;

public class CommonNotificationsInitializer
{
    public static void RegisterDependencyInjection(MauiAppBuilder mauiAppBuilder, string calvinixApiUrl)
    {
        mauiAppBuilder.Services.AddSingleton<IEcosystemNotificationManager>(_ => new EcosystemNotificationManager(calvinixApiUrl));
    }

    public static void InitializeShellRouting()
    {
        Routing.RegisterRoute("NotificationPage", typeof(NotificationPage));
    }
}
