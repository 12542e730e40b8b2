/*
 * Acts on a tapped notification according to its category. Links open through the launcher, and
 * news and tips open in the in-app web view. Shared configurations open the configurations page
 * with shared favorites selected, and any other category shows an error snackbar.
 */
using QUAVOVIK.MAUI.CommonItems.Notifications.Logic;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.ViewModels;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Views.Others;

namespace QUAVOVIK.Teldabex.App.ViewModels.CommonItems
{
    public class NotificationViewModel : NotificationCommonViewModel
    {
        public NotificationViewModel(IEcosystemNotificationManager notificationManager) : base(notificationManager)
        {
        }

        public override async Task ActionOnNotificationView(Notification notification)
        {
            switch (notification.Category)
            {
                case NotificationCategory.Link:
                    // For links the target comes from Data, while news and tips read their URL
                    // from Content.
                    await Launcher.OpenAsync(notification.Data);
                    break;
                case NotificationCategory.News:
                case NotificationCategory.Tips:
                    var parameters = new Dictionary<string, object> { { "Type", MenuItemType.NewsAndTips }, { "Url", notification.Content } };
                    // A null title becomes an empty string and is escaped, which keeps the query
                    // well-formed. The type and the URL travel as navigation parameters, not in
                    // the query string.
                    await Shell.Current.GoToAsync($"{nameof(WebViewPage)}?Title={Uri.EscapeDataString(notification.Title ?? string.Empty)}", parameters);
                    break;
                case NotificationCategory.SharedConfiguration:
                    // The leading "../" moves back one page before the configurations route is
                    // pushed.
                    await Shell.Current.GoToAsync("../MyConfigurationsPage?SharedFavoritesSelected=true");
                    break;
                case NotificationCategory.Unknown:
                default:
                    SnackBarNotifier.Notify(SnackBarType.Error, "Unknown notification type, can't proceed", 2);
                    break;
            }
        }
    }
}
