/*
 * Collects the contact step of account creation: the phone number with its country dial code, the
 * email, and the privacy and newsletter consents. These are written into the UserAccount received
 * as a Shell query property. A list with one entry per country dial code is built at construction
 * and handed to a phone-code picker page, whose choice comes back as a CountryPhone message
 * through WeakReferenceMessenger. Next validates the form, stores the values and parameters on the
 * account, and moves to the password page only when the email lookup reports Unknown.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using CountryData.Standard;
using MvvmHelpers.Commands;
using System.ComponentModel.DataAnnotations;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation
{
    [QueryProperty(nameof(UserAccount), nameof(UserAccount))]
    internal class NewAccountContactViewModel : NotifyPropertyChangedBase
    {
        private readonly IEcosystemUserManager _ecosystemUserManager;
        private bool _isNextButtonEnabled;
        private string _selectedPhoneCode;
        private string _countryFlag;
        private string _phoneCountryCode;
        private string _phoneNumber;
        private string _email;
        private bool _isPrivacyPolicyChecked;
        private bool _isNewsletterChecked;

        /// <summary>
        /// Must be assigned before NextCommand runs, since Next validates through it.
        /// </summary>
        public RadDataForm _dataForm { get; set; }
        public AccountModel UserAccount { get; set; }
        public bool IsNextButtonEnabled
        {
            get => _isNextButtonEnabled;
            set => UpdateValue(ref _isNextButtonEnabled, value);
        }

        public string SelectedPhoneCode
        {
            get => _selectedPhoneCode;
            set => UpdateValue(ref _selectedPhoneCode, value);
        }

        public string CountryFlag
        {
            get => _countryFlag;
            set => UpdateValue(ref _countryFlag, value);
        }

        [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
        [Display(Name = "ACCOUNT_PHONE_NUMBER", ResourceType = typeof(CommonResources))]
        public string PhoneNumber
        {
            get => _phoneNumber;
            set => UpdateValue(ref _phoneNumber, value);
        }

        [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_REQUIRED")]
        [RegularExpression(@"^[\p{L}\w\.\-]+@([\p{L}\w-]+\.)+[\p{L}\w]{2,}$", ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = "VALIDATION_INCORRECT_FORMAT")]
        [Display(Name = "ACCOUNT_EMAIL_ADDRESS", ResourceType = typeof(CommonResources))]
        public string EMail
        {
            get => _email;
            set => UpdateValue(ref _email, value);
        }

        public bool IsPrivacyPolicyChecked
        {
            get => _isPrivacyPolicyChecked;
            set
            {
                UpdateValue(ref _isPrivacyPolicyChecked, value);
                // Next is enabled exactly while the privacy policy box is checked; the other
                // fields are checked by form validation instead.
                IsNextButtonEnabled = value;
            }
        }

        public bool IsNewsletterChecked
        {
            get => _isNewsletterChecked;
            set => UpdateValue(ref _isNewsletterChecked, value);
        }

        private List<CountryPhone> _countryList { get; set; }

        public AsyncCommand NextCommand { get; set; }
        public AsyncCommand ConditionsOfUseTapCommand { get; set; }
        public AsyncCommand PrivacyPolicyTapCommand { get; set; }

        public NewAccountContactViewModel()
        {
            _ecosystemUserManager = DependencyResolver.Resolve<IEcosystemUserManager>();
            NextCommand = new AsyncCommand(Next);
            ConditionsOfUseTapCommand = new AsyncCommand(ConditionsOfUseTap);
            PrivacyPolicyTapCommand = new AsyncCommand(PrivacyPolicyTap);
            InitPhoneCodeList();
        }

        public void InitPhoneCode(string countryCode)
        {
            // Takes the first dial code of the ISO 3166 alpha-2 country, which matters for
            // countries listing several codes.
            SelectedPhoneCode = ISO3166.FromAlpha2(countryCode).DialCodes[0];
            // This is the value Next saves as the PhoneCountryCode parameter.
            _phoneCountryCode = countryCode;
        }

        public void UpdateCountryFlag(string countryCode)
        {
            // Matches the short code ignoring case under the current culture; no match clears the
            // flag to null.
            var countryData = new CountryHelper().GetCountryData().FirstOrDefault(c => string.Equals(c.CountryShortCode, countryCode, StringComparison.CurrentCultureIgnoreCase));
            if (countryData != null)
                CountryFlag = countryData.CountryFlag;
            else
                CountryFlag = null;
        }

        public void InitSelectedPhoneCode(string countryCode)
        {
            foreach (var country in _countryList)
            {
                // Both country and dial code must match, because a multi-code country has one
                // entry per code; every other entry is unselected.
                country.IsSelected = country.CountryShortName == countryCode && country.PhoneCode == SelectedPhoneCode;
            }
        }

        public void InitPhoneCodeList()
        {
            _countryList = new List<CountryPhone>();
            ISO3166.GetCollection().ToList().ForEach(country =>
            {
                // A single-code country gets one entry and a multi-code country gets one entry per
                // code, so a country with no dial code gets none.
                if (country.DialCodes.Count() == 1)
                {
                    _countryList.Add(new CountryPhone()
                    {
                        CountryName = country.Name,
                        CountryShortName = country.Alpha2,
                        PhoneCode = country.DialCodes[0],
                    });
                }
                else
                {
                    country.DialCodes.ToList().ForEach(code =>
                     {
                         _countryList.Add(new CountryPhone()
                         {
                             CountryName = country.Name,
                             CountryShortName = country.Alpha2,
                             PhoneCode = code,
                         });
                     });
                }
            });
        }

        async Task Next()
        {
            // Invalid form data leaves the page as it is, with no further feedback from this
            // method.
            if (_dataForm.ValidateChanges())
            {
                UserAccount.User.Email = EMail;
                // For example, code 33 and number 612345678 give +33612345678; Trim only strips
                // whitespace at the ends of the joined string.
                UserAccount.User.Phone = ("+" + SelectedPhoneCode + PhoneNumber).Trim();
                // Replaces any parameters already on the user; the booleans are stored with
                // bool.ToString, as True or False.
                UserAccount.User.Parameters = new()
                {
                    new()
                    {
                        Name = "PhoneCountryCode",
                        Value = _phoneCountryCode,
                        DataType = "string"
                    },
                    new()
                    {
                        Name = "PrivacyPolicyAccepted",
                        Value = IsPrivacyPolicyChecked.ToString(),
                        DataType = "boolean"
                    },
                    new()
                    {
                        Name = "Newsletter",
                        Value = IsNewsletterChecked.ToString(),
                        DataType = "boolean"
                    }
                };

                // Account fields are set before this check, so they stay on UserAccount even when
                // the email turns out to be taken.
                var result = await _ecosystemUserManager.IsUserEmailUsed(EMail);
                switch (result.Status)
                {
                    // Ok means the email is already registered, so this blocks the step.
                    case Ecosystem.Common.Domain.Report.CalvinixReportStatus.Ok:
                        await PopupGenerator.Show(new MessagePopup(CommonResources.ACCOUNT_CREATION_ERROR_EMAIL_ALREADY_USED, EnumAlertLevel.Error.ToString()));
                        break;
                    // Unknown is the status for an unused email; only then does navigation
                    // continue, carrying the same UserAccount to the password page.
                    case Ecosystem.Common.Domain.Report.CalvinixReportStatus.Unknown:
                        var queryParameters = new Dictionary<string, object>
                        {
                            { nameof(UserAccount), UserAccount }
                        };
                        await Shell.Current.GoToAsync("NewAccountPasswordPage", queryParameters);
                        break;
                    default:
                        SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                        break;
                }
            }
        }

        public async Task ConditionsOfUseTap()
        {
            // An empty or whitespace URL in the configuration makes the tap do nothing.
            if (string.IsNullOrWhiteSpace(ConfigurationHelper.ConditionsOfUseUrl))
                return;

            await Launcher.OpenAsync(ConfigurationHelper.ConditionsOfUseUrl);
        }

        public async Task PrivacyPolicyTap()
        {
            if (string.IsNullOrWhiteSpace(ConfigurationHelper.PrivacyPolicyUrl))
                return;

            await Launcher.OpenAsync(ConfigurationHelper.PrivacyPolicyUrl);
        }

        public async Task OpenPhoneCodePicker()
        {
            // Registered before navigating so the picker's reply cannot arrive with no listener.
            HandlePhoneCodeSelection();

            var queryParpameters = new Dictionary<string, object>
            {
                { "ListValues", _countryList },
            };

            // The title is escaped because it is localized text placed in a query string; the list
            // itself goes through the parameter dictionary.
            await Shell.Current.GoToAsync($"PhoneCodeSelectionPage?NavigationTitle={Uri.EscapeDataString(CommonResources.ACCOUNT_PHONE_NUMBER)}&SelectionFirst=true", queryParpameters);
        }

        private void HandlePhoneCodeSelection()
        {
            // WeakReferenceMessenger throws when the same recipient registers twice for one
            // message type, so any earlier handler is removed first.
            WeakReferenceMessenger.Default.Unregister<CountryPhone>(this);
            WeakReferenceMessenger.Default.Register<CountryPhone>(this, async (m, e) =>
            {
                var phoneCode = e;
                // Dial code, saved country code, flag and list selection are updated together so
                // they agree.
                SelectedPhoneCode = phoneCode.PhoneCode;
                _phoneCountryCode = phoneCode.CountryShortName;
                UpdateCountryFlag(phoneCode.CountryShortName);
                InitSelectedPhoneCode(phoneCode.CountryShortName);
                // Unregistering after the first message makes each picker visit apply one
                // selection, and the weak reference means the registration does not keep this view
                // model alive.
                WeakReferenceMessenger.Default.Unregister<CountryPhone>(this);
            });
        }
    }

}
