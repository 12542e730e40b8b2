/*
 * Hands the signed-in user's token to four shared ecosystem managers. The managers are resolved
 * once, on first use of the class, and kept for the app's lifetime. Callers only need
 * SetUserToken, which updates them all.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.CommonItems.Notifications.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.DataCollect;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Logic;
using QUAVOVIK.Teldabex.Logic.ServiceMode;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Teldabex.App.Initialization
{
    public static class EcosystemInitializer
    {
        /// <summary>
        /// Set only in the static constructor, so every SetUserToken call reaches the same four
        /// instances.
        /// </summary>
        private static readonly IEcosystemUserManager UserManager;
        private static readonly IEcosystemFavoriteManager FavoriteManager;
        private static readonly IEcosystemNotificationManager NotificationManager;
        private static readonly IEcosystemDataCollector DataCollectorManager;

        /// <summary>
        /// Runs once, before the first SetUserToken call. If any Resolve call throws, that first
        /// use fails with a TypeInitializationException, and every later use of the class fails the
        /// same way.
        /// </summary>
        static EcosystemInitializer()
        {
            UserManager = DependencyResolver.Resolve<IEcosystemUserManager>();
            FavoriteManager = DependencyResolver.Resolve<IEcosystemFavoriteManager>();
            NotificationManager = DependencyResolver.Resolve<IEcosystemNotificationManager>();
            DataCollectorManager = DependencyResolver.Resolve<IEcosystemDataCollector>();
        }

        #region Public methods
        /// <summary>
        /// Passes the same token to each manager in turn, without checking it, so null or empty
        /// values go through unchanged. If one manager throws, the managers after it keep their
        /// previous token.
        /// </summary>
        public static void SetUserToken(string token)
        {
            UserManager.SetUserToken(token);
            FavoriteManager.SetUserToken(token);
            NotificationManager.SetUserToken(token);
            DataCollectorManager.SetUserToken(token);
        }
        #endregion
    }
}
