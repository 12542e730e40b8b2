/*
 * Hosts the four main tabs: dashboard, settings, viewer and menu. Settings and viewer pages are
 * created on first visit and then kept. On each tab change it first checks whether the change is
 * allowed. Leaving settings or the viewer with unsaved updates asks to go back or discard, and
 * entering the viewer before teach-in is done is refused. A refused change puts SelectedIndex back
 * to the previous tab. It then updates the tab icons, sends web view attach and viewer action
 * messages, and loads the chosen tab. Messenger registrations let other code switch tabs, pick the
 * viewer section and drop the cached pages.
 */
using System;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.Views;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Logging;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Models.Tabs;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.Views.Settings;
using QUAVOVIK.Teldabex.App.ViewModels.Main;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using QUAVOVIK.Teldabex.Logic.Clean;
using QUAVOVIK.Teldabex.Logic.Settings;
using QUAVOVIK.Teldabex.Logic.User;
using QUAVOVIK.Teldabex.Logic.Viewer;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Languages = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;

namespace QUAVOVIK.Teldabex.App.Views.Main;

public partial class MainTabbedPage : ISensorSingletonCleanable
{
    /// <summary>
    /// These two pages are built lazily by tabView_SelectionChanged and reused afterwards. A
    /// ResetDataMessage sets both to null, so the next visit builds new ones.
    /// </summary>
    private SettingsPage _settingsPage;
    private ViewerPage _viewer;
    /// <summary>
    /// This is the viewer section to scroll to on the next visit to the viewer tab.
    /// ChangeSettingTabMessage sets it, and it returns to Opening after each scroll.
    /// </summary>
    private SettingsTabType _currentViewerSettingsType;
    /// <summary>
    /// This holds the index of the last accepted tab. A refused change returns to it, and it
    /// decides which icon is switched to its disabled form.
    /// </summary>
    private int _previousOrCurrentSelectedTabbedIndex;
    /// <summary>
    /// Set just before SelectedIndex is put back after a popup, so the selection change caused by
    /// that reset skips every check. It is cleared once a change is fully handled.
    /// </summary>
    private bool _backFromConfirmationPopup;
    private bool _isViewerRefreshing;

    public MainTabbedPage()
    {
        InitializeComponent();
        BindingContext = DependencyResolver.Resolve<MainTabbedViewModel>();
        InitTabIcon();

        // Registration lets CleanDataFromSensor be called, and that method clears the cached pages
        // through ResetDataMessage.
        SensorDataCleaner.Register(this);

        _currentViewerSettingsType = SettingsTabType.Opening;

        // Messages map to fixed tab indices: Dashboard 0, Settings 1, Viewer 2. No message selects
        // the menu tab at index 3.
        WeakReferenceMessenger.Default.Register<ChangeToTabMessage>(this, (x, message) =>
        {
            switch (message.Value)
            {
                case TabType.Dashboard:
                {
                    TabView.SelectedIndex = 0;
                    break;
                }

                case TabType.Settings:
                {
                    TabView.SelectedIndex = 1;
                    break;
                }

                case TabType.Viewer:
                {
                    TabView.SelectedIndex = 2;
                    break;
                }
            }
        });
        WeakReferenceMessenger.Default.Register<ChangeSettingTabMessage>(this, (x, message) =>
        {
            _currentViewerSettingsType = message.Value;
        });
        WeakReferenceMessenger.Default.Register<ResetDataMessage>(this, (x, message) =>
        {
            _settingsPage = null;
            _viewer = null;
        });
    }

    /// <summary>
    /// The page refreshes the settings web view only while the settings tab (index 1) is selected,
    /// and only if that page already exists.
    /// </summary>
    private void MainTabbedPage_OnAppearing(object sender, EventArgs e)
    {
        SimulationModePanel.IsVisible = App.IsMockMode;

        if (Shell.Current.CurrentPage.GetType() == typeof(NotificationPage))
        {
            DashboardPage.HandleNotifications();
        }

        if (TabView.SelectedIndex == 1)
        {
            _settingsPage?.RefreshWebViewCurrentSettingsTab();
        }
    }

    /// <summary>
    /// Returning true consumes the back press. Instead of leaving the page, the sensor is
    /// disconnected through the dispatcher.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        Dispatcher.Dispatch(() =>
        {
            ((MainTabbedViewModel)BindingContext).DisconnectSensor();
        });

        return true;
    }

    /// <summary>
    /// The order matters here. Viewer checks run first, then the unsaved-settings check. Only after
    /// both pass are the icons and the stored index updated, and only then is the new tab loaded.
    /// </summary>
    private async void tabView_SelectionChanged(object sender, EventArgs e)
    {
        if (await HandleChangeToOrFromViewerTab())
        {
            return;
        }

        // This applies only when leaving settings (previous index 1) with an update in progress,
        // and not while a refused change is being put back.
        if (!_backFromConfirmationPopup && _previousOrCurrentSelectedTabbedIndex == 1 && SettingsUpdateTracker.UpdateInProgress)
        {
            bool confirmed = await PopupGenerator.Show(
            new MessagePopup(
                message: AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE,
                alertLevel: EnumAlertLevel.Question.ToString(),
                okButtonText: Languages.CommonResources.GENERAL_GO_BACK,
                cancelButtonText: Languages.CommonResources.GENERAL_DISCARD,
                title: AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE_TITLE,
                icon: ""));
            // The OK button is "go back", so confirming keeps the user on settings. Choosing
            // discard drops the pending settings update and lets the change go ahead.
            if (confirmed)
            {
                _backFromConfirmationPopup = true;
                TabView.SelectedIndex = _previousOrCurrentSelectedTabbedIndex;
                return;
            }

            DiscardUpdates();
        }

        // The old index must still hold the previous tab here. Its icon is switched off before the
        // index is overwritten with the new tab.
        ChangePreviousSelectedIcon(_previousOrCurrentSelectedTabbedIndex);
        ChangeCurrentSelectedIcon(TabView.SelectedIndex);
        _backFromConfirmationPopup = false;
        _previousOrCurrentSelectedTabbedIndex = TabView.SelectedIndex;

        // Every accepted tab change first sends this viewer action message and closes the viewer's
        // dropdown, whatever tab is chosen.
        WeakReferenceMessenger.Default.Send(new ViewerActionMessage(false, false));
        _viewer?.CloseDropDown();

        switch (TabView.SelectedIndex)
        {
            case 0:
            {
                // The dashboard refresh runs on the main thread and is awaited, so both web view
                // detach messages are sent only after it finishes.
                await Task.Run(async () =>
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await DashboardPage.RefreshData();
                    });
                });

                WeakReferenceMessenger.Default.Send(
                    new WebViewAttachMessage { ShouldAttach = false, Origin = WebViewOrigin.Settings });
                WeakReferenceMessenger.Default.Send(
                    new WebViewAttachMessage { ShouldAttach = false, Origin = WebViewOrigin.Viewer });

                break;
            }

            case 1:
            {
                WeakReferenceMessenger.Default.Send(
                    new WebViewAttachMessage { ShouldAttach = false, Origin = WebViewOrigin.Settings });
                WeakReferenceMessenger.Default.Send(
                    new WebViewAttachMessage { ShouldAttach = false, Origin = WebViewOrigin.Viewer });

                // The first visit creates SettingsPage. Later visits reuse it and also send
                // ViewerActionMessage(false, true).
                if (_settingsPage == null)
                {
                    _settingsPage = new SettingsPage();

                    TabView.SelectedItem.Content = _settingsPage;
                }
                else
                {
                    TabView.SelectedItem.Content = _settingsPage;
                    WeakReferenceMessenger.Default.Send(new ViewerActionMessage(false, true));
                }

                // Waits 100 ms after the content is set, then refreshes the web view of the
                // current settings section.
                await Task.Delay(100);
                _settingsPage.RefreshWebViewCurrentSettingsTab();
                break;
            }

            case 2:
            {
                // The first viewer visit sends the viewer detach message before creating the page.
                // Later visits call SetWebView on the kept page and send ViewerActionMessage(true,
                // false).
                if (_viewer == null)
                {
                    WeakReferenceMessenger.Default.Send(
                        new WebViewAttachMessage { ShouldAttach = false, Origin = WebViewOrigin.Viewer });

                    _viewer = new ViewerPage();
                    TabView.SelectedItem.Content = _viewer;
                }
                else
                {
                    _viewer.SetWebView();
                    TabView.SelectedItem.Content = _viewer;
                    WeakReferenceMessenger.Default.Send(new ViewerActionMessage(true, false));
                }

                // The pending section is used once and then reset to Opening. For example, after a
                // ChangeSettingTabMessage carrying a section, the next viewer visit scrolls to it,
                // and visits after that scroll to Opening.
                await _viewer.ScrollToSection(_currentViewerSettingsType);
                _currentViewerSettingsType = SettingsTabType.Opening;

                break;
            }

            // The menu tab only detaches both web views and creates no page.
            case 3:
                WeakReferenceMessenger.Default.Send(
                    new WebViewAttachMessage { ShouldAttach = false, Origin = WebViewOrigin.Settings });
                WeakReferenceMessenger.Default.Send(
                    new WebViewAttachMessage { ShouldAttach = false, Origin = WebViewOrigin.Viewer });
                break;
        }
    }

    /// <summary>
    /// Returns true when the change was refused and SelectedIndex was put back, so the caller
    /// stops. Entering the viewer before teach-in is done always gets a popup with only a go-back
    /// button and is always refused. Leaving the viewer while its data is updating asks first. Go
    /// back refuses the change, while discard calls DiscardUpdates on the viewer and returns false.
    /// </summary>
    private async Task<bool> HandleChangeToOrFromViewerTab()
    {
        if (!_backFromConfirmationPopup && TabView.SelectedIndex == 2 && !AppSessionContext.TeachInDone)
        {
            await PopupGenerator.Show(
                new MessagePopup(
                    message: AppResources.WARNING_TEACH_IN_NOT_DONE_VIEWER_PAGE,
                    alertLevel: EnumAlertLevel.Question.ToString(),
                    okButtonText: Languages.CommonResources.GENERAL_GO_BACK,
                    cancelButtonText: string.Empty,
                    title: AppResources.WARNING_TEACH_IN_NOT_DONE_TITLE,
                    icon: ""));

            _backFromConfirmationPopup = true;
            TabView.SelectedIndex = _previousOrCurrentSelectedTabbedIndex;
            return true;
        }

        if (!_backFromConfirmationPopup && _previousOrCurrentSelectedTabbedIndex == 2 && SettingsUpdateTracker.ViewerDataUpdating)
        {
            bool confirmed = await PopupGenerator.Show(
            new MessagePopup(
                message: AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE,
                alertLevel: EnumAlertLevel.Question.ToString(),
                okButtonText: Languages.CommonResources.GENERAL_GO_BACK,
                cancelButtonText: Languages.CommonResources.GENERAL_DISCARD,
                title: AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE_TITLE,
                icon: ""));
            if (confirmed)
            {
                _backFromConfirmationPopup = true;
                TabView.SelectedIndex = _previousOrCurrentSelectedTabbedIndex;
                return true;
            }

            if (_viewer != null)
            {
                await _viewer.DiscardUpdates();
            }
        }

        return false;
    }

    /// <summary>
    /// The first set flag picks the section, checked in this order: opening is 0, safety is 1,
    /// additional settings is 2. If UpdateInProgress is set but none of these three are, -1 is
    /// passed on.
    /// </summary>
    private void DiscardUpdates()
    {
        if (_settingsPage == null)
        {
            return;
        }

        if (!SettingsUpdateTracker.UpdateInProgress)
        {
            return;
        }

        var currentSettingsType = -1;
        if (SettingsUpdateTracker.OpeningUpdating)
        {
            currentSettingsType = 0;
        }
        else if (SettingsUpdateTracker.SafetyUpdating)
        {
            currentSettingsType = 1;
        }
        else if (SettingsUpdateTracker.AdditionalSettingsUpdating)
        {
            currentSettingsType = 2;
        }

        _settingsPage.DiscardUpdates(currentSettingsType);
    }

    /// <summary>
    /// Sets the selected icon for the given tab. Indices outside 0 to 3 change nothing.
    /// </summary>
    private void ChangeCurrentSelectedIcon(int currentIndex)
    {
        var vm = (MainTabbedViewModel)BindingContext;
        switch (currentIndex)
        {
            case 0:
            {
                vm.HomeTabIconUri = "home_tab_icon";
                break;
            }

            case 1:
            {
                vm.SettingsTabIconUri = "settings_tab_icon";
                break;
            }

            case 2:
            {
                vm.ViewTabIconUri = "view_tab_icon";
                break;
            }

            case 3:
            {
                vm.MenuTabIconUri = "menu_tab_icon";
                break;
            }
        }
    }

    /// <summary>
    /// Sets the disabled icon for the tab being left. Indices outside 0 to 3 change nothing.
    /// </summary>
    private void ChangePreviousSelectedIcon(int previousIndex)
    {
        var vm = (MainTabbedViewModel)BindingContext;
        switch (previousIndex)
        {
            case 0:
            {
                vm.HomeTabIconUri = "home_tab_disabled_icon";
                break;
            }

            case 1:
            {
                vm.SettingsTabIconUri = "settings_tab_disabled_icon";
                break;
            }

            case 2:
            {
                vm.ViewTabIconUri = "view_tab_disabled_icon";
                break;
            }

            case 3:
            {
                vm.MenuTabIconUri = "menu_tab_disabled_icon";
                break;
            }
        }
    }

    /// <summary>
    /// This starts with Home selected, which matches the stored index's default of 0.
    /// </summary>
    private void InitTabIcon()
    {
        var vm = (MainTabbedViewModel)BindingContext;
        vm.HomeTabIconUri = "home_tab_icon.png";
        vm.SettingsTabIconUri = "settings_tab_disabled_icon.png";
        vm.ViewTabIconUri = "view_tab_disabled_icon.png";
        vm.MenuTabIconUri = "menu_tab_disabled_icon.png";
    }

    /// <summary>
    /// The broadcast reaches this page's own ResetDataMessage registration, which drops the cached
    /// settings and viewer pages.
    /// </summary>
    public void CleanDataFromSensor()
    {
        WeakReferenceMessenger.Default.Send(new ResetDataMessage(true));
    }
}
