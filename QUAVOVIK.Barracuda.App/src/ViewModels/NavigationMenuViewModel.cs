/*
 * Builds a sectioned navigation menu and turns a tapped entry into page navigation, an external
 * link or a device command. Setting OpeningMode, usually from a Shell query parameter, clears and
 * rebuilds the four bound collections for that mode and then sets each section's visibility from
 * its item count. HandleSelectedItemAction dispatches on each item's ConfigurationModelType. The
 * notification-settings path hands NotificationSettingsList to a picker page and waits for the
 * edited list to come back through WeakReferenceMessenger before saving it as user parameters.
 * FactoryReset and LoopsReset ask for confirmation, write reset commands through the inherited
 * CommandWriter and report the outcome in a snack bar.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using Launcher = Microsoft.Maui.ApplicationModel.Launcher;
using CommandType = QUAVOVIK.Barracuda.Domain.Command.CommandType;
using IMessengerExtensions = CommunityToolkit.Mvvm.Messaging.IMessengerExtensions;
using MessageHandler = CommunityToolkit.Mvvm.Messaging.MessageHandler<object, System.Collections.Generic.List<QUAVOVIK.Barracuda.App.Models.ListPickerItemModel>>;
using ConfigurationModelType = QUAVOVIK.Barracuda.App.Enums.ConfigurationModelType;
using NavigationOpeningModeStatus = QUAVOVIK.Barracuda.App.Enums.NavigationOpeningModeStatus;
using AppResources = QUAVOVIK.Barracuda.App.Resources.Languages.AppResources;
using UpdateViewerDataReason = QUAVOVIK.Barracuda.Logic.Viewer.UpdateViewerDataReason;

namespace QUAVOVIK.Barracuda.App.ViewModels
{
    /// <summary>
    /// Shell copies the "OpeningMode" query parameter into the OpeningMode property, and that
    /// property's setter drives the whole menu build.
    /// </summary>
    [QueryProperty(nameof(OpeningMode), nameof(OpeningMode))]
    public class NavigationMenuViewModel : BleCommonBaseViewModel
    {
        #region Private Members

        /// <summary>
        /// Picker rows for notification preferences, rebuilt by InitNotificationSettingsList.
        /// FromProfile mode never fills this list and also never shows the entry that reads it.
        /// </summary>
        private List<ListPickerItemModel> NotificationSettingsList { get; set; }

        /// <summary>
        /// Backing fields for the four menu sections. Each is null until OpeningMode is first
        /// assigned, and every rebuild replaces it with a new collection instead of reusing it.
        /// </summary>
        private ObservableRangeCollection<ConfigurationListItem> _settingsDataSource;
        private ObservableRangeCollection<ConfigurationListItem> _supportDataSource;
        private ObservableRangeCollection<ConfigurationListItem> _additionsDeviceDataSource;
        private ObservableRangeCollection<ConfigurationListItem> _documentDataSource;
        /// <summary>
        /// Set only in AdaptCollectionsVisibility, from whether the matching collection has any
        /// items.
        /// </summary>
        private bool _additionsDeviceDataSourceVisibility;
        private bool _settingsDataSourceVisibility;
        private bool _supportDataSourceVisibility;
        private bool _documentDataSourceVisibility;
        private NavigationOpeningModeStatus _openingMode;
        private bool _isBackIconVisible;
        private bool _isBuildVersionVisible;
        /// <summary>
        /// Assigned only when InitFullCollections receives an enabled feedback form with a
        /// non-empty URL. It is read when the UserFeedback entry is tapped, and that entry exists
        /// only in the same case.
        /// </summary>
        private string UrlFeedback { get; set; }
        private readonly IEcosystemUserFeedbackManager _ecosystemUserFeedbackManager;
        private readonly IEcosystemUserManager _ecosystemUserManager;
        /// <summary>
        /// Read once in the constructor from MAUI AppInfo, so the version texts stay fixed for the
        /// life of this view model.
        /// </summary>
        private readonly string _appVersion;
        private readonly string _buildVersion;

        #endregion

        #region Public Properties

        /// <summary>
        /// Puts the version string into the localized format resource at its {0} slot.
        /// BuildVersionText does the same with the build string.
        /// </summary>
        public string AppVersionText => string.Format(MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DEVICE_LIST_APP_VERSION, _appVersion);
        public string BuildVersionText => string.Format(MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.DEVICE_LIST_BUILD_VERSION, _buildVersion);

        public ObservableRangeCollection<ConfigurationListItem> SettingsDataSource
        {
            get => _settingsDataSource;
            set => SetProperty(ref _settingsDataSource, value);
        }

        public ObservableRangeCollection<ConfigurationListItem> SupportDataSource
        {
            get => _supportDataSource;
            set => SetProperty(ref _supportDataSource, value);
        }

        public ObservableRangeCollection<ConfigurationListItem> AdditionsDeviceDataSource
        {
            get => _additionsDeviceDataSource;
            set => SetProperty(ref _additionsDeviceDataSource, value);
        }

        public ObservableRangeCollection<ConfigurationListItem> DocumentDataSource
        {
            get => _documentDataSource;
            set => SetProperty(ref _documentDataSource, value);
        }

        public bool AdditionsDeviceDataSourceVisibility
        {
            get => _additionsDeviceDataSourceVisibility;
            set => SetProperty(ref _additionsDeviceDataSourceVisibility, value);
        }

        public bool SettingsDataSourceVisibility
        {
            get => _settingsDataSourceVisibility;
            set => SetProperty(ref _settingsDataSourceVisibility, value);
        }

        public bool SupportDataSourceVisibility
        {
            get => _supportDataSourceVisibility;
            set => SetProperty(ref _supportDataSourceVisibility, value);
        }

        public bool DocumentDataSourceVisibility
        {
            get => _documentDataSourceVisibility;
            set => SetProperty(ref _documentDataSourceVisibility, value);
        }

        /// <summary>
        /// Rebuilds on every assignment, even when the same value is assigned again, because the
        /// two init calls run after SetProperty whether or not the value changed.
        /// </summary>
        public NavigationOpeningModeStatus OpeningMode
        {
            get => _openingMode;
            set
            {
                SetProperty(ref _openingMode, value);
                // InitializeCollections is async void, so this call returns at its first await.
                // InitUIVisibility therefore runs before the Full or FromDeviceList collections
                // are filled, and section visibility is only set when the rebuild finishes.
                InitializeCollections();
                InitUIVisibility();
            }
        }

        public bool IsBackIconVisible
        {
            get => _isBackIconVisible;
            set => SetProperty(ref _isBackIconVisible, value);
        }

        public bool IsBuildVersionVisible
        {
            get => _isBuildVersionVisible;
            set => SetProperty(ref _isBuildVersionVisible, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The base class receives the command fetcher and writer that FactoryReset and LoopsReset
        /// later use through CommandFetcher and CommandWriter.
        /// </summary>
        public NavigationMenuViewModel(ICommandFetcher commandFetcher,
            ICommandWriter commandWriter,
            IEcosystemUserFeedbackManager ecosystemUserFeedbackManager,
            IEcosystemUserManager ecosystemUserManager) : base(commandFetcher, commandWriter)
        {
            _ecosystemUserFeedbackManager = ecosystemUserFeedbackManager;
            _ecosystemUserManager = ecosystemUserManager;
            // AppInfo.Current.VersionString and BuildString are the app's display version and
            // build number as reported by the platform.
            _appVersion = Microsoft.Maui.ApplicationModel.AppInfo.Current.VersionString;
            _buildVersion = Microsoft.Maui.ApplicationModel.AppInfo.Current.BuildString;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Dispatches on the tapped item's Parameter. The method is async void, so callers can't
        /// await it or observe its exceptions. FactoryReset and LoopsReset are also async void and
        /// not awaited, so this method returns while their confirmation popup is still open.
        /// </summary>
        public async void HandleSelectedItemAction(ConfigurationListItem selectedItem)
        {
            switch (selectedItem.Parameter)
            {
                case ConfigurationModelType.UserProfile:
                    GoToPage("UserProfilePage", animated: true);
                    break;

                case ConfigurationModelType.NotificationSettings:
                    // Checked before the picker opens because the chosen values can only be saved
                    // online. Without a connection an error popup is shown, and nothing is
                    // registered or navigated.
                    var isInternetAvailable = ConnectivityHandler.IsInternetAvailable();
                    if (!isInternetAvailable)
                    {
                        // The empty string fills the second-button slot, and "no_internet_icon"
                        // names the icon asset shown in the popup.
                        await PopupGenerator.Show(new MessagePopup(
                            MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_NO_INTERNET_MESSAGE,
                            EnumAlertLevel.Error.ToString(),
                            true,
                            MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
                            "",
                            MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_NO_INTERNET_TITLE,
                            "no_internet_icon"));
                        return;
                    }

                    // Unregisters first because WeakReferenceMessenger throws when one recipient
                    // registers twice for the same message type. That would happen if the user
                    // left the picker without a result and tapped the entry again.
                    IMessengerExtensions.Unregister<List<ListPickerItemModel>>(WeakReferenceMessenger.Default, this);
                    // One-shot handler: the first List<ListPickerItemModel> sent after this point
                    // saves the settings and then removes the registration. A list sent while this
                    // view model is not waiting for one is therefore ignored.
                    IMessengerExtensions.Register<List<ListPickerItemModel>>(WeakReferenceMessenger.Default, this, new MessageHandler(async (m, e) =>
                    {
                        await HandleNotificationSettingSelectionItemsChanged(e);
                        // Unregisters only after the save has been awaited, so the registration
                        // stays active while the parameters are being written.
                        IMessengerExtensions.Unregister<List<ListPickerItemModel>>(WeakReferenceMessenger.Default, this);
                    }));

                    // The picker receives the current rows under "ListValues". The query string
                    // requests multi-select, allows an empty selection and sets a URI-escaped
                    // localized title.
                    var values = new Dictionary<string, object> { { "ListValues", NotificationSettingsList } };
                    GoToPage($"SettingSelectionPage?IsMulti=true&NoSelectionAllowed=true&NavigationTitle={Uri.EscapeDataString(MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_NOTIFICATIONS_SETTINGS)}", values, animated: true);
                    break;

                case ConfigurationModelType.NewAndTips:
                    GoToPage("WorkInProgressPage", animated: true);
                    break;

                case ConfigurationModelType.ServiceMode:
                    GoToPage("ServiceModePage", animated: true);
                    break;

                case ConfigurationModelType.Favorites:
                    GoToPage("MyConfigurationsPage", animated: true);
                    break;

                case ConfigurationModelType.BluetoothPassword:
                    GoToPage("ChangeBluetoothPasswordPage", animated: true);
                    break;

                case ConfigurationModelType.UserGuide:
                    // User guide and FAQ both open WebViewPage and differ only in the Type value
                    // and the title. The title is escaped so spaces or '&' in a translation don't
                    // break the query string.
                    var documentValues = new Dictionary<string, object> { { "Type", ConfigurationModelType.UserGuide } };
                    GoToPage($"WebViewPage?Title={Uri.EscapeDataString(MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USER_GUIDE)}", documentValues, animated: true);
                    break;

                case ConfigurationModelType.Faq:
                    var faqValues = new Dictionary<string, object> { { "Type", ConfigurationModelType.Faq } };
                    GoToPage($"WebViewPage?Title={Uri.EscapeDataString(MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_FAQ)}", faqValues, animated: true);
                    break;

                case ConfigurationModelType.Diagnostic:
                    GoToPage("DiagnosticsPage", animated: true);
                    break;

                case ConfigurationModelType.Support:
                    GoToPage("SupportPage", animated: true);
                    break;

                case ConfigurationModelType.UserFeedback:
                    // Passes the URL captured in InitFullCollections as FormUrl.
                    var feedbackValues = new Dictionary<string, object> { { "FormUrl", UrlFeedback } };
                    GoToPage("ShareExperiencePage", feedbackValues, animated: true);
                    break;

                case ConfigurationModelType.UsageConditions:
                    // Launcher.OpenAsync hands the URI to the platform's default handler, so the
                    // page opens outside the app's own navigation stack.
                    await Launcher.OpenAsync(AppResources.URL_CONDITION_OF_USE);
                    break;

                case ConfigurationModelType.DataPrivacyPolicy:
                    await Launcher.OpenAsync(AppResources.URL_PRIVACY_POLICY);
                    break;

                case ConfigurationModelType.Notifications:
                    await GoToPage("NotificationPage", animated: true);
                    break;

                case ConfigurationModelType.LoopsReset:
                    // Not awaited, so any exception raised after the confirmation popup does not
                    // reach this switch.
                    LoopsReset();
                    break;
            
                case ConfigurationModelType.FactoryReset:
                    FactoryReset();
                    break;

                default:
                    // Any ConfigurationModelType without a case lands here, so a new menu entry
                    // type needs its own case to avoid this exception.
                    throw new ArgumentOutOfRangeException();
            }

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds every section for the current OpeningMode. ClearCollections runs first, so
        /// views still bound to the old collections show empty lists during the awaited fetches
        /// instead of the previous mode's items. AdaptCollectionsVisibility runs last so it counts
        /// the new collections. A mode outside the three cases leaves everything cleared or null,
        /// which hides every section.
        /// </summary>
        private async void InitializeCollections()
        {
            ClearCollections();
            switch (OpeningMode)
            {
                case NavigationOpeningModeStatus.FromDeviceList:
                    await InitFromDeviceListCollections();
                    break;

                case NavigationOpeningModeStatus.Full:
                    await InitFullCollections();
                    break;

                case NavigationOpeningModeStatus.FromProfile:
                    InitFromProfileCollections();
                    break;
            }
            AdaptCollectionsVisibility();
        }

        /// <summary>
        /// Only the two sub-modes turn the back icon on. Full sets nothing, which leaves
        /// IsBackIconVisible at its current value, false on a new instance.
        /// </summary>
        private void InitUIVisibility()
        {
            switch (OpeningMode)
            {
                case NavigationOpeningModeStatus.FromDeviceList:
                case NavigationOpeningModeStatus.FromProfile:
                    IsBackIconVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Full mode fills every section: three settings entries, six device entries, three or four
        /// support entries and two document entries.
        /// </summary>
        private async Task InitFullCollections()
        {
            // Awaited before SettingsDataSource is assigned, so the notification-settings entry
            // only appears once NotificationSettingsList has been built.
            await InitNotificationSettingsList();

            SettingsDataSource = new()
            {
                new()
                {
                    Icon = "menu_profile",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_PROFILE,
                    Parameter = ConfigurationModelType.UserProfile
                },
                new()
                {
                    Icon = "notification_icon",
                    Text = AppResources.NOTIFICATION_TITLE,
                    Parameter = ConfigurationModelType.Notifications
                },
                new()
                {
                    Icon = "menu_notification_settings",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_NOTIFICATIONS_SETTINGS,
                    Parameter = ConfigurationModelType.NotificationSettings
                }
            };

            // The device section holds the entries that lead to device pages or to the two reset
            // commands. Only Full mode fills it.
            AdditionsDeviceDataSource = new()
            {
                new()
                {
                    Icon = "menu_favorite",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.NAVIGATION_FAVORITE_CONFIGURATION,
                    Parameter = ConfigurationModelType.Favorites
                },
                new()
                {
                    Icon = "menu_diagnostic",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_DIAGNOSTIC,
                    Parameter = ConfigurationModelType.Diagnostic
                },
                new()
                {
                    Icon = "menu_bluetooth_password",
                    Text = AppResources.MENU_BLUETOOTH_PASSWORD,
                    Parameter = ConfigurationModelType.BluetoothPassword
                },
                new()
                {
                    Icon = "menu_service_mode",
                    Text = AppResources.MENU_SERVICE_MODE,
                    Parameter = ConfigurationModelType.ServiceMode
                },
                new()
                {
                    Icon = "menu_factory_reset",
                    Text = AppResources.MENU_FACTORY_RESET,
                    Parameter = ConfigurationModelType.FactoryReset
                },
                new()
                {
                    Icon = "menu_loop_reset",
                    Text = AppResources.MENU_LOOPS_RESET,
                    Parameter = ConfigurationModelType.LoopsReset
                }
            };

            // Assigned before the feedback request is awaited, so the three fixed support entries
            // appear at once. The feedback entry, if any, is appended later with Add.
            SupportDataSource = new ObservableRangeCollection<ConfigurationListItem>
            {
                new ConfigurationListItem
                {
                    Icon = "menu_user_guide",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USER_GUIDE,
                    Parameter = ConfigurationModelType.UserGuide,
                },
                new ConfigurationListItem
                {
                    Icon = "menu_faq",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_FAQ,
                    Parameter = ConfigurationModelType.Faq,
                },
                new ConfigurationListItem
                {
                    Icon = "menu_contact_support",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.HELP_NAVIGATION_TITLE,
                    Parameter = ConfigurationModelType.Support
                }
            };

            // Requested on each Full rebuild, so toggling the form's enabled state takes effect
            // the next time the menu opens in this mode.
            var feedbackResult = await _ecosystemUserFeedbackManager.GetUserFeedback();
            // The feedback entry needs all three conditions: a Succeeded report, a non-empty
            // FormUrl and IsEnable. The checks short-circuit, so Data is read only after the
            // status succeeds. If any check fails, the entry is left out and UrlFeedback keeps its
            // earlier value.
            if (feedbackResult.Status == CalvinixReportStatus.Succeeded 
                && !string.IsNullOrEmpty(feedbackResult.Data.FormUrl)
                && feedbackResult.Data.IsEnable)
            {
                SupportDataSource.Add(new ConfigurationListItem
                {
                    Icon = "feedback_form_icon",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.USERFEEDBACK_TITLE,
                    Parameter = ConfigurationModelType.UserFeedback
                });
                // Set in the same branch that adds the entry, so whenever that entry is shown a
                // URL is available for it.
                UrlFeedback = feedbackResult.Data.FormUrl;
            }

            // The same two document entries are built in all three modes.
            DocumentDataSource = new ObservableRangeCollection<ConfigurationListItem>
            {
                new ConfigurationListItem
                {
                    Icon = "menu_usage_conditions",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USAGE_CONDITIONS,
                    Parameter = ConfigurationModelType.UsageConditions
                },
                new ConfigurationListItem
                {
                    Icon = "menu_data_privacy_policy",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_DATA_PRIVACY_POLICY,
                    Parameter = ConfigurationModelType.DataPrivacyPolicy
                }
            };
        }

        /// <summary>
        /// Profile mode shows only the support and document sections and makes no network calls, so
        /// it completes synchronously.
        /// </summary>
        private void InitFromProfileCollections()
        {
            // Set to empty collections rather than null. AdaptCollectionsVisibility then hides
            // these sections through a count of zero.
            SettingsDataSource = new ObservableRangeCollection<ConfigurationListItem>();
            AdditionsDeviceDataSource = new ObservableRangeCollection<ConfigurationListItem>();

            SupportDataSource = new ObservableRangeCollection<ConfigurationListItem>
            {
                new ConfigurationListItem
                {
                    Icon = "menu_user_guide",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USER_GUIDE,
                    Parameter = ConfigurationModelType.UserGuide,
                },
                new ConfigurationListItem
                {
                    Icon = "menu_faq",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_FAQ,
                    Parameter = ConfigurationModelType.Faq,
                },
                new ConfigurationListItem
                {
                    Icon = "menu_contact_support",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.HELP_NAVIGATION_TITLE,
                    Parameter = ConfigurationModelType.Support
                }
            };

            DocumentDataSource = new ObservableRangeCollection<ConfigurationListItem>
            {
                new ConfigurationListItem
                {
                    Icon = "menu_usage_conditions",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USAGE_CONDITIONS,
                    Parameter = ConfigurationModelType.UsageConditions
                },
                new ConfigurationListItem
                {
                    Icon = "menu_data_privacy_policy",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_DATA_PRIVACY_POLICY,
                    Parameter = ConfigurationModelType.DataPrivacyPolicy
                }
            };
        }

        /// <summary>
        /// Device-list mode has the same settings entries as Full, an empty device section and no
        /// feedback entry in support.
        /// </summary>
        private async Task InitFromDeviceListCollections()
        {
            // Awaited first, as in Full mode, so the notification-settings entry never points at a
            // list that hasn't been built.
            await InitNotificationSettingsList();

            SettingsDataSource = new ObservableRangeCollection<ConfigurationListItem>
            {
                new()
                {
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_PROFILE,
                    Icon = "menu_profile",
                    Parameter = ConfigurationModelType.UserProfile
                },
                new()
                {
                    Icon = "notification_icon",
                    Text = AppResources.NOTIFICATION_TITLE,
                    Parameter = ConfigurationModelType.Notifications
                },
                new()
                {
                    Icon = "menu_notification_settings",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_NOTIFICATIONS_SETTINGS,
                    Parameter = ConfigurationModelType.NotificationSettings
                }
            };

            // Left empty so the device section is hidden in this mode.
            AdditionsDeviceDataSource = new ObservableRangeCollection<ConfigurationListItem>();

            SupportDataSource = new ObservableRangeCollection<ConfigurationListItem>
            {
                new ConfigurationListItem
                {
                    Icon = "menu_user_guide",
                    Text =MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USER_GUIDE,
                    Parameter = ConfigurationModelType.UserGuide,
                },
                new ConfigurationListItem
                {
                    Icon = "menu_faq",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_FAQ,
                    Parameter = ConfigurationModelType.Faq,
                },
                new ConfigurationListItem
                {
                    Icon = "menu_contact_support",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.HELP_NAVIGATION_TITLE,
                    Parameter = ConfigurationModelType.Support
                }
            };

            DocumentDataSource = new ObservableRangeCollection<ConfigurationListItem>
            {
                new ConfigurationListItem
                {
                    Icon = "menu_usage_conditions",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USAGE_CONDITIONS,
                    Parameter = ConfigurationModelType.UsageConditions
                },
                new ConfigurationListItem
                {
                    Icon = "menu_data_privacy_policy",
                    Text = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_DATA_PRIVACY_POLICY,
                    Parameter = ConfigurationModelType.DataPrivacyPolicy
                }
            };
        }

        /// <summary>
        /// Builds the two picker rows from the user's stored parameters.
        /// </summary>
        private async Task InitNotificationSettingsList()
        {
            var ecosystemUserManagerResult = await _ecosystemUserManager.GetUserParameters();
            // A null result or null Data is treated as an empty parameter list, so this method
            // still builds both rows.
            var allParameters = ecosystemUserManagerResult?.Data ?? new List<Parameter>();

            var favoriteParameter = allParameters.FirstOrDefault(param => param.Name == "NOTIFICATION_FAVORITE");
            // A missing parameter counts as enabled, so a user with nothing stored sees both rows
            // selected. The comparison is exact and case-sensitive: "True" enables, while "False"
            // or "true" disables. This matches bool.ToString(), which
            // HandleNotificationSettingSelectionItemsChanged uses to write these values.
            var isFavoriteNotificationEnable = favoriteParameter == null || favoriteParameter.Value == "True";

            var newsParameter = allParameters.FirstOrDefault(param => param.Name == "NOTIFICATION_NEWS_TIPS");
            var isNewsNotificationEnable = newsParameter == null || newsParameter.Value == "True";

            // Each row's Value carries the NotificationSettingsType that
            // HandleNotificationSettingSelectionItemsChanged later maps back to a parameter name.
            NotificationSettingsList = new List<ListPickerItemModel>
            {
                new()
                {
                    Name = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.NOTIFICATION_SETTINGS_FAVORITES,
                    Value = NotificationSettingsType.Favorites,
                    HelpText = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.HELP_NOTIFICATIONS_SETTINGS_FAVORITES,
                    IsSelected = isFavoriteNotificationEnable
                },
                new()
                {
                    Name = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.NOTIFICATION_SETTINGS_NEWS_AND_TIPS,
                    Value = NotificationSettingsType.NewsAndTips,
                    HelpText = MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.HELP_NOTIFICATIONS_SETTINGS_NEWS_AND_TIPS,
                    IsSelected = isNewsNotificationEnable
                }
            };
        }

        /// <summary>
        /// The null-conditional calls are needed because every collection is null before the first
        /// rebuild.
        /// </summary>
        private void ClearCollections()
        {
            SettingsDataSource?.Clear();
            SupportDataSource?.Clear();
            DocumentDataSource?.Clear();
            AdditionsDeviceDataSource?.Clear();
        }

        private void AdaptCollectionsVisibility()
        {
            // This is a lifted comparison: a null collection gives a null count, and null > 0 is
            // false. Null and empty sections are both hidden; for example, three items give true.
            SettingsDataSourceVisibility = SettingsDataSource?.Count > 0;
            SupportDataSourceVisibility = SupportDataSource?.Count > 0;
            DocumentDataSourceVisibility = DocumentDataSource?.Count > 0;
            AdditionsDeviceDataSourceVisibility = AdditionsDeviceDataSource?.Count > 0;
        }
        /// <summary>
        /// Asks for confirmation, reads the sensor name, then sends a full reset. The name is read
        /// before the reset so the following page can still show it.
        /// </summary>
        private async void FactoryReset()
        {
            var result = await PopupGenerator.Show(new MessagePopup(
                        AppResources.FACTORY_RESET_SENSOR, 
                        EnumAlertLevel.Request.ToString(),
                        isIconVisible: true,
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CONFIRM,
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CANCEL,
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_MESSAGE_ARE_YOU_SURE));
            // A cancelled or false popup result returns here, before any command is sent.
            if (!result) return;

            var deviceNameReport = await CommandFetcher.GetSensorName();
            // Trims null and vertical-tab characters from both ends of the name, e.g. "Sensor\0\0"
            // becomes "Sensor". If the read fails, "Unknown" is used so the navigation still gets
            // a name.
            var deviceName = deviceNameReport.Status == MessageReportStatus.Succeeded ? deviceNameReport.Result.Value.Trim(['\0', '\v']) : "Unknown";
            // Only this write's status decides success or failure. A failed name read does not
            // prevent the reset.
            var sendingReport = await CommandWriter.Write(CommandType.Reset, FactoryResetType.All);

            if (sendingReport.Status == MessageReportStatus.Succeeded)
            {
                SnackBarNotifier.Notify(
                    SnackBarType.Success,
                    MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_SUCCEEDED);
                // Navigates only after a successful reset. The name is URI-escaped so spaces or
                // '&' can't break the query string.
                await GoToPage($"DeviceConnectedNoTeachInPage?DeviceName={Uri.EscapeDataString(deviceName)}", animated: true);
            }
            else
            {
                SnackBarNotifier.Notify(
                    SnackBarType.Error,
                    MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_FAILED);
            }
        }

        /// <summary>
        /// Asks for confirmation, then sends three PreSettingsAll writes for loop 1, loop 2 and
        /// configuration.
        /// </summary>
        private async void LoopsReset()
        {
            var result = await PopupGenerator.Show(new MessagePopup(
                        AppResources.FACTORY_LOOPS_RESET,
                        EnumAlertLevel.Request.ToString(),
                        isIconVisible: true,
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CONFIRM,
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CANCEL, 
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_MESSAGE_ARE_YOU_SURE));
            if (!result) return;

            // The writes run one after another, and each is awaited and sent even when an earlier
            // one failed.
            var reportLoop1 = await CommandWriter.Write(CommandType.PreSettingsAll, PreSettingsType.SavedValuesLoop1);
            var reportLoop2 = await CommandWriter.Write(CommandType.PreSettingsAll, PreSettingsType.SavedValuesLoop2);
            var reportConfig = await CommandWriter.Write(CommandType.PreSettingsAll, PreSettingsType.Configuration);

            // A single success is enough to broadcast ResetLoopMessage and refresh the viewers.
            // The second check reports an error if any write failed, so a partial success does
            // both. For example, if loop 1 and configuration succeed but loop 2 fails, the message
            // is sent, the viewers are updated and the error snack bar appears.
            if (reportLoop1.Status == MessageReportStatus.Succeeded ||
                reportLoop2.Status == MessageReportStatus.Succeeded ||
                reportConfig.Status == MessageReportStatus.Succeeded)
            {
                // Sent through the same default messenger used for the picker results, with a null
                // payload.
                IMessengerExtensions.Send(WeakReferenceMessenger.Default, new ResetLoopMessage(null));
                MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.Reset, null);
            }

            if (reportLoop1.Status != MessageReportStatus.Succeeded ||
                reportLoop2.Status != MessageReportStatus.Succeeded ||
                reportConfig.Status != MessageReportStatus.Succeeded)
            {
                SnackBarNotifier.Notify(
                    SnackBarType.Error,
                    MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_FAILED);
            }
            else
            {
                SnackBarNotifier.Notify(
                    SnackBarType.Success,
                    MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_SUCCEEDED);
            }
        }

        /// <summary>
        /// Turns the rows returned by the picker into user parameters and saves them. A null or
        /// empty list returns without saving anything.
        /// </summary>
        private async Task HandleNotificationSettingSelectionItemsChanged(List<ListPickerItemModel> pickedItems)
        {
            if (pickedItems == null || pickedItems.Count == 0) return;

            var notificationParameters = new List<Parameter>();

            foreach (var selectedItem in pickedItems)
            {
                // Rows whose Value is neither known type are skipped. Both known types become a
                // "boolean" parameter holding IsSelected as "True" or "False".
                switch (selectedItem.Value)
                {
                    case NotificationSettingsType.Favorites:
                        var favoriteParameter = new Parameter() { DataType = "boolean", Name = "NOTIFICATION_FAVORITE", Value = selectedItem.IsSelected.ToString()};
                        notificationParameters.Add(favoriteParameter);
                        break;
                    case NotificationSettingsType.NewsAndTips:
                        var newsParameter = new Parameter() { DataType = "boolean", Name = "NOTIFICATION_NEWS_TIPS", Value = selectedItem.IsSelected.ToString() };
                        notificationParameters.Add(newsParameter);
                        break;
                }
            }

            // Saves only when at least one row was mapped to a parameter.
            if (notificationParameters.Count > 0)
            {
                // Connectivity is checked again because it may have dropped while the picker was
                // open. When offline, a popup is shown and the choices are not saved.
                var isInternetAvailable = ConnectivityHandler.IsInternetAvailable();
                if (isInternetAvailable)
                {
                    await _ecosystemUserManager.UpdateUserParameters(notificationParameters);
                    // Re-reads after the update so the next picker opening starts from whatever
                    // GetUserParameters now returns, not from the rows shown before.
                    await InitNotificationSettingsList();
                }
                else
                {
                    await PopupGenerator.Show(new MessagePopup(
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_NO_INTERNET_MESSAGE,
                        EnumAlertLevel.Error.ToString(),
                        true,
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
                        "",
                        MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_NO_INTERNET_TITLE,
                        "no_internet_icon"));
                }
            }
        }
        #endregion
    }
}
