using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.Notifications.Domain;
using QUAVOVIK.MAUI.CommonItems.Notifications.Logic;
using QUAVOVIK.MAUI.CommonItems.Notifications.Tools;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.Models;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using MvvmHelpers.Commands;

namespace QUAVOVIK.MAUI.CommonItems.Notifications.UI.ViewModels
{
    /// <summary>
    /// Template ViewModel for Notifications
    /// </summary>
    public abstract class NotificationCommonViewModel : BaseViewModel
    {
        /// <summary>
        /// True while notifications are being loaded
        /// </summary>
        public bool LoadingInProgress
        {
            get => _loadingInProgress;
            set => SetProperty(ref _loadingInProgress, value);
        }

        /// <summary>
        /// Variable controlling visibility of empty screen message. True if no notification to display
        /// </summary>
        public bool IsNoNotificationMessageVisible
        {
            get => _isNoNotificationMessageVisible;
            set => SetProperty(ref _isNoNotificationMessageVisible, value);
        }

        /// <summary>
        /// List of notificationsToDisplay
        /// </summary>
        public ObservableRangeCollection<Notification> AppData
        {
            get => _appData;
            set => SetProperty(ref _appData, value);
        }

        /// <summary>
        /// AsyncCommand to delete a Notification
        /// </summary>
        public AsyncCommand<Notification> DeleteNotificationCommand { get; set; }

        /// <summary>
        /// Command to apply an action for all notifications
        /// </summary>
        public AsyncCommand GlobalActionCommand { get; set; }

        /// <summary>
        /// AsyncCommand to request a Notification action
        /// </summary>
        public AsyncCommand<Notification> NotificationActionCommand { get; set; }

        private readonly IEcosystemNotificationManager _notificationManager;
        private bool _loadingInProgress;
        private bool _isNoNotificationMessageVisible;
        private ObservableRangeCollection<Notification> _appData;


        protected NotificationCommonViewModel(IEcosystemNotificationManager notificationManager)
        {
            _notificationManager = notificationManager;

            _appData = new();
            DeleteNotificationCommand = new AsyncCommand<Notification>(DeleteNotification);
            GlobalActionCommand = new AsyncCommand(GlobalAction);
            NotificationActionCommand = new AsyncCommand<Notification>(NotificationAction);
        }

        #region Internal Methods

        /// <summary>
        /// Method exposed to the external Page to request a reload of the notifications data. 
        /// </summary>
        /// <returns> Task indicating loading operation success </returns>
        internal async Task<bool> LoadData()
        {
            LoadingInProgress = true;
            var notifications = new ObservableRangeCollection<Notification>();
            var appDatasResult = await _notificationManager.Get(30, 0);
            if (appDatasResult.Status != CalvinixReportStatus.Success)
            {
                LoadingInProgress = false;
                return false;
            }

            foreach (var updateData in appDatasResult.Data.Items.OrderByDescending(x => x.CreatedAt))
            {
                var content = updateData.Content;
                var data = updateData.Data;
                if (updateData.CategoryId == (long)NotificationCategory.AppVersion)
                {
                    data = updateData.Content;
                    content = CommonResources.NOTIFICATION_CLICK_TO_OPEN_STORE;
                    updateData.Title = CommonResources.NOTIFICATION_NEW_VERSION_STORE;
                }
                else if (updateData.CategoryId == (long)NotificationCategory.FavoriteSharing)
                {
                    updateData.Title = CommonResources.NOTIFICATION_SHARING;
                }

                notifications.Add(new NotificationModel()
                {
                    CategoryId = updateData.CategoryId,
                    Content = content,
                    CreatedAt = updateData.CreatedAt,
                    Data = data,
                    Id = updateData.Id,
                    Origin = updateData.Origin,
                    Priority = updateData.Priority,
                    ReadAt = updateData.ReadAt,
                    Title = updateData.Title
                });
            }
            AppData = notifications;
            IsNoNotificationMessageVisible = !AppData.Any();
            LoadingInProgress = false;
            return true;
        }

        /// <summary>
        /// Method exposed to the external Page to apply view option on provided notification
        /// </summary>
        /// <param name="notification"> Notification to view </param>
        internal async Task ViewNotification(Notification notification)
        {
            await _notificationManager.MarkAsRead(notification.Id);
            WeakReferenceMessenger.Default.Send<NotificationRefreshMessage>(new NotificationRefreshMessage(true));
            await ActionOnNotificationView(notification);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Method to delete a provided notification
        /// </summary>
        /// <param name="notification"> Notification to delete </param>
        /// <returns> Task indication operation has been completed </returns>
        private async Task DeleteNotification(Notification notification)
        {
            var result = await _notificationManager.Delete(notification.Id);
            if (result.Status == CalvinixReportStatus.Success)
            {
                SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
                await LoadData();
            }
            else
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
        }

        /// <summary>
        /// Method exposed to the external Page to apply a specific action when  clicking a notification
        /// </summary>
        /// <param name="notification"> Notification to apply action on </param>
        /// <returns> Task indication operation has been completed </returns>
        public abstract Task ActionOnNotificationView(Notification notification);

        /// <summary>
        /// Method to apply an action for a provided notification
        /// </summary>
        /// <param name="notification"> Notificiation to apply action on </param>
        /// <returns> Task indication operation has been completed </returns>
        private async Task NotificationAction(Notification notification)
        {
            await DisplayBottomSheet(new List<NotificationActionType>()
                    {NotificationActionType.View, NotificationActionType.Delete}, notification);
        }

        /// <summary>
        /// Method to apply an action for all notifications
        /// </summary>
        /// <returns> Task indication operation has been completed </returns>
        private async Task GlobalAction()
        {
            await DisplayBottomSheet(new List<NotificationActionType>()
                    {NotificationActionType.MarkAllAsRead, NotificationActionType.DeleteAll}, null);
        }

        /// <summary>
        /// Method to display a bottom sheet with actions
        /// </summary>
        /// <returns> Task indication operation has been completed </returns>
        private async Task DisplayBottomSheet(List<NotificationActionType> actionTypes, Notification? notification)
        {
            var actions = new List<ConfigurationListItem>();
            foreach (var action in actionTypes)
            {
                switch (action)
                {
                    case NotificationActionType.DeleteAll:
                        actions.Add(new ConfigurationListItem()
                        {
                            Parameter = new NotificationActionModel { ActionType = action },
                            Icon = "notif_delete_icon",
                            Text = CommonResources.NOTIFICATION_DELETE_ALL
                        });
                        break;
                    case NotificationActionType.MarkAllAsRead:
                        actions.Add(new ConfigurationListItem()
                        {
                            Parameter = new NotificationActionModel { ActionType = action },
                            Icon = "notif_view_tab_icon",
                            Text = CommonResources.NOTIFICATION_MARK_ALL_READ
                        });
                        break;
                    case NotificationActionType.Delete:
                        actions.Add(new ConfigurationListItem()
                        {
                            Parameter = new NotificationActionModel { ActionType = action },
                            Icon = "notif_delete_icon",
                            Text = CommonResources.NOTIFICATION_DELETE
                        });
                        break;
                    case NotificationActionType.View:
                        actions.Add(new ConfigurationListItem()
                        {
                            Parameter = new NotificationActionModel { ActionType = action },
                            Icon = "notif_view_tab_icon",
                            Text = CommonResources.NOTIFICATION_VIEW
                        });
                        break;
                    default:
                        break;
                }
            }
            var modalResult = await Application.Current!.MainPage!.ShowPopupAsync(new ListBottomSheet(actions)) as ConfigurationListItem;
            if (modalResult == null) { return; }

            switch (((NotificationActionModel)modalResult.Parameter!).ActionType)
            {
                case NotificationActionType.View:
                    await ViewNotification(notification!);
                    break;
                case NotificationActionType.MarkAllAsRead:
                    await ActionsOnNotifications(NotificationActionType.MarkAllAsRead);
                    break;
                case NotificationActionType.Delete:
                    await DeleteNotification(notification!);
                    break;
                case NotificationActionType.DeleteAll:
                    await ActionsOnNotifications(NotificationActionType.DeleteAll);
                    break;
            }
        }

        /// <summary>
        /// Method to handle actions on all notifications
        /// </summary>
        /// <param name="actionType"> Action to apply </param>
        /// <returns> Task indicating operation  end </returns>
        private async Task ActionsOnNotifications(NotificationActionType actionType)
        {
            var allActionsSucceeded = true;
            foreach (var notification in AppData)
            {
                CalvinixReport result;
                switch (actionType)
                {
                    case NotificationActionType.MarkAllAsRead:
                        result = await _notificationManager.MarkAsRead(notification.Id);
                        break;
                    case NotificationActionType.DeleteAll:
                        result = await _notificationManager.Delete(notification.Id);
                        break;
                    default: continue;
                }

                if (result.Status != CalvinixReportStatus.Success)
                {
                    allActionsSucceeded = false;
                }
            }
            if (allActionsSucceeded)
            {
                SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
            }
            else
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            }
            await LoadData();

        }

        #endregion


    }
}
