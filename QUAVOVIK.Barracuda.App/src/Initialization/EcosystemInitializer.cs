/*
 * Passes one user token to four ecosystem managers: user, favorites, notifications and data
 * collection. The static constructor resolves each manager once and keeps it in a readonly field,
 * so all four must be registered before the class is first used. SetUserToken then hands the same
 * token to each manager in turn.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Notifications.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;

namespace QUAVOVIK.Barracuda.App.Initialization;
public static class EcosystemInitializer
{
    private static readonly IEcosystemUserManager UserManager;
    private static readonly IEcosystemFavoriteManager FavoriteManager;
    private static readonly IEcosystemNotificationManager NotificationManager;
    private static readonly IEcosystemDataCollector DataCollectorManager;

    /// <summary>
    /// Runs once, on first use of the class; if a resolve throws, later uses of the class throw
    /// TypeInitializationException.
    /// </summary>
    static EcosystemInitializer()
    {
        UserManager = DependencyResolver.Resolve<IEcosystemUserManager>();
        FavoriteManager = DependencyResolver.Resolve<IEcosystemFavoriteManager>();
        NotificationManager = DependencyResolver.Resolve<IEcosystemNotificationManager>();
        DataCollectorManager = DependencyResolver.Resolve<IEcosystemDataCollector>();
    }

    /// <summary>
    /// Calls run in a fixed order; an exception in one call skips the managers after it.
    /// </summary>
    public static void SetUserToken(string token)
    {
        UserManager.SetUserToken(token);
        FavoriteManager.SetUserToken(token);
        NotificationManager.SetUserToken(token);
        DataCollectorManager.SetUserToken(token);
    }
}
