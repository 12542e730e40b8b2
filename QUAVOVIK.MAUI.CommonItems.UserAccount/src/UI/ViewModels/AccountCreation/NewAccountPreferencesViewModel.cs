/*
 * Collects the country and unit system for a new account and passes the account on to the contact
 * page. The constructor seeds defaults from the device's region and a meters entry, then builds
 * the country list, from the option service or the ISO 3166 collection, and a two-entry unit list.
 * The selection commands open a picker page with the shared list and register a one-shot handler
 * that copies the returned selected item back. Next validates the form, writes the choices into
 * UserAccount and navigates on.
 */
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.ViewModels.AccountCreation;

/// <summary>
/// UserAccount is filled from the navigation parameter of the same name, and Next forwards it under
/// that key.
/// </summary>
[QueryProperty("UserAccount", "UserAccount")]
internal class NewAccountPreferencesViewModel : NotifyPropertyChangedBase
{
    private readonly IEcosystemOptionManager _ecosystemOptionManager;
    /// <summary>
    /// Must be set before Next runs, since Next validates through it.
    /// </summary>
    public RadDataForm _dataForm { get; set; }
    public AccountModel UserAccount { get; set; }
    private List<ListPickerItemModel> _countryList { get; set; }
    private List<ListPickerItemModel> _unitList { get; set; }

    private ListPickerItemModel _selectedUnit;
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
    [Display(ResourceType = typeof(CommonResources), Name = nameof(CommonResources.ACCOUNT_UNIT))]
    public ListPickerItemModel SelectedUnit
    {
        get => _selectedUnit;
        set => UpdateValue(ref _selectedUnit, value);
    }
    /// <summary>
    /// Two-letter region code of the device, captured when the country list is built and used to
    /// preselect the matching country.
    /// </summary>
    private string _countryCode { get; set; }

    private ListPickerItemModel _selectedCountry;
    [Required(ErrorMessageResourceType = typeof(CommonResources), ErrorMessageResourceName = nameof(CommonResources.VALIDATION_REQUIRED))]
    [Display(ResourceType = typeof(CommonResources), Name = nameof(CommonResources.ACCOUNT_COUNTRY))]
    public ListPickerItemModel SelectedCountry
    {
        get => _selectedCountry;
        set => UpdateValue(ref _selectedCountry, value);
    }

    public AsyncCommand NextCommand { get; set; }
    public AsyncCommand CountryCommand { get; set; }
    public AsyncCommand UnitCommand { get; set; }

    public NewAccountPreferencesViewModel()
    {
        _ecosystemOptionManager = DependencyResolver.Resolve<IEcosystemOptionManager>();
        SelectedCountry = GetSelectedCountry();
        SelectedUnit = GetSelectedUnit();
        InitLists();

        NextCommand = new AsyncCommand(Next);
        CountryCommand = new AsyncCommand(CountrySelection);
        UnitCommand = new AsyncCommand(UnitSelection);
    }

    private void InitLists()
    {
        InitCountryList();
        InitUnitList();
    }

    private async void InitCountryList()
    {
        _countryList = new List<ListPickerItemModel>();
        _countryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
        // The method returns to the constructor at this await, so _countryList stays empty until
        // the service answers.
        var result = await _ecosystemOptionManager.GetCountries();
        // On success entries are sorted by English name and the device's country is preselected
        // with a case-insensitive match.
        if (result.Status == Ecosystem.Common.Domain.Report.CalvinixReportStatus.OK)
        {
            var list = result.Data.Select(x =>
            {
                var listPickerItemModel = new ListPickerItemModel()
                {
                    Name = x.EnglishName,
                    Value = x.IsoCode,
                    IsSelected = x.IsoCode.ToUpper() == _countryCode.ToUpper()
                };
                return listPickerItemModel;
            }).OrderBy(x => x.Name);
            _countryList.AddRange(list);
        }
        else
        {
            // The fallback keeps the collection's own order and compares codes case-sensitively.
            var countryList = ISO3166.GetCollection();
            foreach (var country in countryList)
            {
                _countryList.Add(new ListPickerItemModel()
                {
                    Name = country.Name,
                    Value = country.Alpha2,
                    IsSelected = country.Alpha2 == _countryCode
                });
            }
        }
    }

    private void InitUnitList()
    {
        _unitList = new List<ListPickerItemModel>()
        {
                new ListPickerItemModel() {Name = CommonResources.ACCOUNT_UNIT_METERS, Value = "Metric"},
                new ListPickerItemModel() {Name = CommonResources.ACCOUNT_UNIT_INCHES, Value = "Imperial"},
        };
        // The default SelectedUnit carries the meters name, so at startup the Metric entry is
        // found and marked, while SelectedUnit stays the separate default object.
        var first = _unitList.FirstOrDefault(i => i.Name == SelectedUnit.Name);
        // With no name match, the first entry becomes both the selected value and the marked item.
        if (first == null)
        {
            SelectedUnit = _unitList.First();
            SelectedUnit.IsSelected = true;
        }
        else
        {
            first.IsSelected = true;
        }
    }

    private async Task Next()
    {
        // Nothing is written and no navigation happens when the form's validation fails.
        if (_dataForm.ValidateChanges())
        {
            UserAccount.User.Country = SelectedCountry.Value.ToString();
            UserAccount.User.CountryIsoCode = SelectedCountry.Value.ToString();
            UserAccount.CountryCode = SelectedCountry.Value.ToString();
            var list = await _ecosystemOptionManager.GetSystemUnits();
            // A failed unit request shows an error and leaves the user on this page.
            if (list.Status != Ecosystem.Common.Domain.Report.CalvinixReportStatus.OK)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }
            // Compares unit names with the picked entry's Value, ignoring case; the startup
            // default has Value 0, so it matches no name and falls through to Metric.
            var unit = list.Data.FirstOrDefault(x => x.Name.ToLower() == SelectedUnit.Value?.ToString().ToLower());
            if (unit == null)
            {
                // Single needs exactly one unit named exactly Metric in the returned data,
                // otherwise it throws.
                unit = list.Data.Single(x => x.Name == "Metric");
            }
            UserAccount.User.UnitSystem = unit;
            var data = new Dictionary<string, object>()
            {
                {"UserAccount", UserAccount}
            };

            await Shell.Current.GoToAsync("NewAccountContactPage", data);
        }
    }

    private async Task CountrySelection()
    {
        var data = new Dictionary<string, object>()
        {
            {"ListValues", _countryList}
        };

        // The reply handler is registered before navigating so it is in place before any list
        // message arrives.
        HandleSettingSelection(SelectedCountry, CommonResources.ACCOUNT_COUNTRY);
        await Shell.Current.GoToAsync($"AccountSettingSelectionPage?NavigationTitle={Uri.EscapeDataString(CommonResources.ACCOUNT_COUNTRY)}&SelectionFirst=true&IsSearchBarVisible=true", data);
    }

    private async Task UnitSelection()
    {
        // If the current unit's name matches no entry, the command does nothing and no page opens.
        var item = _unitList.FirstOrDefault(i => i.Name == SelectedUnit.Name);
        if (item == null)
        {
            return;
        }
        item.IsSelected = true;
        var data = new Dictionary<string, object>()
        {
            {"ListValues", _unitList}
        };

        HandleSettingSelection(SelectedUnit, CommonResources.ACCOUNT_UNIT);
        await Shell.Current.GoToAsync($"AccountSettingSelectionPage?NavigationTitle={Uri.EscapeDataString(CommonResources.ACCOUNT_UNIT)}", data);
    }

    private ListPickerItemModel GetSelectedUnit()
    {
        return new ListPickerItemModel()
        {
            Name = CommonResources.ACCOUNT_UNIT_METERS,
            Value = 0
        };
    }

    private ListPickerItemModel GetSelectedCountry()
    {
        return new ListPickerItemModel()
        {
            Name = ISO3166.FromAlpha2(RegionInfo.CurrentRegion.TwoLetterISORegionName).Name,
            Value = RegionInfo.CurrentRegion.TwoLetterISORegionName
        };
    }

    private void HandleSettingSelection(ListPickerItemModel item, string propertyName)
    {
        // Clearing any earlier registration first avoids the exception WeakReferenceMessenger
        // throws when a recipient registers twice for the same message type.
        WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
        WeakReferenceMessenger.Default.Register<List<ListPickerItemModel>>(this, (m, e) =>
        {
            // First throws if the received list has no selected item; when several are marked, the
            // earliest wins.
            var selectedItem = e.First(x => x.IsSelected);
            // propertyName is compared with the resource titles to choose which property and list
            // receive the selection.
            if (propertyName == CommonResources.ACCOUNT_UNIT)
            {
                SelectedUnit = selectedItem;
                SetSelection(_unitList, selectedItem);
            }
            if (propertyName == CommonResources.ACCOUNT_COUNTRY)
            {
                SelectedCountry = selectedItem;
                SetSelection(_countryList, selectedItem);
            }

            // Unregistering inside the handler makes each registration handle only one message.
            WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
        });
    }

    private void SetSelection(List<ListPickerItemModel> itemList, ListPickerItemModel selectedItem)
    {
        foreach (var item in itemList)
        {
            // Every item's flag is rewritten, so only items whose Value equals the selected one
            // stay marked.
            item.IsSelected = selectedItem.Value == item.Value;
        }
    }
}
