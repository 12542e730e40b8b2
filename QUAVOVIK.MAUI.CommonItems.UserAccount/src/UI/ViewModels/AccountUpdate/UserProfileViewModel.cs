/*
 * Loads the signed-in user's profile and the language, unit-system and country option lists from
 * the ecosystem managers, shows them as three sections of setting rows, and lets the user edit,
 * save, delete the account or sign out. InitData fetches the user first, then languages, units and
 * countries, because each list marks its selected entry from _user; only then does InitUI build
 * the rows. Tapping a row calls HandleSelectedItemAction, which registers a one-shot messenger
 * handler and then navigates to an edit or picker page. The list that page sends back is applied
 * by HandleSettingSelectionItemsChanged to both the row and _user, and it raises the dirty flags.
 * Apply sends _user to UpdateUser, copies the flagged fields into CommonUserManager and clears the
 * flags, while Disconnect ends the local session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Maui.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using MetroLog;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate
{
    /// <summary>
    /// View model for the profile screen. The page binds its row collections and flags, and one
    /// working copy of the user collects every edit until Apply sends it.
    /// </summary>
    internal class UserProfileViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Merges the server language list with the languages the app has resources for;
        /// InitLanguages uses it.
        /// </summary>
        private readonly LanguageAggregatorHelper _languageAggregatorHelper;
        private readonly IEcosystemUserManager _ecosystemUserManager;
        private readonly IEcosystemOptionManager _optionManager;
        private readonly IEcosystemSupportZoneManager _supportZoneManager;

        /// <summary>
        /// Working copy of the profile fetched in InitUser. Edits change it in place and Apply
        /// sends it whole to UpdateUser. It stays null until InitUser succeeds, which is why InitUI
        /// returns early without it.
        /// </summary>
        private Ecosystem.Common.Domain.User.User _user;

        /// <summary>
        /// Display name of the country marked selected in _countryList, or "Unknown". InitCountries
        /// sets it and InitUI shows it in the country row.
        /// </summary>
        private string _selectedCountryName;

        /// <summary>
        /// Domain unit systems and languages are kept here because a picker choice carries only a
        /// name or code. HandleSettingSelectionItemsChanged maps that choice back to the object it
        /// assigns to _user.
        /// </summary>
        private List<Ecosystem.Common.Domain.App.UnitSystem> _unitsFromEcosystem;
        private List<Ecosystem.Common.Domain.App.Language> _languages;

        /// <summary>
        /// True once an edit or picker page has changed _user and Apply has not yet run; CanRefresh
        /// and Previous warn before discarding. The next three flags choose which local settings
        /// Apply copies into CommonUserManager.
        /// </summary>
        private bool _updateInProgress;
        private bool _languageOrUnitIsUpdated;
        private bool _firstNameUpdated;
        private bool _countryUpdated;
        private bool _loadingInProgress;
        private bool _mainStackLayoutVisible;
        private bool _applyButtonEnabled;

        private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(UserProfileViewModel));

        #endregion

        #region Properties

        #region DATA

        /// <summary>
        /// Picker lists built on each InitData and passed as ListValues to
        /// AccountSettingSelectionPage. HandleSettingSelectionItemsChanged moves their IsSelected
        /// marks so that a picker opened again shows the current choice.
        /// </summary>
        private List<ListPickerItemModel> _languageList { get; set; }
        private List<ListPickerItemModel> _unitList { get; set; }
        private List<ListPickerItemModel> _countryList { get; set; }

        #endregion

        #region UI
        /// <summary>
        /// True from the start of fetching until InitData finishes or LoadingError takes over.
        /// </summary>
        public bool LoadingInProgress
        {
            get => _loadingInProgress;
            set => SetProperty(ref _loadingInProgress, value);
        }

        /// <summary>
        /// Set true only after every fetch has succeeded, so a failed load never shows partial
        /// rows.
        /// </summary>
        public bool MainStackLayoutVisible
        {
            get => _mainStackLayoutVisible;
            set => SetProperty(ref _mainStackLayoutVisible, value);
        }

        public bool ApplyButtonEnabled
        {
            get => _applyButtonEnabled;
            set => SetProperty(ref _applyButtonEnabled, value);
        }

        /// <summary>
        /// InitUI replaces each section wholesale. Later edits only change the SideText of an
        /// existing row, found by its Parameter.
        /// </summary>
        private ObservableRangeCollection<ConfigurationListItem> _identitySection;
        public ObservableRangeCollection<ConfigurationListItem> IdentitySection
        {
            get { return _identitySection; }
            set
            {
                SetProperty(ref _identitySection, value);
            }
        }

        private ObservableRangeCollection<ConfigurationListItem> _contactSection;
        public ObservableRangeCollection<ConfigurationListItem> ContactSection
        {
            get { return _contactSection; }
            set
            {
                SetProperty(ref _contactSection, value);
            }
        }

        private ObservableRangeCollection<ConfigurationListItem> _locationSection;
        public ObservableRangeCollection<ConfigurationListItem> LocationSection
        {
            get { return _locationSection; }
            set
            {
                SetProperty(ref _locationSection, value);
            }
        }

        /// <summary>
        /// Row the user tapped. HandleSelectedItemAction reads it, and the messenger handler reads
        /// it again when the edit page replies.
        /// </summary>
        private ConfigurationListItem _selectedSettingItem;
        public ConfigurationListItem SelectedSettingItem
        {
            get => _selectedSettingItem;
            set => SetProperty(ref _selectedSettingItem, value);
        }
        #endregion

        #region Commands

        public AsyncCommand DisconnectCommand { get; set; }
        public AsyncCommand ApplyCommand { get; set; }
        public AsyncCommand DeleteProfileCommand { get; set; }
        public AsyncCommand ChangePasswordCommand { get; set; }
        public AsyncCommand PreviousCommand { get; set; }

        #endregion
        #endregion

        #region Events

        /// <summary>
        /// Raised after a successful Apply, before the success snack bar and before any forced
        /// disconnect.
        /// </summary>
        public event EventHandler UpdateCompleted;

        #endregion

        #region Ctor

        /// <summary>
        /// Only wires dependencies and commands; nothing loads until InitData is called.
        /// </summary>
        public UserProfileViewModel(IEcosystemUserManager ecosystemUserManager, IEcosystemOptionManager ecosystemOptionManager, LanguageAggregatorHelper languageAggregatorHelper, IEcosystemSupportZoneManager supportZoneManager)
        {
            _ecosystemUserManager = ecosystemUserManager;
            _optionManager = ecosystemOptionManager;
            _languageAggregatorHelper = languageAggregatorHelper;
            _supportZoneManager = supportZoneManager;

            DisconnectCommand = new AsyncCommand(DisconnectAction);
            ApplyCommand = new AsyncCommand(Apply);
            DeleteProfileCommand = new AsyncCommand(DeleteProfile);
            ChangePasswordCommand = new AsyncCommand(ChangePassword);
            PreviousCommand = new AsyncCommand(Previous);
        }
        #endregion

        #region Data

        /// <summary>
        /// Builds the three row sections from _user and _selectedCountryName, so it must run after
        /// InitUser and InitCountries; without a user it leaves the sections untouched. The units
        /// row shows the meters text only when the unit system name is exactly "Metric", and the
        /// inches text otherwise.
        /// </summary>
        public void InitUI()
        {
            if (_user == null)
            {
                return;
            }

            IdentitySection =
                new ObservableRangeCollection<ConfigurationListItem>
                {
                    new ConfigurationListItem { Parameter = UserProfileSettingsType.Firstname, Text = CommonResources.ACCOUNT_FIRST_NAME, SideText = _user.Firstname },
                    new ConfigurationListItem { Parameter = UserProfileSettingsType.Lastname, Text = CommonResources.ACCOUNT_LAST_NAME, SideText = _user.Lastname },
                    new ConfigurationListItem { Parameter = UserProfileSettingsType.Company, Text = CommonResources.ACCOUNT_COMPANY, SideText = _user.Company }
                };

            ContactSection =
                new ObservableRangeCollection<ConfigurationListItem>
                {
                    new ConfigurationListItem { Parameter = UserProfileSettingsType.Email, Text = CommonResources.ACCOUNT_EMAIL_ADDRESS, SideText = _user.Email },
                    new ConfigurationListItem { Parameter = UserProfileSettingsType.Phone, Text = CommonResources.ACCOUNT_PHONE_NUMBER, SideText = _user.Phone }
                };


            LocationSection =
                new ObservableRangeCollection<ConfigurationListItem>
                {
                    new ConfigurationListItem { Parameter = UserProfileSettingsType.Country, Text = CommonResources.ACCOUNT_COUNTRY, SideText = _selectedCountryName },

                    new ConfigurationListItem { Parameter = UserProfileSettingsType.Language, Text = CommonResources.ACCOUNT_LANGUAGE, SideText = _user.Language.Name },

                    new ConfigurationListItem { Parameter = UserProfileSettingsType.Units, Text = CommonResources.ACCOUNT_UNIT, SideText = _user.UnitSystem.Name == "Metric" ? CommonResources.ACCOUNT_UNIT_METERS : CommonResources.ACCOUNT_UNIT_INCHES }
                };

        }

        /// <summary>
        /// Entry point for loading the screen. It resets the dirty flags so a reload starts with no
        /// pending changes, then runs the four fetches in order. The first fetch that fails stops
        /// the chain and hands over to LoadingError, which may call InitData again.
        /// </summary>
        public async Task InitData()
        {
            _updateInProgress = false;
            _languageOrUnitIsUpdated = false;
            _firstNameUpdated = false;
            _countryUpdated = false;

            // The popup is awaited before leaving, so the page closes only after the user
            // dismisses the no-connection message.
            if (!ConnectivityHandler.IsInternetAvailable())
            {
                _ = await PopupGenerator.Show(new MessagePopup(CommonResources.POPUP_NO_INTERNET_MESSAGE, EnumAlertLevel.Error.ToString(), true, CommonResources.GENERAL_OK, "", CommonResources.POPUP_NO_INTERNET_TITLE, "no_internet_icon"));
                GoToPreviousPage();
                return;
            }

            LoadingInProgress = true;

            // The user must load first: InitLanguages, InitUnits and InitCountries all read _user
            // to mark the current choice.
            if (!await InitUser())
            {
                LoadingError();
                return;
            }

            if (!await InitLanguages())
            {
                LoadingError();
                return;
            }

            if (!await InitUnits())
            {
                LoadingError();
                return;
            }

            if (!await InitCountries())
            {
                LoadingError();
                return;
            }

            InitUI();

            MainStackLayoutVisible = true;

            LoadingInProgress = false;
        }

        /// <summary>
        /// Returns true at once when no edit is pending. Otherwise it returns the result of the
        /// lose-data warning, so the caller decides whether to reload over unsaved edits.
        /// </summary>
        public async Task<bool> CanRefresh()
        {
            if (!_updateInProgress)
            {
                return true;
            }

            return await PopupGenerator.Show(
                new MessagePopup(CommonResources.USER_PROFILE_LOSE_DATA, EnumAlertLevel.Warning.ToString(),
                    false, CommonResources.GENERAL_OK, CommonResources.GENERAL_CANCEL, CommonResources.USER_PROFILE_TITLE));
        }
        #region private
        /// <summary>
        /// Reads the locally stored session, sets its token on the user manager, then fetches the
        /// full profile by email. With no session or a blank email it fails without any network
        /// call.
        /// </summary>
        private async Task<bool> InitUser()
        {
            UserInfo userInformation = CommonUserManager.GetUserInfo();

            if (userInformation == null || string.IsNullOrWhiteSpace(userInformation.Email))
            {
                return false;
            }
            _ecosystemUserManager.SetUserToken(userInformation.Token);
            CalvinixReportWithData<Ecosystem.Common.Domain.User.User> reportEcosystemUser = await _ecosystemUserManager.GetUser(userInformation.Email);

            if (reportEcosystemUser.Status != CalvinixReportStatus.Success)
            {
                return false;
            }
            // The object is stored before the adjustments below because they edit it in place. A
            // null CountryIsoCode is replaced with "BE", so the country picker and Apply always
            // have a code to work with.
            _user = reportEcosystemUser.Data;

            //MandatoryCountryIsoCodeSet
            if (_user.CountryIsoCode == null)
                _user.CountryIsoCode = "BE";

            //Useless to transmit
            _user.Password = "Anything";
            // Roles and Apps are cleared and Password is overwritten just above, so the object
            // Apply later sends carries none of the fetched values for them.
            _user.Roles = null;
            _user.Apps = null;

            return true;
        }

        /// <summary>
        /// Builds the unit picker from the server list. Each item shows a localized label but keeps
        /// the server name as Value, and it is selected when that name matches the user's unit
        /// system, ignoring case.
        /// </summary>
        private async Task<bool> InitUnits()
        {
            CalvinixReportWithData<List<Ecosystem.Common.Domain.App.UnitSystem>> reportEcosystemUnits = await _optionManager.GetSystemUnits();

            if (reportEcosystemUnits.Status != CalvinixReportStatus.Success)
            {
                return false;
            }

            _unitsFromEcosystem = reportEcosystemUnits.Data;

            _unitList = new List<ListPickerItemModel>();

            foreach (Ecosystem.Common.Domain.App.UnitSystem ecosystemUnit in reportEcosystemUnits.Data)
            {
                // Only names equal to metric or imperial, ignoring case, produce an item; any
                // other unit system is skipped. For example, a server name "METRIC" lowers to
                // "metric", gets the meters label and keeps Value "METRIC".
                switch (ecosystemUnit.Name.ToLower())
                {
                    case "metric":
                        {
                            _unitList.Add(
                                new ListPickerItemModel
                                {
                                    Name = CommonResources.ACCOUNT_UNIT_METERS,
                                    Value = ecosystemUnit.Name,
                                    IsSelected = string.Equals(_user.UnitSystem.Name, ecosystemUnit.Name, StringComparison.CurrentCultureIgnoreCase)
                                });

                            continue;
                        }

                    case "imperial":
                        {
                            _unitList.Add(
                                new ListPickerItemModel
                                {
                                    Name = CommonResources.ACCOUNT_UNIT_INCHES,
                                    Value = ecosystemUnit.Name,
                                    IsSelected = string.Equals(_user.UnitSystem.Name, ecosystemUnit.Name, StringComparison.CurrentCultureIgnoreCase)
                                });

                            continue;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the language picker from the helper's merged list. The entry whose Code matches
        /// the user's language code, ignoring case, is selected.
        /// </summary>
        private async Task<bool> InitLanguages()
        {
            CalvinixReportWithData<List<Ecosystem.Common.Domain.App.Language>> reportEcosystemLanguages = await _optionManager.GetLanguages();

            if (reportEcosystemLanguages.Status != CalvinixReportStatus.Success)
            {
                return false;
            }

            List<Ecosystem.Common.Domain.App.Language> languagesUniongEcosystemAndResx = _languageAggregatorHelper.ManageLanguageBetweenEcosystemAndResx(reportEcosystemLanguages.Data);

            _languages = languagesUniongEcosystemAndResx;

            List<ListPickerItemModel> languages = new List<ListPickerItemModel>();

            foreach (Ecosystem.Common.Domain.App.Language languageEcosystem in _languages)
            {
                languages.Add(
                    new ListPickerItemModel
                    {
                        Name = languageEcosystem.Name,
                        Value = languageEcosystem.Code,
                        IsSelected = string.Equals(_user.Language.Code, languageEcosystem.Code, StringComparison.CurrentCultureIgnoreCase)
                    });
            }

            // When the user's language is not in the merged list, the entry whose Value exactly
            // equals DefaultConfiguration.DefaultLanguage is selected. Failing that, the first
            // entry is selected, so the picker opens with one item marked.
            if (!languages.Any(x => x.IsSelected))
            {
                var selectedLanguageDefault = languages.SingleOrDefault(x => (string)x.Value == DefaultConfiguration.DefaultLanguage);
                if (selectedLanguageDefault == null)
                {
                    languages[0].IsSelected = true;
                }
                else
                {
                    selectedLanguageDefault.IsSelected = true;
                }
            }

            _languageList = languages;

            return true;
        }

        /// <summary>
        /// Country picker items show EnglishName, carry IsoCode as Value and are sorted by name.
        /// Selection compares against CountryIsoCode when it is set and against Country otherwise,
        /// ignoring case in both cases.
        /// </summary>
        private async Task<bool> InitCountries()
        {
            CalvinixReportWithData<List<Ecosystem.Common.Domain.App.Country>> reportEcosystemCountries = await _optionManager.GetCountries();

            if (reportEcosystemCountries.Status != CalvinixReportStatus.Success)
            {
                return false;
            }

            _countryList = new List<ListPickerItemModel>();

            var countries = reportEcosystemCountries.Data.Select(x => new ListPickerItemModel
            {
                Name = x.EnglishName,
                Value = x.IsoCode,
                IsSelected = _user.CountryIsoCode == null ? string.Equals(x.IsoCode, _user.Country, StringComparison.CurrentCultureIgnoreCase) : string.Equals(x.IsoCode, _user.CountryIsoCode, StringComparison.CurrentCultureIgnoreCase),
            }).OrderBy(x => x.Name);

            _countryList.AddRange(countries);

            // Takes the first selected item's name, or "Unknown" when no code matched; InitUI
            // shows this text.
            _selectedCountryName = _countryList.FirstOrDefault(x => x.IsSelected)?.Name ?? "Unknown";

            return true;
        }

        /// <summary>
        /// Runs after a failed fetch: it hides the spinner and offers retry or cancel. Retry reruns
        /// the whole of InitData, starting from the user fetch, and cancel leaves the page. Because
        /// it is async void, InitData returns without waiting for the user's answer.
        /// </summary>
        private async void LoadingError()
        {
            LoadingInProgress = false;

            bool res = await PopupGenerator.Show(new MessagePopup(CommonResources.USER_PROFILE_CANT_RETRIEVE_DATA, EnumAlertLevel.Warning.ToString(),
                false, CommonResources.GENERAL_RETRY, CommonResources.GENERAL_CANCEL, CommonResources.USER_PROFILE_TITLE));

            if (res)
            {
                await InitData();
            }
            else
            {
                GoToPreviousPage();
            }
        }
        #endregion
        #endregion


        #region Commands 

        #region DisconnectionCommand

        /// <summary>
        /// Command handler; it always asks for confirmation first.
        /// </summary>
        private async Task DisconnectAction()
        {
            await Disconnect(askUser: true);
        }

        /// <summary>
        /// Clears the stored session and, only if that succeeds, runs the optional app-level
        /// DisconnectionAction hook. Apply (after an email change) and DeleteProfile pass askUser
        /// false because the user has already confirmed.
        /// </summary>
        private async Task Disconnect(bool askUser = true)
        {
            if (askUser)
            {
                bool proceedQuery = await PopupGenerator.Show(
                    new MessagePopup(
                        CommonResources.USER_PROFILE_DISCONNECTION_CONFIRMATION,
                        EnumAlertLevel.Warning.ToString(),
                        false,
                        CommonResources.GENERAL_CONFIRM,
                        CommonResources.GENERAL_CANCEL,
                        CommonResources.USER_PROFILE_TITLE));

                if (!proceedQuery)
                {
                    return;
                }
            }

            // If clearing fails, the hook does not run and the user stays signed in locally.
            bool clearStatus = CommonUserManager.ClearUserInfo();

            if (!clearStatus)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }

            if (ConfigurationHelper.DisconnectionAction != null)
            {
                await ConfigurationHelper.DisconnectionAction();
            }
        }

        #endregion

        #region ApplyCommand

        /// <summary>
        /// Saves the working copy. It starts the email change if one is pending, warns about
        /// language or unit changes, then sends UpdateUser under a loader. Next it copies the
        /// flagged fields into CommonUserManager, clears the flags and sends notifications, and it
        /// signs out if the email changed. A failing server step returns early with the flags still
        /// set, so the edits stay pending for another try.
        /// </summary>
        private async Task Apply()
        {
            bool disconnectionNeeded = false;

            // NewEmail is set only by the email edit result, and entering the current address
            // again does not count as a change.
            if (_user.NewEmail != null && _user.NewEmail != _user.Email)
            {
                //Disconnection is needed here
                await PopupGenerator.Show(new MessagePopup(CommonResources.ACCOUNT_EDIT_EMAIL_MESSAGE, EnumAlertLevel.Info.ToString(), false, CommonResources.GENERAL_UNDERSTAND, "", CommonResources.ACCOUNT_EDIT_EMAIL_MESSAGE_TITLE));

                disconnectionNeeded = true;

                // The reset-email process starts before UpdateUser. If it fails, whether because
                // the address is taken or for another status, no profile fields are sent.
                CalvinixReport reportEcosystemResetEmail = await _ecosystemUserManager.StartResetEmailProcess(_user.NewEmail);

                if (reportEcosystemResetEmail.Status != CalvinixReportStatus.Success)
                {
                    if (reportEcosystemResetEmail.Status == CalvinixReportStatus.EmailAlreadyUsed)
                    {
                        await PopupGenerator.Show(new MessagePopup(CommonResources.ACCOUNT_CREATION_ERROR_EMAIL_ALREADY_USED, EnumAlertLevel.Error.ToString(), true, CommonResources.GENERAL_OK));
                    }
                    else
                    {
                        _logger.Error($"Can't start reset email process - status [{reportEcosystemResetEmail.Status}]");
                        SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                    }

                    return;
                }
            }

            // The popup only informs and does not cancel the save.
            if (_languageOrUnitIsUpdated)
            {
                await PopupGenerator.Show(new MessagePopup(CommonResources.USER_PROFILE_UNITS_LANGUAGE_UPDATED, EnumAlertLevel.Info.ToString(), true, CommonResources.GENERAL_OK));
            }

            LoaderPopupPage loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
            // Not awaited, so UpdateUser runs while the loader is on screen; each exit path below
            // closes it.
            Shell.Current.ShowPopupAsync(loader);

            CalvinixReport reportEcosystemUpdateUser = await _ecosystemUserManager.UpdateUser(_user);

            if (reportEcosystemUpdateUser.Status != CalvinixReportStatus.Success)
            {
                loader.Close();
                if (reportEcosystemUpdateUser.Status == CalvinixReportStatus.EmailAlreadyUsed)
                {
                    await PopupGenerator.Show(new MessagePopup(CommonResources.ACCOUNT_CREATION_ERROR_EMAIL_ALREADY_USED, EnumAlertLevel.Error.ToString(), true, CommonResources.GENERAL_OK));
                }
                else
                {
                    _logger.Error($"Can't update user profile - status [{reportEcosystemUpdateUser.Status}]");
                    SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                }

                return;
            }

            // Only first name, language, units and country are copied locally. Last name, company
            // and phone are saved only through UpdateUser.
            if (_firstNameUpdated)
            {
                CommonUserManager.UpdateFirstName(_user.Firstname);
            }

            if (_languageOrUnitIsUpdated)
            {
                CommonUserManager.UpdateLanguage(_user.Language.Code);
                // Enum.Parse with ignoreCase maps the unit system name to the UserUnitsSystem
                // member of the same name, regardless of letter case.
                CommonUserManager.UpdateUnitsSystem((UserUnitsSystem)Enum.Parse(typeof(UserUnitsSystem), _user.UnitSystem.Name, true));
            }

            if (_countryUpdated)
            {
                CommonUserManager.UpdateCountryCode(_user.CountryIsoCode);
                // The support zone is fetched again for the new country. If that call fails, the
                // stored support zone keeps its previous value and the save still counts as
                // successful.
                CalvinixReportWithData<Ecosystem.Common.Domain.App.SupportZoneInfo> reportEcosystemSupportZone = await _supportZoneManager.GetSupportZoneInfo(_user.CountryIsoCode);
                if (reportEcosystemSupportZone.Status == CalvinixReportStatus.Success)
                {
                    _user.SupportZoneInfo = reportEcosystemSupportZone.Data;
                    CommonUserManager.UpdateSupportZone(_user.SupportZoneInfo);
                }
            }

            // The flags are reset only here, after UpdateUser has succeeded.
            _updateInProgress = false;
            _languageOrUnitIsUpdated = false;
            _firstNameUpdated = false;
            _countryUpdated = false;
            loader.Close();

            UpdateCompleted?.Invoke(this, EventArgs.Empty);

            SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);

            // Once the email change is under way, the session ends without a second prompt because
            // the user has already seen the email message.
            if (disconnectionNeeded)
            {
                await Disconnect(false);
            }
        }

        #endregion

        #region DeleteProfile

        /// <summary>
        /// Asks for confirmation, then deletes the account by its current Email rather than
        /// NewEmail. On success it ends the local session without asking again; on failure the
        /// session is kept.
        /// </summary>
        private async Task DeleteProfile()
        {
            bool proceedQuery = await PopupGenerator.Show(
                new MessagePopup(
                    CommonResources.USER_PROFILE_DELETE_CONFIRMATION,
                    EnumAlertLevel.Warning.ToString(),
                    false,
                    CommonResources.GENERAL_CONFIRM,
                    CommonResources.GENERAL_CANCEL,
                    CommonResources.USER_PROFILE_TITLE));

            if (!proceedQuery)
            {
                return;
            }

            CalvinixReport reportEcosystemDeleteUser = await _ecosystemUserManager.DeleteUser(_user.Email);

            if (reportEcosystemDeleteUser.Status != CalvinixReportStatus.Success)
            {
                _logger.Error($"Can't delete user profile - status [{reportEcosystemDeleteUser.Status}]");
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }

            await Disconnect(false);
        }
        #endregion

        #region HandleSelectedItemCommand

        /// <summary>
        /// Opens the editor for the tapped row. A messenger handler for
        /// List&lt;ListPickerItemModel&gt; is set up before navigating so that the edit or picker
        /// page can send its result back here.
        /// </summary>
        public async Task HandleSelectedItemAction()
        {
            if (SelectedSettingItem == null)
            {
                return;
            }

            // Any earlier handler is removed first so only one is registered for this view model.
            // The handler removes itself after the first message, so each navigation applies at
            // most one result.
            WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);

            WeakReferenceMessenger.Default.Register<List<ListPickerItemModel>>(this,
                (m, e) =>
                {
                    List<ListPickerItemModel> selectedItems =
                        e.Where(item => item.IsSelected).ToList();

                    // SelectedSettingItem is read when the message arrives, not when the handler
                    // is registered.
                    HandleSettingSelectionItemsChanged(selectedItems, SelectedSettingItem);

                    WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
                });

            switch (SelectedSettingItem.Parameter)
            {
                // First name, last name and company all use EditDataPage, receiving the current
                // text and a localized title as navigation parameters.
                case UserProfileSettingsType.Firstname:
                    {
                        Dictionary<string, object> dataFirstname =
                            new Dictionary<string, object>
                            {
                                { "CurrentValue", SelectedSettingItem.SideText },
                                { "Title", CommonResources.ACCOUNT_EDIT_FIRSTNAME }
                            };

                        await Shell.Current.GoToAsync("EditDataPage?&NavigationTitle=" + SelectedSettingItem.Text, dataFirstname);

                        break;
                    }

                case UserProfileSettingsType.Lastname:
                    {
                        Dictionary<string, object> dataLastname =
                            new Dictionary<string, object>
                            {
                                { "CurrentValue", SelectedSettingItem.SideText },
                                { "Title", CommonResources.ACCOUNT_EDIT_LASTNAME }
                            };

                        await Shell.Current.GoToAsync("EditDataPage?&NavigationTitle=" + SelectedSettingItem.Text, dataLastname);

                        break;
                    }

                case UserProfileSettingsType.Company:
                    {
                        Dictionary<string, object> dataCompany =
                            new Dictionary<string, object>
                            {
                                { "CurrentValue", SelectedSettingItem.SideText },
                                { "Title", CommonResources.ACCOUNT_EDIT_COMPANY }
                            };

                        await Shell.Current.GoToAsync("EditDataPage?&NavigationTitle=" + SelectedSettingItem.Text, dataCompany);

                        break;
                    }
                case UserProfileSettingsType.Phone:
                    {
                        // The phone's country code comes from the user's "PhoneCountryCode"
                        // parameter and defaults to "BE".
                        string phoneCountryCode = _user.Parameters?.FirstOrDefault(x => x.Name == "PhoneCountryCode")?.Value ?? "BE";

                        string numberWithoutCountryCode;

                        // Strips the leading "+" and the country's first dial code before the
                        // number is shown for editing. For example, with a two-character dial code
                        // and Phone "+12345678", three characters are removed, leaving "345678".
                        // The number stays whole when it is empty, when the code is unknown or has
                        // no dial codes, or when Phone is shorter than the dial code plus one.
                        if (string.IsNullOrEmpty(_user.Phone) || ISO3166.FromAlpha2(phoneCountryCode) == null || ISO3166.FromAlpha2(phoneCountryCode).DialCodes == null || _user.Phone.Length < ISO3166.FromAlpha2(phoneCountryCode).DialCodes[0].Length + 1)
                        {
                            numberWithoutCountryCode = _user.Phone;
                        }
                        else
                        {
                            numberWithoutCountryCode = _user.Phone.Remove(0, ISO3166.FromAlpha2(phoneCountryCode).DialCodes[0].Length + 1);
                        }

                        // Values go as query parameters, and only the title is escaped.
                        await Shell.Current.GoToAsync($"EditPhonePage?&NavigationTitle={Uri.EscapeDataString(SelectedSettingItem.Text)}&CountryCode={phoneCountryCode}&PhoneNumber={numberWithoutCountryCode}");

                        break;
                    }

                // The country picker opens with the selection first and a search bar. Language and
                // units use the same page with its default options.
                case UserProfileSettingsType.Country:
                    Dictionary<string, object> dataCountryList =
                            new Dictionary<string, object>
                            {
                                { "ListValues", _countryList }
                            };
                    await Shell.Current.GoToAsync($"AccountSettingSelectionPage?NavigationTitle={Uri.EscapeDataString(SelectedSettingItem.Text)}&SelectionFirst=true&IsSearchBarVisible=true", dataCountryList);
                    break;

                case UserProfileSettingsType.Language:
                    Dictionary<string, object> dataLanguageList =
                            new Dictionary<string, object>
                            {
                                { "ListValues", _languageList }
                            };
                    await Shell.Current.GoToAsync($"AccountSettingSelectionPage?NavigationTitle={Uri.EscapeDataString(SelectedSettingItem.Text)}", dataLanguageList);
                    break;

                case UserProfileSettingsType.Units:
                    Dictionary<string, object> dataUnitList =
                            new Dictionary<string, object>
                            {
                                { "ListValues", _unitList }
                            };
                    await Shell.Current.GoToAsync($"AccountSettingSelectionPage?NavigationTitle={Uri.EscapeDataString(SelectedSettingItem.Text)}", dataUnitList);

                    break;
                // Passes the address currently shown; the reply is stored as NewEmail, not Email.
                case UserProfileSettingsType.Email:
                    Dictionary<string, object> data =
                        new Dictionary<string, object>
                        {
                            { "CurrentValue", SelectedSettingItem.SideText }
                        };

                    await Shell.Current.GoToAsync($"EditMailPage?NavigationTitle={Uri.EscapeDataString(SelectedSettingItem.Text)}", data);
                    break;
            }
        }

        /// <summary>
        /// Applies the first item of the list sent back by an edit or picker page to the matching
        /// row's SideText and to _user, and sets the flag Apply needs. A null or empty list changes
        /// nothing, not even _updateInProgress. For text, email, phone, country, language and
        /// units, Value is cast to string.
        /// </summary>
        private void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting)
        {
            if (selectedItems == null || selectedItems.Count == 0)
            {
                return;
            }

            object updatedValue = selectedItems[0].Value;

            switch (selectedSetting.Parameter)
            {
                case UserProfileSettingsType.Firstname:

                    {
                        IdentitySection
                            .Single(x => (UserProfileSettingsType)x.Parameter == UserProfileSettingsType.Firstname)
                            .SideText = (string)updatedValue;

                        _user.Firstname = (string)updatedValue;

                        _firstNameUpdated = true;

                        break;
                    }

                case UserProfileSettingsType.Lastname:

                    {
                        IdentitySection
                            .Single(x => (UserProfileSettingsType)x.Parameter == UserProfileSettingsType.Lastname)
                            .SideText = (string)updatedValue;

                        _user.Lastname = (string)updatedValue;

                        break;
                    }

                case UserProfileSettingsType.Company:
                    {

                        IdentitySection
                            .Single(x => (UserProfileSettingsType)x.Parameter == UserProfileSettingsType.Company)
                            .SideText = (string)updatedValue;

                        _user.Company = (string)updatedValue;

                        break;
                    }

                case UserProfileSettingsType.Email:
                    {
                        ContactSection
                            .Single(x => (UserProfileSettingsType)x.Parameter == UserProfileSettingsType.Email)
                            .SideText = (string)updatedValue;

                        // Storing it in NewEmail lets Apply detect the change and start the
                        // reset-email process. Email keeps the address that GetUser and DeleteUser
                        // use.
                        _user.NewEmail = (string)updatedValue;

                        break;
                    }

                case UserProfileSettingsType.Phone:
                    {
                        // A missing leading plus is added, so "3312345" becomes "+3312345". This
                        // matches the format that the phone branch of HandleSelectedItemAction
                        // strips.
                        string phoneNumber = (string)updatedValue;

                        if (!phoneNumber.StartsWith("+"))
                        {
                            phoneNumber = "+" + phoneNumber;
                        }

                        ContactSection
                            .Single(x => (UserProfileSettingsType)x.Parameter == UserProfileSettingsType.Phone)
                            .SideText = phoneNumber;

                        _user.Phone = phoneNumber;

                        // The item's Image carries the phone country code. It is stored as the
                        // "PhoneCountryCode" parameter, creating the Parameters list and the entry
                        // when absent, so the next phone edit starts from it.
                        _user.Parameters ??= new List<Ecosystem.Common.Domain.App.Parameter>();

                        Ecosystem.Common.Domain.App.Parameter iso3166Parameter = _user.Parameters.FirstOrDefault(x => x.Name == "PhoneCountryCode");

                        if (iso3166Parameter == null)
                        {
                            _user.Parameters.Add(new Ecosystem.Common.Domain.App.Parameter()
                            {
                                Name = "PhoneCountryCode",
                                Value = selectedItems[0].Image,
                                DataType = "string"
                            });
                        }
                        else
                        {
                            iso3166Parameter.Value = selectedItems[0].Image;
                        }

                        break;
                    }

                case UserProfileSettingsType.Country:
                    {
                        LocationSection
                            .Single(x => (UserProfileSettingsType)x.Parameter == UserProfileSettingsType.Country)
                            .SideText = selectedItems[0].Name;

                        // The row shows the display name while _user gets the code from Value.
                        // SetSelection then moves the picker mark to that code.
                        _user.CountryIsoCode = (string)updatedValue;

                        _countryUpdated = true;

                        SetSelection(_countryList, _user.CountryIsoCode);

                        break;
                    }

                case UserProfileSettingsType.Language:
                    {
                        LocationSection
                            .Single(x => (UserProfileSettingsType)x.Parameter == UserProfileSettingsType.Language)
                            .SideText = selectedItems[0].Name;

                        // Clears every mark, then marks the entry whose Value equals the choice;
                        // Single throws if none or several match.
                        _languageList.ForEach(x => x.IsSelected = false);

                        _languageList.Single(
                                x => (string)x.Value == (string)selectedItems[0].Value)
                                .IsSelected = true;

                        // Assigns the merged-list language with the chosen code, and the flag
                        // makes Apply store the code locally.
                        _user.Language = _languages.Single(x => x.Code == (string)updatedValue);

                        _languageOrUnitIsUpdated = true;

                        break;
                    }

                case UserProfileSettingsType.Units:
                    {
                        LocationSection
                            .Single(x => (UserProfileSettingsType)x.Parameter == UserProfileSettingsType.Units)
                            .SideText = selectedItems[0].Name;

                        _unitList.ForEach(x => x.IsSelected = false);

                        // The unit picker mark is moved by comparing display names, ignoring case,
                        // while the unit system itself is looked up by the server name carried in
                        // Value.
                        _unitList.Single(
                                x => x.Name.ToLower() == selectedItems[0].Name.ToLower())
                                .IsSelected = true;

                        _user.UnitSystem = _unitsFromEcosystem.Single(x => x.Name.ToLower() == ((string)updatedValue).ToLower());

                        _languageOrUnitIsUpdated = true;

                        break;
                    }
            }

            // Reached for every non-empty result, even when the value equals the previous one.
            _updateInProgress = true;
        }

        /// <summary>
        /// Marks exactly the items whose Value, as a string, equals selectedItem and clears the
        /// rest; with a null selectedItem none is marked.
        /// </summary>
        private void SetSelection(List<ListPickerItemModel> itemList, string selectedItem)
        {
            foreach (var item in itemList)
            {
                item.IsSelected = selectedItem == item.Value.ToString();
            }
        }
        #endregion

        #region ChangePasswordCommand

        /// <summary>
        /// Navigates to the password page with a localized title; no messenger handler is
        /// registered for it here.
        /// </summary>
        private async Task ChangePassword()
        {
            await Shell.Current.GoToAsync($"EditPasswordPage?NavigationTitle={Uri.EscapeDataString(CommonResources.PROFILE_CHANGE_PASSWORD)}");
        }

        #endregion

        #region PreviousCommand

        /// <summary>
        /// Leaves at once when no edit is pending. Otherwise it leaves only when the warning popup
        /// returns true and stays on the page when it returns false.
        /// </summary>
        private async Task Previous()
        {
            if (!_updateInProgress)
            {
                GoToPreviousPage();
            }
            else if (await PopupGenerator.Show(
                new MessagePopup(
                    CommonResources.EDIT_CHANGE_MESSAGE_TEXT,
                    EnumAlertLevel.Warning.ToString(),
                    false,
                    CommonResources.GENERAL_GO_BACK,
                    CommonResources.GENERAL_DISCARD,
                    CommonResources.EDIT_CHANGE_MESSAGE_TITLE)))
            {
                GoToPreviousPage();
            }
        }

        #endregion

        #endregion

        #region Utils

        /// <summary>
        /// Pops one level of Shell navigation without awaiting it, so callers continue before the
        /// transition ends.
        /// </summary>
        private void GoToPreviousPage()
        {
            Shell.Current.GoToAsync("..");
        }

        #endregion
    }
}
