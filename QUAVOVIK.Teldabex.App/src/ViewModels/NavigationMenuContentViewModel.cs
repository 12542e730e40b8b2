/*
 * Builds and drives the navigation menu. Setting OpeningMode, usually from a Shell query, fills up
 * to five grouped item lists for that mode and works out which groups are visible. Each selected
 * item is then turned into a page navigation, an external link, a notification-settings edit or a
 * sensor reset. The notification edit runs as a round trip: the current settings are loaded into
 * NotificationSettingsList, the list is passed to a selection page, and the picked result comes
 * back through WeakReferenceMessenger and is written to the user parameters. The menu lists,
 * NotificationSettingsList and UrlFeedback are shared state that several methods rebuild.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Ecosystem.Common;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.UserFeedback;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.App.Views;
using QUAVOVIK.Teldabex.App.Views.Help;
using QUAVOVIK.Teldabex.App.Views.Others;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views.AccountUpdate;
using QUAVOVIK.MAUI.CommonItems.Notifications.UI.Views;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;
using QUAVOVIK.MAUI.Common.SensorSettings.UI.Views;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.ServiceMode;
using QUAVOVIK.Teldabex.Logic.User;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using MvvmHelpers;
using JsonSerializer = System.Text.Json.JsonSerializer;
using MenuItemType = QUAVOVIK.Teldabex.App.Models.MenuItemType;

namespace QUAVOVIK.Teldabex.App.ViewModels;

/// <summary>
/// Shell navigation assigns the "OpeningMode" query value to the OpeningMode property. That setter
/// is what triggers the menu to fill.
/// </summary>
[QueryProperty(nameof(OpeningMode), nameof(OpeningMode))]
public class NavigationMenuContentViewModel : BleMvvmHelpersCommonBaseViewModel {
    #region Private Member
    /// <summary>
    /// Item groups bound by the menu view. The Init methods usually replace each one with a new
    /// instance. SupportDataSource can also gain a feedback item after it is created.
    /// </summary>
    private ObservableRangeCollection<ConfigurationListItem> _settingsDataSource;
    private ObservableRangeCollection<ConfigurationListItem> _supportDataSource;
    private ObservableRangeCollection<ConfigurationListItem> _additionsDeviceDataSource;
    private ObservableRangeCollection<ConfigurationListItem> _documentDataSource;
    private ObservableRangeCollection<ConfigurationListItem> _adminDataSource;

    /// <summary>
    /// Notification picker items with their current selection state. Only
    /// InitNotificationSettingsList replaces it, and only after a successful fetch. It stays null
    /// until the first fetch succeeds.
    /// </summary>
    private List<ListPickerItemModel> NotificationSettingsList { get; set; }

    /// <summary>
    /// Group visibility flags. AdaptCollectionsVisibility derives them from the item counts.
    /// </summary>
    private bool _additionsDeviceDataSourceVisibility;
    private bool _settingsDataSourceVisibility;
    private bool _supportDataSourceVisibility;
    private bool _documentDataSourceVisibility;
    private bool _adminDataSourceVisibility;
    private NavigationMenuOpeningMode _openingMode;
    private bool _isBackIconVisible;
    private readonly IEcosystemUserFeedbackManager _ecosystemUserFeedbackManager;
    private readonly IEcosystemUserManager _ecosystemUserManager;
    /// <summary>
    /// Captured once in the constructor, so it does not change while this instance lives.
    /// </summary>
    private readonly string _appVersion;
    #endregion

    #region Public Properties

    /// <summary>
    /// Puts the version string into the localized resource template.
    /// </summary>
    public string AppVersionText => string.Format(CommonResources.DEVICE_LIST_APP_VERSION, _appVersion);
    
    public ObservableRangeCollection<ConfigurationListItem> SettingsDataSource {
        get => _settingsDataSource;
        set => SetProperty(ref _settingsDataSource, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> SupportDataSource {
        get => _supportDataSource;
        set => SetProperty(ref _supportDataSource, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> AdditionsDeviceDataSource {
        get => _additionsDeviceDataSource;
        set => SetProperty(ref _additionsDeviceDataSource, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> DocumentDataSource {
        get => _documentDataSource;
        set => SetProperty(ref _documentDataSource, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> AdminDataSource {
        get => _adminDataSource;
        set => SetProperty(ref _adminDataSource, value);
    }

    public bool AdditionsDeviceDataSourceVisibility {
        get => _additionsDeviceDataSourceVisibility;
        set => SetProperty(ref _additionsDeviceDataSourceVisibility, value);
    }

    public bool SettingsDataSourceVisibility {
        get => _settingsDataSourceVisibility;
        set => SetProperty(ref _settingsDataSourceVisibility, value);
    }

    public bool SupportDataSourceVisibility {
        get => _supportDataSourceVisibility;
        set => SetProperty(ref _supportDataSourceVisibility, value);
    }

    public bool DocumentDataSourceVisibility {
        get => _documentDataSourceVisibility;
        set => SetProperty(ref _documentDataSourceVisibility, value);
    }

    public bool AdminDataSourceVisibility {
        get => _adminDataSourceVisibility;
        set => SetProperty(ref _adminDataSourceVisibility, value);
    }

    /// <summary>
    /// The setter runs both initializers on every assignment, because it ignores SetProperty's
    /// result, so even an unchanged value rebuilds the menu. InitializeCollections is async void,
    /// so the setter returns before any awaited fetch completes.
    /// </summary>
    public NavigationMenuOpeningMode OpeningMode {
        get => _openingMode;
        set {
            SetProperty(ref _openingMode, value);
            InitializeCollections();
            InitUIVisibility();
        }
    }

    /// <summary>
    /// InitUIVisibility only ever sets this to true. Nothing in this class sets it back to false.
    /// </summary>
    public bool IsBackIconVisible {
        get => _isBackIconVisible;
        set => SetProperty(ref _isBackIconVisible, value);
    }

    /// <summary>
    /// Feedback form address. It is stored only when InitFullCollections finds feedback enabled,
    /// and it is sent as "FormUrl" when the feedback item is chosen.
    /// </summary>
    private string UrlFeedback { get; set; }
    #endregion

    #region Constructor

    public NavigationMenuContentViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter,
        IEcosystemUserFeedbackManager ecosystemUserFeedbackManager, IEcosystemUserManager ecosystemUserManager)
        : base(commandFetcher, commandWriter) {
        _ecosystemUserFeedbackManager = ecosystemUserFeedbackManager;
        _ecosystemUserManager = ecosystemUserManager;
        // Read from the platform's app info so AppVersionText can display it.
        _appVersion = AppInfo.Current.VersionString;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Dispatches on the item's MenuItemType Parameter. Most cases navigate by route name. The two
    /// document items open an external URL, the two reset items run FactoryReset, and any unhandled
    /// type throws ArgumentOutOfRangeException.
    /// </summary>
    public async void HandleSelectedItemAction(ConfigurationListItem selectedItem) {
        switch (selectedItem.Parameter) {
            case MenuItemType.Admin:
                GoToPage("AdminPage");
                break;
            case MenuItemType.UserProfile:
                await GoToPage(nameof(UserProfilePage));
                break;
            case MenuItemType.NotificationSettings:
                // Without internet, a warning popup is shown and the method returns before
                // registering any message handler, so no settings round trip starts.
                if (!ConnectivityHandler.IsInternetAvailable()) {
                    await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_NO_INTERNET_MESSAGE, EnumAlertLevel.Warning.ToString(), true, CommonResources.GENERAL_OK, "", CommonResources.POPUP_NO_INTERNET_TITLE, "no_internet_icon"));
                    return;
                }

                // Unregister and Register New Values
                WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
                // WeakReferenceMessenger throws if the same recipient registers twice for one
                // message type, so the Unregister just before this is required. The handler also
                // unregisters itself before it processes the result, so each opening of the
                // selection page yields at most one update.
                WeakReferenceMessenger.Default.Register<List<ListPickerItemModel>>(this,async (m, e) => {
                    WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
                    await HandleNotificationSettingSelectionItemsChanged(e);
                });
                
                // Prepare Navigation Parameters
                await InitNotificationSettingsList();
                // The list is reloaded just before this line. If that reload failed, the
                // previously loaded list is passed instead, or null if none was ever loaded.
                var navigationParams = new Dictionary<string, object>() {
                    {"ListValues", NotificationSettingsList}
                };
                // The route query turns on multi-selection and allows an empty selection. The
                // localized menu title is appended as the page's navigation title.
                await GoToPage(
                    nameof(SettingSelectionPage) + "?IsMulti=true&NoSelectionAllowed=true&NavigationTitle=" +
                    CommonResources.MENU_NOTIFICATIONS_SETTINGS, navigationParams);
                break;
            case MenuItemType.NewsAndTips:
                await GoToPage(nameof(WorkInProgressPage));
                break;
            case MenuItemType.ServiceMode:
                await GoToPage("ServiceModePage");
                break;
            case MenuItemType.Favorites:
                await GoToPage("MyConfigurationsPage");
                break;
            case MenuItemType.BluetoothPassword:
                await GoToPage("ChangeBluetoothPasswordPage");
                break;
            case MenuItemType.UserGuide:
                // The user guide and the FAQ share the WebViewPage route. The "Type" parameter
                // tells that page which content to show.
                var userGuideParams = new Dictionary<string, object>() {
                    {"Type", MenuItemType.UserGuide}
                };
                await GoToPage("WebViewPage?Title=" + CommonResources.MENU_USER_GUIDE, userGuideParams);
                break;
            case MenuItemType.Faq:
                var faqParams = new Dictionary<string, object>() {
                    {"Type", MenuItemType.Faq}
                };
                await GoToPage("WebViewPage?Title=" + CommonResources.MENU_FAQ, faqParams);
                break;
            case MenuItemType.Diagnostics:
                await GoToPage(nameof(DiagnosticsPage));
                break;
            case MenuItemType.Support:
                await GoToPage(nameof(HelpPage));
                break;
            case MenuItemType.UserFeedback:
                // UrlFeedback is set only when the feedback item was added, so this item can
                // appear only after a successful feedback fetch.
                await GoToPage("ShareExperiencePage", new Dictionary<string, object>() {
                    {"FormUrl", UrlFeedback}
                });
                break;
            case MenuItemType.UsageConditions:
                // These open in the system's handler through the MAUI Launcher, not inside the
                // app's navigation stack.
                await Launcher.OpenAsync(AppResources.URL_CONDITION_OF_USE);
                break;
            case MenuItemType.DataPrivacyPolicy:
                await Launcher.OpenAsync(AppResources.URL_PRIVACY_POLICY);
                break;
            case MenuItemType.Notifications:
                await GoToPage(nameof(NotificationPage));
                break;
            case MenuItemType.FactoryReset:
                // Factory and partial resets share one routine. The type decides what happens
                // after the reset completes.
                await FactoryReset(FactoryResetType.Factory);
                break;
            case MenuItemType.PartialReset:
                await FactoryReset(FactoryResetType.Partial);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Clears the existing groups and then fills them for the current OpeningMode. Only the Full
    /// branch is awaited. The device-list branch assigns all its lists before its first await, so
    /// the visibility step still sees them. A mode not listed here leaves the groups cleared.
    /// </summary>
    public async void InitializeCollections() {
        // Clears the current instances in place before replacements are assigned. AdminDataSource
        // is not touched here, so it keeps its previous contents in modes that never call
        // SetAdminList.
        ClearCollections();

        switch (OpeningMode) {
            case NavigationMenuOpeningMode.Full:
                await InitFullCollections();
                break;
            case NavigationMenuOpeningMode.UserNotConnected:
                InitFromProfileCollections();
                break;
            case NavigationMenuOpeningMode.UserConnectedSensorNotConnected:
                InitFromDeviceListCollections();
                break;
        }

        // Runs after the lists are assigned. Empty groups are hidden, while a null group yields
        // false through the lifted comparison.
        AdaptCollectionsVisibility();
    }

    /// <summary>
    /// Only the two limited modes show the back icon. Full mode leaves the flag as it was.
    /// </summary>
    public void InitUIVisibility() {
        switch (OpeningMode) {
            case NavigationMenuOpeningMode.UserConnectedSensorNotConnected:
            case NavigationMenuOpeningMode.UserNotConnected:
                IsBackIconVisible = true;
                break;
        }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Fills every group, including the six sensor-related additions. The notification settings are
    /// loaded first, and the support list can gain a feedback entry after an ecosystem fetch.
    /// </summary>
    private async Task InitFullCollections() {
        await InitNotificationSettingsList();
        SettingsDataSource = GetSettingsList();

        AdditionsDeviceDataSource = new ObservableRangeCollection<ConfigurationListItem> {
            new() {Icon = "menu_favorite", Text = CommonResources.NOTIFICATION_SETTINGS_FAVORITES, Parameter = MenuItemType.Favorites},
            new() {Icon = "menu_diagnostic", Text = CommonResources.MENU_DIAGNOSTIC, Parameter = MenuItemType.Diagnostics},
            new() {Icon = "menu_bluetooth_password", Text = AppResources.MENU_BLUETOOTH_PASSWORD, Parameter = MenuItemType.BluetoothPassword},
            new() {Icon = "menu_service_mode", Text = AppResources.MENU_SERVICE_MODE, Parameter = MenuItemType.ServiceMode},
            new() {Icon = "menu_partial_reset", Text = AppResources.MENU_PARTIAL_RESET, Parameter = MenuItemType.PartialReset},
            new() {Icon = "menu_factory_reset", Text = AppResources.MENU_FACTORY_RESET, Parameter = MenuItemType.FactoryReset}
        };

        SupportDataSource = GetSupportList();

        var userFeedBackEcosystemPerson = await _ecosystemUserFeedbackManager.GetUserFeedback();
        // All three conditions must hold: a Success status, a non-empty form URL and the enabled
        // flag. Otherwise no feedback item appears and UrlFeedback keeps any earlier value.
        if (userFeedBackEcosystemPerson.Status == CalvinixReportStatus.Success && !string.IsNullOrEmpty(userFeedBackEcosystemPerson.Data.FormUrl) && userFeedBackEcosystemPerson.Data.IsEnable) {
            SupportDataSource.Add(new ConfigurationListItem {Icon = "feedback_form_icon", Text = CommonResources.USERFEEDBACK_TITLE, Parameter = MenuItemType.UserFeedback});
            UrlFeedback = userFeedBackEcosystemPerson.Data.FormUrl;
        }
        
        DocumentDataSource = GetDocumentList();
        SetAdminList();
    }

    /// <summary>
    /// Offers only support and document entries. Settings and additions are empty lists, so
    /// AdaptCollectionsVisibility hides them, and the admin group is not rebuilt.
    /// </summary>
    private void InitFromProfileCollections() {
        SettingsDataSource = new ObservableRangeCollection<ConfigurationListItem>();
        AdditionsDeviceDataSource = new ObservableRangeCollection<ConfigurationListItem>();
        SupportDataSource = GetSupportList();
        DocumentDataSource = GetDocumentList();
    }

    /// <summary>
    /// Settings, support, documents and the admin group, but no device additions.
    /// </summary>
    private async Task InitFromDeviceListCollections() {
        SettingsDataSource = GetSettingsList();
        AdditionsDeviceDataSource = new ObservableRangeCollection<ConfigurationListItem>();
        SupportDataSource = GetSupportList();
        DocumentDataSource = GetDocumentList();
        SetAdminList();
        // InitializeCollections does not await this method, so this load finishes after visibility
        // has already been computed. It does not affect the visible groups.
        await InitNotificationSettingsList();
    }

    private ObservableRangeCollection<ConfigurationListItem> GetSettingsList() {
        var settingsListDataSource = new ObservableRangeCollection<ConfigurationListItem> {
            new() {Icon = "menu_profile", Text = CommonResources.MENU_PROFILE, Parameter = MenuItemType.UserProfile},
            new() {Icon = "notification_icon", Text = AppResources.NOTIFICATION_TITLE , Parameter = MenuItemType.Notifications},
            new() {Icon = "menu_notification_settings", Text = CommonResources.MENU_NOTIFICATIONS_SETTINGS, Parameter = MenuItemType.NotificationSettings},
            new() {Icon = "menu_news_tips", Text = CommonResources.MENU_NEWS_TIPS, Parameter = MenuItemType.NewsAndTips}
        };
        return settingsListDataSource;
    }

    private ObservableRangeCollection<ConfigurationListItem> GetSupportList() {
        var supportDataSource = new ObservableRangeCollection<ConfigurationListItem> {
            new() {Icon = "menu_user_guide", Text = CommonResources.MENU_USER_GUIDE, Parameter = MenuItemType.UserGuide},
            new() {Icon = "menu_faq", Text = CommonResources.MENU_FAQ, Parameter = MenuItemType.Faq},
            new() {Icon = "menu_contact_support", Text = CommonResources.HELP_NAVIGATION_TITLE, Parameter = MenuItemType.Support}
        };
        return supportDataSource;
    }

    private ObservableRangeCollection<ConfigurationListItem> GetDocumentList() {
        var documentDataSource = new ObservableRangeCollection<ConfigurationListItem> {
            new() {Icon = "menu_usage_conditions", Text = CommonResources.MENU_USAGE_CONDITIONS, Parameter = MenuItemType.UsageConditions},
            new() {Icon = "menu_data_privacy_policy", Text = CommonResources.MENU_DATA_PRIVACY_POLICY, Parameter = MenuItemType.DataPrivacyPolicy}
        };
        return documentDataSource;
    }

    /// <summary>
    /// The admin group holds one entry for admin sessions and none otherwise.
    /// </summary>
    private void SetAdminList() {
        AdminDataSource = AppSessionContext.AdminUser
            ? new ObservableRangeCollection<ConfigurationListItem> { new() {Icon = "dev_settings", Text = "Admin options", Parameter = MenuItemType.Admin} }
            : new ObservableRangeCollection<ConfigurationListItem>();
    }


    /// <summary>
    /// Reads the two notification flags from the user parameters. A missing parameter counts as
    /// selected. A present one counts only if its text equals bool.ToString() of true, which is
    /// "True". For example, an absent NOTIFICATION_FAVORITE gives true, "True" gives true and
    /// "False" gives false.
    /// </summary>
    private async Task InitNotificationSettingsList() {
        var userParameters = await _ecosystemUserManager.GetUserParameters();
        // On a failed fetch the existing NotificationSettingsList is kept unchanged.
        if (userParameters.Status != CalvinixReportStatus.Success) {
            return;
        }

        var notificationSettingFavoritesParam = userParameters.Data.FirstOrDefault(param => param.Name == "NOTIFICATION_FAVORITE");
        bool notificationSettingFavorites = notificationSettingFavoritesParam == null || notificationSettingFavoritesParam.Value == true.ToString();
        var notificationSettingNewsTipsParam = userParameters.Data.FirstOrDefault(param => param.Name == "NOTIFICATION_NEWS_TIPS");
        bool notificationSettingNewsTips = notificationSettingNewsTipsParam == null || notificationSettingNewsTipsParam.Value == true.ToString();
        NotificationSettingsList = new List<ListPickerItemModel>() {
            new() {Name = CommonResources.NOTIFICATION_SETTINGS_FAVORITES, Value = NotificationSettingsType.Favorites, HelpText = CommonResources.HELP_NOTIFICATIONS_SETTINGS_FAVORITES, IsSelected = notificationSettingFavorites},
            new() {Name = CommonResources.NOTIFICATION_SETTINGS_NEWS_AND_TIPS, Value = NotificationSettingsType.NewsAndTips, HelpText = CommonResources.HELP_NOTIFICATIONS_SETTINGS_NEWS_AND_TIPS, IsSelected = notificationSettingNewsTips}
        };
    }

    /// <summary>
    /// Null-conditional calls let this run on first use, before any group has been assigned.
    /// </summary>
    private void ClearCollections() {
        SettingsDataSource?.Clear();
        SupportDataSource?.Clear();
        DocumentDataSource?.Clear();
        AdditionsDeviceDataSource?.Clear();
    }

    /// <summary>
    /// Admin visibility also rechecks the session's admin flag, beyond the item count.
    /// </summary>
    private void AdaptCollectionsVisibility() {
        SettingsDataSourceVisibility = SettingsDataSource?.Count > 0;
        SupportDataSourceVisibility = SupportDataSource?.Count > 0;
        DocumentDataSourceVisibility = DocumentDataSource?.Count > 0;
        AdditionsDeviceDataSourceVisibility = AdditionsDeviceDataSource?.Count > 0;
        AdminDataSourceVisibility = AdminDataSource?.Count > 0 && AppSessionContext.AdminUser;
    }

    /// <summary>
    /// Reads four values from the sensor, checks them and hands them to FactoryResetHelper together
    /// with a completion callback for the chosen reset type.
    /// </summary>
    private async Task FactoryReset(FactoryResetType type) {
        var result = await CommandFetcher.GetMultiData(new() {
            CommandType.SerialNumber,
            CommandType.DipSwitchStates,
            CommandType.DipSwitchConfigured,
            CommandType.BistateActivation
        });

        if (result.Where(x => x.Value.Status != MessageReportStatus.Success).Any(x => x.Key != CommandType.BistateActivation || AppSessionContext.CurrentFirmwareVersion >= 97)) {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
            return;
        }

        var serialNumber = result[CommandType.SerialNumber].DataAs<ushort>().Result.Value;
        var configuredDipswitch = result[CommandType.DipSwitchStates].DataAs<DipSwitchStatus>().Result.Value;
        var realDipswitch = result[CommandType.DipSwitchConfigured].DataAs<DipSwitchStatus>().Result.Value;
        // Below firmware 97 the fetched value is ignored and Deactivated is sent instead.
        var bistateActivation = AppSessionContext.CurrentFirmwareVersion >= 97
            ? result[CommandType.BistateActivation].DataAs<BiStateActivation>().Result.Value
            : BiStateActivation.Deactivated;

        // The callback waits two seconds and then reports success. A factory reset stops the
        // service-mode watcher, disconnects the sensor and returns to the root page. A partial
        // reset broadcasts a ResetDataMessage and rebuilds this menu in place.
        FactoryResetHelper.ExecuteReset(type, async () => {
                await Task.Delay(2000);
                SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);

                if (type == FactoryResetType.Factory) {
                    ServiceModeWatcher.Stop();
                    await SensorDisconnector.DisconnectFromSensor();
                    GoToRootPage(true);
                }

                if (type == FactoryResetType.Partial) {
                    WeakReferenceMessenger.Default.Send(new ResetDataMessage(true));
                    InitializeCollections();
                    InitUIVisibility();
                }
            }, serialNumber, configuredDipswitch, realDipswitch, bistateActivation);
    }

    /// <summary>
    /// Turns the picked items back into user parameters. It uses the same names that
    /// InitNotificationSettingsList reads, and each value is IsSelected as "True" or "False". Items
    /// whose Value is not a NotificationSettingsType are skipped. A null or empty pick returns
    /// without any update.
    /// </summary>
    private async Task HandleNotificationSettingSelectionItemsChanged(List<ListPickerItemModel> pickedItems) {
        if (pickedItems == null || pickedItems.Count == 0) return;
        // This local list shadows the NotificationSettingsList property of the same name and holds
        // only the parameters to upload.
        List<Parameter> NotificationSettingsList = [];
        foreach (var item in pickedItems)
        {
            if (item.Value is NotificationSettingsType notificationSettingsType)
            {
                switch (notificationSettingsType)
                {
                    case NotificationSettingsType.Favorites:
                        var notificationSettingsFavorites = new Parameter()
                        {
                            DataType = "boolean",
                            Name = "NOTIFICATION_FAVORITE",
                            Value = item.IsSelected.ToString()
                        };
                        NotificationSettingsList.Add(notificationSettingsFavorites);
                        break;

                    case NotificationSettingsType.NewsAndTips:
                        var notificationSettingsNewsTips = new Parameter()
                        {
                            DataType = "boolean",
                            Name = "NOTIFICATION_NEWS_TIPS",
                            Value = item.IsSelected.ToString()
                        };
                        NotificationSettingsList.Add(notificationSettingsNewsTips);
                        break;
                }
            }
        }

        // The settings are reloaded after the update, so the next opening of the selection page
        // shows the saved state, provided that fetch succeeds.
        if (NotificationSettingsList.Count > 0)
        {
            await _ecosystemUserManager.UpdateUserParameters(NotificationSettingsList);
            await InitNotificationSettingsList();
        }
    }
    #endregion
}
