/*
 * Shows one settings tab (opening, safety or additional) next to a shared, persistent web view
 * used as the viewer. The constructor moves that web view out of whatever layout holds it into
 * this view's viewer layout, builds the sub-view for the tab type and subscribes to three
 * messenger messages. RefreshData initialises that sub-view and then the viewer on the main
 * thread. A SettingsActionMessage for this tab either triggers RefreshData or shows or hides the
 * apply button. Pull-to-refresh asks for confirmation first when an update is in progress. A
 * ResetDataMessage stops action handling and drops the sub-view references.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Settings;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using QUAVOVIK.Teldabex.Logic.Settings;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup.Views;
using MetroLog;

namespace QUAVOVIK.Teldabex.App.Views.Settings;

public partial class SettingsTabView : ContentView
{
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(SettingsTabView));
    /// <summary>
    /// Fixed at construction; it decides which sub-view is built, which one RefreshData initialises
    /// and which action messages are handled.
    /// </summary>
    private readonly SettingsTabType _settingsTabType;
    /// <summary>
    /// Only the sub-view that matches the tab type is created, so the other two fields stay null.
    /// </summary>
    private SettingsOpeningView _settingsOpeningView;
    private SettingsSafetyView _settingsSafetyView;
    private SettingsAdditionalView _settingsAdditionalView;
    private readonly SettingsTabViewModel _viewModel;
    /// <summary>
    /// Resolved from the dependency resolver; its web view is moved between parent layouts rather
    /// than recreated.
    /// </summary>
    private WebViewHolder _webViewHolder;

    /// <summary>
    /// The container hosting the viewer
    /// </summary>
    public StackLayout ViewerContainer => viewerStackLayout;

    /// <summary>
    /// Initializes a new instance of <see cref="SettingsTabView"/>
    /// </summary>
    public SettingsTabView(SettingsTabType settingsTabType)
    {
        InitializeComponent();

        _settingsTabType = settingsTabType;

        _webViewHolder = DependencyResolver.Resolve<WebViewHolder>();
        _viewModel = DependencyResolver.Resolve<SettingsTabViewModel>();

        // if we leave the stack in collect view we will not be able to have it in the Settings
        if ((_webViewHolder.PersistentWebView?.Parent as Layout) != null)
            (_webViewHolder.PersistentWebView.Parent as Layout).Children.Remove(_webViewHolder.PersistentWebView);

        // The detach above must run first so that this layout becomes the web view's only parent.
        viewerStackLayout.Add(_webViewHolder.PersistentWebView);

        BindingContext = _viewModel;

        _viewModel.InitField(settingsTabType);

        // add opening tab if needed
        if (settingsTabType == SettingsTabType.OPENING)
        {
            // The ??= stores the new sub-view in its field so that RefreshData can later call Init
            // on it.
            OpeningStackLayoutView.Add(_settingsOpeningView ??= new SettingsOpeningView());
            OpeningStackLayoutView.IsVisible = true;
        }
        // add safety tab if needed
        else if (settingsTabType == SettingsTabType.SAFETY)
        {
            SafetyStackLayoutView.Add(_settingsSafetyView ??= new SettingsSafetyView());
            SafetyStackLayoutView.IsVisible = true;
        }
        // add additional tab if needed
        else if (settingsTabType == SettingsTabType.ADDITIONAL)
        {
            AdditionalStackLayoutView.Add(_settingsAdditionalView ??= new SettingsAdditionalView());
            AdditionalStackLayoutView.IsVisible = true;

            // disable viewer
            _viewModel.IsViewerEnabled = false;
        }


        // Only messages whose origin is SETTINGS act here, and only the detach case (ShouldAttach
        // false) does anything: the web view is removed from this layout and from any other parent
        // layout.
        WeakReferenceMessenger.Default.Register<WebViewAttachMessage>(this, (m, e) =>
        {
            Console.WriteLine($"SettingsTabView - Register WebViewAttachMessage :{e.Origin} {e.ShouldAttach} ");

            if (e.Origin != WebViewOrigin.SETTINGS)
                return;

            if (!e.ShouldAttach)
            {
                if (viewerStackLayout.Contains(_webViewHolder.PersistentWebView))
                    viewerStackLayout.Remove(_webViewHolder.PersistentWebView);

                if ((_webViewHolder.PersistentWebView?.Parent as Layout) != null)
                    (_webViewHolder.PersistentWebView.Parent as Layout).Children.Remove(_webViewHolder.PersistentWebView);
            }


        });


        // The handler drops messages meant for other tab types, since every tab view registers for
        // this message type.
        WeakReferenceMessenger.Default.Register<SettingsActionMessage>(this, async (r, m) => { await SettingsActionMessageHandler(r, m); });

        // Only the action-message subscription is removed, so the attach and reset subscriptions
        // stay active after a reset.
        WeakReferenceMessenger.Default.Register<ResetDataMessage>(this, (x, message) => {

            // Unregister for all samples settings messages
            WeakReferenceMessenger.Default.Unregister<SettingsActionMessage>(this);

            // set all settings sub-views to null
            _settingsOpeningView = null;
            _settingsSafetyView = null;
            _settingsAdditionalView = null;
        });
    }

    /// <summary>
    /// Refresh data
    /// </summary>
    public async Task RefreshData()
    {
        // The whole refresh is marshalled to the main thread because it changes UI controls and
        // the busy indicator.
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            try
            {
                GlobalBusyIndicator.IsBusy = true;

                // The sub-view is initialised before the viewer; an exception from either skips
                // the remaining steps and is reported by snackbar and log.
                if (_settingsTabType == SettingsTabType.OPENING)
                    await _settingsOpeningView.Init();
                else if (_settingsTabType == SettingsTabType.SAFETY)
                    await _settingsSafetyView.Init();
                else if (_settingsTabType == SettingsTabType.ADDITIONAL)
                    await _settingsAdditionalView.Init();

                // Initialize viewer
                await _viewModel.InitializeViewer();

            }
            catch (Exception e)
            {
                SnackBarNotifier.Notify(SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED);
                _logger.Error($"Failed to RefreshData in settingsTabView", e);
            }
            finally
            {
                // Runs whether or not initialisation failed, so the apply button, the refresh
                // spinner and the busy indicator always end in their idle state.
                ApplyStickyButton.Hide();
                Refresher.IsRefreshing = false;
                GlobalBusyIndicator.IsBusy = false;
            }
        });

    }

    /// <summary>
    /// Handler for SettingsActionMessage used to action sample settings actions
    /// </summary>
    /// <param name="sender">The message sender</param>
    /// <param name="message">The message</param>
    private async Task SettingsActionMessageHandler(object sender, SettingsActionMessage message)
    {
        // For example, a SAFETY message that reaches an OPENING tab view returns here unchanged.
        if (message.Value.SettingsType != _settingsTabType) return;

        // action by parameters
        if (message.Value.ForceRefresh)
        {
            // Refresh data call
            await RefreshData();
            // A forced refresh takes precedence over the apply-button flag, and RefreshData hides
            // the button in its finally block.
            return;
        }

        // Set the visibility of apply button if it is visible
        if (message.Value.ShowApplyButton)
            ApplyStickyButton.Show();
        else
            ApplyStickyButton.Hide();
    }

    /// <summary>
    /// Event raised when refreshing view
    /// </summary>
    /// <param name="sender">The sender</param>
    /// <param name="e">The event arguments</param>
    private async void SettingsTabPage_OnRefreshing(object sender, EventArgs e)
    {
        // An unsaved update in progress means a refresh would discard it, so the user must confirm
        // first.
        if (SettingsUpdateTracker.UpdateInProgress)
        {
            var resp = await PopupGenerator.Show(new MessagePopup(
                                                AppResources.POPUP_MESSAGE_REFRESH_UPDATES_NOT_SAVED_CONFIRMATION,
                                                EnumAlertLevel.Warning.ToString(),
                                                true,
                                                CommonResources.GENERAL_CONFIRM,
                                                CommonResources.GENERAL_CANCEL,
                                                AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE_TITLE,
                                                ""));

            // If canceled we skip refresh
            if (resp == false)
            {
                // The spinner is stopped here because RefreshData, which would reset it, is
                // skipped.
                Refresher.IsRefreshing = false;
                return;
            }
        }

        // Reached when no update is in progress or after the user confirmed discarding it.
        await RefreshData();
    }
}
