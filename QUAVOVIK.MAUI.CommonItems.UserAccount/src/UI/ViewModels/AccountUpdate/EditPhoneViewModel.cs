/*
 * Edits a phone number as a country dial code plus a local number and hands the result back to the
 * previous page through WeakReferenceMessenger. Shell navigation supplies the title, the current
 * number and the country code, and the constructor builds a list with one entry per dial code.
 * OpenPhoneCodePicker registers a one-shot listener and opens the code selection page with that
 * list. The reply sets SelectedPhoneCode, the flag and the selected entry. ConfirmCommand
 * validates the form, sends the combined number and navigates back.
 */
using System.ComponentModel.DataAnnotations;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using CommunityToolkit.Mvvm.Messaging;
using CountryData.Standard;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountUpdate;


[QueryProperty("NavigationTitle", "NavigationTitle")]
[QueryProperty("PhoneNumber", "PhoneNumber")]
[QueryProperty("CountryCode", "CountryCode")]
internal class EditPhoneViewModel : BaseViewModel
{
    private string _navigationTitle;
    private string _countryCode;
    private string _phoneNumber;
    private string _newPhoneCountryCode;
    private string _newPhoneNumber;
    private string _countryFlag;
    private string _selectedPhoneCode;

    public RadDataForm DataForm { get; set; }

    /// <summary>
    /// Holds one CountryPhone per dial code and is passed by reference to the picker page, so
    /// IsSelected changes made here reach the same objects.
    /// </summary>
    private List<CountryPhone> _countryList { get; set; }

    public string NavigationTitle
    {
        get => _navigationTitle;
        set => SetProperty(ref _navigationTitle, value);
    }

    public string CountryCode
    {
        get => _countryCode;
        set => SetProperty(ref _countryCode, value);
    }

    /// <summary>
    /// Setting the incoming number also copies it into NewPhoneNumber, so the editable field starts
    /// with the current value while _phoneNumber keeps the original.
    /// </summary>
    public string PhoneNumber
    {
        get => _phoneNumber;
        set
        {
            NewPhoneNumber = value;
            SetProperty(ref _phoneNumber, value);
        }
    }

    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
    [Display(Name = nameof(CommonResources.ACCOUNT_PHONE_NUMBER), ResourceType = typeof(CommonResources))]
    public string NewPhoneNumber
    {
        get => _newPhoneNumber;
        set => SetProperty(ref _newPhoneNumber, value);
    }

    public string CountryFlag
    {
        get => _countryFlag;
        set => SetProperty(ref _countryFlag, value);
    }

    public string SelectedPhoneCode
    {
        get => _selectedPhoneCode;
        set => SetProperty(ref _selectedPhoneCode, value);
    }

    public AsyncCommand ConfirmCommand { get; set; }


    public EditPhoneViewModel()
    {

        ConfirmCommand = new AsyncCommand(Confirm);


        InitPhoneCodeList();
    }

    /// <summary>
    /// An entry is selected only when both its country and its dial code match, so
    /// SelectedPhoneCode must already hold the new code. Every other entry is cleared, including
    /// the same country's other codes.
    /// </summary>
    public void InitSelectedPhoneCode(string countryCode)
    {
        foreach (CountryPhone countryPhone in _countryList)
        {
            if (countryPhone.CountryShortName == countryCode && countryPhone.PhoneCode == SelectedPhoneCode)
            {
                countryPhone.IsSelected = true;
            } else
            {
                countryPhone.IsSelected = false;
            }
        }
    }

    public void InitPhoneCode(string countryCode)
    {
        // Takes the first dial code listed for the alpha-2 country.
        SelectedPhoneCode = ISO3166.FromAlpha2(countryCode).DialCodes[0];
    }

    /// <summary>
    /// A country with two dial codes yields two entries that share name and short name but differ
    /// in PhoneCode; a single-code country yields one entry.
    /// </summary>
    public void InitPhoneCodeList()
    {
        _countryList = new List<CountryPhone>();
        ISO3166.GetCollection().ToList().ForEach(country =>
        {
            if (country.DialCodes.Count() == 1)
            {
                _countryList.Add(new CountryPhone()
                {
                    CountryName = country.Name,
                    CountryShortName = country.Alpha2,
                    PhoneCode = country.DialCodes[0]
                });
            } else
            {
                country.DialCodes.ToList().ForEach(code =>
                _countryList.Add(new CountryPhone()
                {
                    CountryName = country.Name,
                    CountryShortName = country.Alpha2,
                    PhoneCode = code
                }));
            }

        });
    }

   

    private async Task Confirm()
    {
        var formValidation = DataForm.ValidateChanges();
        if (formValidation)
        {
            // Value is a plain concatenation: code "44" and number "7700" give "447700". Image
            // uses the country picked on this page and falls back to the CountryCode received on
            // navigation.
            List<ListPickerItemModel> phoneNumberPickerResponse = new List<ListPickerItemModel>() {
                new ListPickerItemModel { Name = NavigationTitle, Value = SelectedPhoneCode + NewPhoneNumber, Image = _newPhoneCountryCode ?? CountryCode, IsSelected = true },
            };

            // Any recipient registered for List<ListPickerItemModel> receives the single selected
            // item before the page pops.
            WeakReferenceMessenger.Default.Send(phoneNumberPickerResponse);

            await Shell.Current.GoToAsync("..");
        }

    }


    public void UpdateCountryFlag(string countryCode)
    {
        var countriesData = new CountryHelper().GetCountryData();
        // Compares short codes case-insensitively by lowercasing both sides.
        var matchingCountry = countriesData.FirstOrDefault(c => c.CountryShortCode.ToLower() == countryCode.ToLower());

        CountryFlag = matchingCountry.CountryFlag;
    }


    public async Task OpenPhoneCodePicker()
    {
       // The listener is registered before navigating so the picker's reply can reach it.
       HandlePhoneCodeSelection();
        var param = new Dictionary<string, object>()
        {
            { "ListValues", _countryList },
        };

        await Shell.Current.GoToAsync($"PhoneCodeSelectionPage?NavigationTitle={Uri.EscapeDataString(CommonResources.ACCOUNT_PHONE_NUMBER)}&SelectionFirst=true", param);

    }


    private void HandlePhoneCodeSelection()
    {
        // WeakReferenceMessenger throws if the same recipient registers twice for one message
        // type, so any earlier listener is removed first.
        WeakReferenceMessenger.Default.Unregister<CountryPhone>(this);

        WeakReferenceMessenger.Default.Register<CountryPhone>(this, async (m, e) =>
        {
            var phoneCodeSelectionResponse = e;

            SelectedPhoneCode = phoneCodeSelectionResponse.PhoneCode;

            UpdateCountryFlag(phoneCodeSelectionResponse.CountryShortName);
            InitSelectedPhoneCode(phoneCodeSelectionResponse.CountryShortName);

            _newPhoneCountryCode = phoneCodeSelectionResponse.CountryShortName;

            // Unregistering after the first reply means each opening of the picker handles only
            // one selection.
            WeakReferenceMessenger.Default.Unregister<CountryPhone>(this);
    
        });
    }
}
