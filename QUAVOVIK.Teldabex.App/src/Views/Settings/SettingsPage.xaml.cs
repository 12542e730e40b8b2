/*
 * Hosts the three settings tabs and the service-mode banner, creating each tab's view only when
 * needed and moving one shared 3D viewer between the tabs. When a tab is selected,
 * CheckBeforeChangeTab asks whether the tab being left has unsaved updates. If it does, a popup
 * either reverts the selection or lets DiscardUpdates refresh the old tab, and then the new tab is
 * filled and given the viewer. _previousOrCurrentTabIndex links these steps: it names the tab to
 * revert to, to refresh and to attach the viewer to. The banner is set once on load from a device
 * query and later from messenger notifications.
 */
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using QUAVOVIK.Teldabex.Domain.ServiceMode;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Settings;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui;
using Telerik.Maui.Controls;

using QUAVOVIK.Teldabex.Domain.CommunicationData;

namespace QUAVOVIK.Teldabex.App.Views.Settings;

public partial class SettingsPage
{
    private bool _isLoaded = false;
    /// <summary>
    /// Index of the tab last accepted as shown. It changes only after any discard prompt, so it can
    /// restore the selection or name the tab to refresh.
    /// </summary>
    private int _previousOrCurrentTabIndex = 0;

    /// <summary>
    /// Each view is created on first use by GetSettingsTabView and reused afterwards. ClearTabs
    /// disposes them and sets them back to null.
    /// </summary>
    private SettingsTabView _openingSettingsTabView;
    private SettingsTabView _safetySettingsTabView;
    private SettingsTabView _additionalSettingsView;

    // WebView
    private readonly WebViewHolder _webViewHolder;

    public SettingsPage()
    {
        InitializeComponent();
        _webViewHolder = DependencyResolver.Resolve<WebViewHolder>();

        // Initialize TabViewItem
        RadSettingsTabView.Items.Add(new TabViewItem
        {
            HeaderText = AppResources.SETTINGS_OPENING,
            Content = GetSettingsTabView(SettingsTabType.Opening),
            ImageSource = "radar_opening_icon"
        });
        // Only the first tab gets content up front. The other two stay empty until
        // SettingsTabView_OnSelectionChanged fills them the first time they are selected.
        RadSettingsTabView.Items.Add(new TabViewItem
        {
            HeaderText = AppResources.SETTINGS_SAFETY,
            Content = null,
            ImageSource = "threshold_safety_icon"
        });
        RadSettingsTabView.Items.Add(new TabViewItem
        {
            HeaderText = AppResources.SETTINGS_ADDITIONAL_SETTINGS,
            Content = null,
            ImageSource = "add_settings_deactivated_icon"
        });

        // The handler posts to the main thread before touching the banner. Any value other than
        // Activation hides the banner.
        WeakReferenceMessenger.Default.Register<ServiceModeActivationMessage>(this,
            (m, e) => MainThread.BeginInvokeOnMainThread(()
                => ServiceModeBanner.IsVisible =  e.Value == BiStateActivation.Activation));
    }


    #region Tabs Management

    /// <summary>
    /// Refreshes the settings view behind the given tab index (0 opening, 1 safety, 2 additional),
    /// which drops its edits. Any other index does nothing.
    /// </summary>
    public async Task DiscardUpdates(int previousOrCurrentTabIndex)
    {
        switch (previousOrCurrentTabIndex)
        {
            case 0:
                await _openingSettingsTabView?.RefreshData();
                break;
            case 1:
                await _safetySettingsTabView?.RefreshData();
                break;
            case 2:
                await _additionalSettingsView?.RefreshData();
                break;
        }
    }

    /// <summary>
    /// After this, GetSettingsTabView builds a new view the next time each tab type is requested.
    /// </summary>
    public void ClearTabs()
    {
       (_openingSettingsTabView as IDisposable)?.Dispose();
       (_safetySettingsTabView as IDisposable)?.Dispose();
       (_additionalSettingsView as IDisposable)?.Dispose();

       _additionalSettingsView = null;
       _safetySettingsTabView = null;
       _openingSettingsTabView = null;
    }

    public void RefreshWebViewCurrentSettingsTab()
    {
        // The cast to SettingsTabType relies on the tab order matching the enum values.
        AttachWebViewToTab((SettingsTabType)_previousOrCurrentTabIndex);
    }

    #endregion

    #region Handlers

    private async void SettingsPage_OnLoaded(object sender, EventArgs e)
    {
        // The flag limits the service-mode query to the first Loaded event.
        if (_isLoaded)
        {
            return;
        }
        _isLoaded = true;

        var serviceModeStatus = await DependencyResolver.Resolve<ICommandFetcher>().Get<BiStateActivation>(CommandType.TeamIndicator);
        // The banner shows only when the fetch reports Ok and its value is Activation. Any other
        // result leaves it hidden.
        ServiceModeBanner.IsVisible = serviceModeStatus is { Status: MessageReportStatus.Ok, Result.Value: BiStateActivation.Activation };
    }

    #endregion

    #region Privates

    private SettingsTabView GetSettingsTabView(SettingsTabType settingsTabType)
    {
        // Each case returns the cached view, or creates and stores it. An unknown type yields
        // null, which AttachWebViewToTab checks for.
        SettingsTabView settingsTabView = settingsTabType switch
        {
            SettingsTabType.Opening =>  _openingSettingsTabView ?? (_openingSettingsTabView = new SettingsTabView(settingsTabType)),
            SettingsTabType.Safety => _safetySettingsTabView ?? (_safetySettingsTabView = new SettingsTabView(settingsTabType)),
            SettingsTabType.AdditionalSettings => _additionalSettingsView ?? (_additionalSettingsView = new SettingsTabView(settingsTabType)),
            _ => default
        };

        return settingsTabView;
    }

    private async void SettingsTabView_OnSelectionChanged(object sender, EventArgs e)
    {
        // The additional-settings icon is swapped before the discard check, so it follows the raw
        // selection even if the change is then reverted.
        if (RadSettingsTabView.SelectedIndex == 2)
        {
            RadSettingsTabView.Items[2].ImageSource = "add_settings_activated_icon";
        }
        else
        {
            RadSettingsTabView.Items[2].ImageSource =  "add_settings_deactivated_icon";
        }

        var(checkBeforeChangeTab, aborted) = await CheckBeforeChangeTab();
        // A prompt was shown and returned true, so the selection goes back to the tab still
        // recorded as current.
        if (checkBeforeChangeTab && aborted)
        {
            RadSettingsTabView.SelectedIndex = _previousOrCurrentTabIndex;
            return;
        }

        if (checkBeforeChangeTab && !aborted)
        {
            // A prompt returned false, so the tab being left is refreshed to drop its edits. The
            // task is not awaited, so the switch continues while the refresh runs.
            DiscardUpdates(_previousOrCurrentTabIndex);
        }

        // Content is assigned on selection, so each tab's view is created only when that tab is
        // first opened.
        _previousOrCurrentTabIndex = RadSettingsTabView.SelectedIndex;
        switch (RadSettingsTabView.SelectedIndex)
        {
            case 0:
                RadSettingsTabView.SelectedItem.Content =
                    GetSettingsTabView(SettingsTabType.Opening);
                break;
            case 1:
                RadSettingsTabView.SelectedItem.Content =
                    GetSettingsTabView(SettingsTabType.Safety);
                break;
            case 2:
               RadSettingsTabView.SelectedItem.Content =
                    GetSettingsTabView(SettingsTabType.AdditionalSettings);
               break;
        }

        AttachWebViewToTab((SettingsTabType)_previousOrCurrentTabIndex);
    }

    private async Task<(bool checkBeforeChangeTab, bool aborted)> CheckBeforeChangeTab()
    {
        // Only moves between different tabs read a flag, and always the flag of the tab being
        // left. For example, going from 1 to 2 reads SafetyUpdating. Same-index or any other pairs
        // give false.
        var updating = new
        {
            PreviousOrCurrentIndex = _previousOrCurrentTabIndex,
            TabViewIndex = RadSettingsTabView.SelectedIndex
        } switch
        {
            { PreviousOrCurrentIndex: 0, TabViewIndex: 1 } => SettingsUpdateTracker.OpeningUpdating,
            { PreviousOrCurrentIndex: 0, TabViewIndex: 2 } => SettingsUpdateTracker.OpeningUpdating,
            { PreviousOrCurrentIndex: 1, TabViewIndex: 0 } => SettingsUpdateTracker.SafetyUpdating,
            { PreviousOrCurrentIndex: 1, TabViewIndex: 2 } => SettingsUpdateTracker.SafetyUpdating,
            { PreviousOrCurrentIndex: 2, TabViewIndex: 0 } => SettingsUpdateTracker.AdditionalSettingsUpdating,
            { PreviousOrCurrentIndex: 2, TabViewIndex: 1 } => SettingsUpdateTracker.AdditionalSettingsUpdating, 
            _ => false
        };

        if (!updating)
        {
            // No pending updates: checkBeforeChangeTab is false, so the caller ignores aborted and
            // switches normally.
            return (false, true);
        }

        var discardAndChange = await PopupGenerator.Show(new MessagePopup(
            AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE,
            EnumAlertLevel.Warning.ToString(),
            true,
            CommonResources.GENERAL_GO_BACK,
            CommonResources.GENERAL_DISCARD,
            AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE_TITLE));
        
        // The popup result goes back as aborted, so true reverts the selection and false discards
        // the edits and switches.
        return(true ,discardAndChange);
    }

    private void AttachWebViewToTab(SettingsTabType tabType)
    {
        SettingsTabView settingsTabView = GetSettingsTabView(tabType);

        if (settingsTabView is not null)
        {
            StackLayout viewerContainer = settingsTabView.ViewerContainer;

            // The viewer is first detached from whichever layout holds it, which may be another
            // tab's container or this one.
            if (_webViewHolder.PersistentWebView?.Parent is Layout thisparent)
            {
                Console.WriteLine($"thisparent - {thisparent} - {tabType}");
                thisparent.Children.Remove(_webViewHolder.PersistentWebView);
            }
            
            // Skips the add when the viewer is already in this container.
            if (!viewerContainer.Children.Contains(_webViewHolder.PersistentWebView))
            {
                viewerContainer.Children.Add(_webViewHolder.PersistentWebView);
            }
        }
    }
    
    #endregion
}
