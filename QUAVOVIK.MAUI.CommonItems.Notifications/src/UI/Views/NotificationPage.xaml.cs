using QUAVOVIK.MAUI.CommonItems.Notifications.UI.ViewModels;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using Telerik.Maui;

namespace QUAVOVIK.MAUI.CommonItems.Notifications.UI.Views;

public partial class NotificationPage
{
    private readonly NotificationCommonViewModel _commonViewModel;
    private bool _isLoaded;

    public NotificationPage()
    {
        InitializeComponent();

        _commonViewModel = DependencyResolver.Resolve<NotificationCommonViewModel>();
        BindingContext = _commonViewModel;
    }
    
    /// <summary>
    /// The Notification is being loaded when the page is set to Visible
    /// </summary>
    /// <param name="sender">The object</param>
    /// <param name="e">The event argument</param>
    private async void NotificationPage_OnLoaded(object? sender, EventArgs e)
    {
        if (_isLoaded)
        {
            return;
        }

        _isLoaded = true;
        await _commonViewModel.LoadData();
    }
    
    /// <summary>
    /// The Notification is reloaded when pulling to refresh
    /// </summary>
    /// <param name="sender">The sender</param>
    /// <param name="e">The event argument</param>
    private async void NotificationRefresher_Refreshing(object? sender, EventArgs e)
    {
        NotificationRefresher.IsRefreshing = false;
        await _commonViewModel.LoadData();
    }
    
    private async void RadCollectionView_OnItemTapped(object? sender, RadTappedEventArgs<object> e)
    {
        await _commonViewModel.ViewNotification((Notification)e.Data);
    }
}
