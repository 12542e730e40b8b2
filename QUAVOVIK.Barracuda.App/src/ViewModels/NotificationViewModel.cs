/*
 * Acts on a notification the user picked from the list, choosing the action by its category.
 * Download notifications open the link in Data with the system launcher. News and tips open a web
 * view with the notification's Content as its URL. Shared favourites open the configurations page.
 * Any other category only shows an error snack bar.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.CommonItems.Notifications.Logic;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.ViewModels;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.ViewModels;

public class NotificationViewModel : NotificationCommonViewModel
{
    private readonly IBluetoothCommunicator _bluetoothCommunicator;

    public NotificationViewModel(IEcosystemNotificationManager notificationManager, IBluetoothCommunicator bluetoothCommunicator) : base(notificationManager)
    {
        _bluetoothCommunicator = bluetoothCommunicator;
    }

    public override async Task ActionOnNotificationView(Notification notification)
    {
        switch (notification.Category)
        {
            case NotificationCategory.DocDownload:
                await Launcher.OpenAsync(notification.Data);
                break;
            case NotificationCategory.New:
            case NotificationCategory.Tip:
                var parameters = new Dictionary<string, object>
                {
                    { "Type", ConfigurationModelType.NewAndTips },
                    { "Url", notification.Content },
                };
                // The title is URI-escaped because it goes into the query string. A null title
                // becomes an empty title instead of failing. The URL and model type go in the
                // parameter dictionary instead of the query string.
                await Shell.Current.GoToAsync($"WebViewPage?Title={Uri.EscapeDataString(notification.Title ?? string.Empty)}", parameters);
                break;
            case NotificationCategory.SharedFavorite:
                // The current Bluetooth connection state is read at the moment of the tap and
                // passed as a query value.
                await Shell.Current.GoToAsync($"../MyConfigurationsPage?SharedFavoritesSelected=true&IsDeviceConnected={_bluetoothCommunicator.IsDeviceConnected()}");
                break;
            default:
                SnackBarNotifier.Notify(SnackBarType.Error, "Unknown notification type, can't proceed");
                break;
        }
    }
}
