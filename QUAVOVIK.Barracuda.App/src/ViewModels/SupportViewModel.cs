/*
 * Builds the support menu and acts on the entry the user picks, by opening a page, dialing a phone
 * number or composing an email. The constructor fills the menu, and drops the diagnostic entry
 * when no Bluetooth device is connected. InitializeSupportZones must run before the support or
 * email entries are used. It fills the zone dictionary and region list that
 * HandleSelectedItemAction reads, looking contacts up by the selected region's value. Zones come
 * from the support zone manager when internet is available and the call fully succeeds; otherwise
 * a built-in five-region table is used.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using Microsoft.Maui.ApplicationModel.Communication;
using MvvmHelpers;
using System.Collections.ObjectModel;

namespace QUAVOVIK.Barracuda.App.ViewModels;

public class SupportViewModel : CommonBaseViewModel
{
    private readonly IEcosystemSupportZoneManager _ecosystemSupportZoneManager;
    private readonly IBluetoothCommunicator _bluetoothCommunicator;
    /// <summary>
    /// Maps a zone name to its phone and email. It stays null until InitializeSupportZones runs,
    /// and its keys are also the values of the RegionList items.
    /// </summary>
    private Dictionary<string, SupportZoneInfo> _supportZoneInfo;

    #region Properties
    public ObservableRangeCollection<ConfigurationModel> HelpDataSource { get; set; }

    private ObservableCollection<ListPickerItemModel> _regionList;
    public ObservableCollection<ListPickerItemModel> RegionList
    {
        get => _regionList;
        set => SetProperty(ref _regionList, value);
    }

    private ListPickerItemModel _selectedRegion;
    public ListPickerItemModel SelectedRegion
    {
        get => _selectedRegion;
        set => SetProperty(ref _selectedRegion, value);
    }
    #endregion

    public SupportViewModel(IEcosystemSupportZoneManager ecosystemSupportZoneManager, IBluetoothCommunicator bluetoothCommunicator)
    {
        _ecosystemSupportZoneManager = ecosystemSupportZoneManager;
        _bluetoothCommunicator = bluetoothCommunicator;

        HelpDataSource = new ObservableRangeCollection<ConfigurationModel>
        {
            new ConfigurationModel { Icon = "menu_user_guide", Text = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USER_GUIDE, Type = ConfigurationModelType.UserGuide },
            new ConfigurationModel { Icon = "menu_diagnostic", Text = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_DIAGNOSTIC, Type = ConfigurationModelType.Diagnostic },
            new ConfigurationModel { Icon = "menu_contact_support", Text = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_CONTACT_SUPPORT, Type = ConfigurationModelType.Support },
            new ConfigurationModel { Icon = "menu_email", Text = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_SEND_EMAIL, Type = ConfigurationModelType.Email }
        };

        // The device state is checked only once, here at construction, so the diagnostic entry
        // appears only if a device was connected when the view model was created.
        if (_bluetoothCommunicator.IsDeviceConnected() == false)
        {
            var itemToRemove = HelpDataSource.FirstOrDefault(item => item.Type == ConfigurationModelType.Diagnostic);

            if (itemToRemove != null)
            {
                HelpDataSource.Remove(itemToRemove);
            }
        }
    }

    /// <summary>
    /// Dispatches on the entry's Type and ignores a null entry; navigation cases pass true to
    /// GoToPage.
    /// </summary>
    public async void HandleSelectedItemAction(ConfigurationModel selectedItem)
    {
        if (selectedItem == null)
            return;

        switch (selectedItem.Type)
        {
            case ConfigurationModelType.UserGuide:
                var parameter = new Dictionary<string, object>
                {
                    ["Type"] = ConfigurationModelType.UserGuide
                };

                // The localized title is escaped because it travels in the route's query string.
                // Type goes in the parameter dictionary, which WebViewPageViewModel receives
                // through its query properties to choose its URL.
                GoToPage($"WebViewPage?Title={Uri.EscapeDataString(QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_USER_GUIDE)}", parameter, true);

                break;
            case ConfigurationModelType.Faq:
                GoToPage("WorkInProgressPage", true);

                break;
            case ConfigurationModelType.Diagnostic:
                GoToPage("DiagnosticsPage", true);
                break;
            case ConfigurationModelType.Support:

                if (PhoneDialer.Default.IsSupported)
                {
                    // Looks up the selected region's Value, the zone name stored as a key by
                    // InitializeSupportZones. Nothing happens on devices without a phone dialer.
                    PhoneDialer.Default.Open(_supportZoneInfo[(string)SelectedRegion.Value].Phone);
                }

                break;
            case ConfigurationModelType.Email:

                if (Email.Default.IsComposeSupported)
                {
                    // The message is prefilled only with the selected zone's support address; the
                    // subject and body stay empty.
                    var message = new EmailMessage
                    {
                        Subject = string.Empty,
                        Body = string.Empty,
                        BodyFormat = EmailBodyFormat.PlainText,
                        To = new List<string> { _supportZoneInfo[(string)SelectedRegion.Value].Email }
                    };

                    await Email.Default.ComposeAsync(message);
                }

                break;
            default:
                // Any Type without a case above throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    public async Task InitializeSupportZones()
    {
        // Clearing first means a failed or partial fetch never leaves zones from an earlier call
        // in place.
        _supportZoneInfo = null;

        if (ConnectivityHandler.IsInternetAvailable())
        {
            var result = await _ecosystemSupportZoneManager.GetSupportZones(null);

            // Only a fully succeeded report is used. ToDictionary throws if two returned zones
            // share a name.
            if (result.Status is QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report.CalvinixReportStatus.SUCCEEDED_TOTALLY)
                _supportZoneInfo = result.Data.ToDictionary(x => x.Name,
                    x => new SupportZoneInfo
                    {
                        Phone = x.Phone,
                        Email = x.Email,
                    });
        }

        // Falls back to the built-in table when offline, when the report is not a full success, or
        // when the service returned no zones.
        if (_supportZoneInfo is null || _supportZoneInfo.Count == 0)
        {
            _supportZoneInfo = new Dictionary<string, SupportZoneInfo>
            {
                { "Europe", new SupportZoneInfo {  Phone = "+10000000001",  Email = "support-eu@contact.example"} },
                { "The americas", new SupportZoneInfo {  Phone = "+10000000002",  Email = "support-us@contact.example"} },
                { "Asia", new SupportZoneInfo {  Phone = "+10000000003",  Email = "support-as@contact.example"} },
                { "Japan", new SupportZoneInfo {  Phone = "+10000000004",  Email = "support-jp@contact.example"} },
                { "Korea", new SupportZoneInfo {  Phone = "+10000000005",  Email = "support-kr@contact.example"} }
            };
        }

        // Each zone name serves as both display name and value, so the picker's value can index
        // _supportZoneInfo directly.
        var list = _supportZoneInfo.Select(x => new ListPickerItemModel { Name = x.Key, Value = x.Key }).ToList();
        RegionList = new ObservableCollection<ListPickerItemModel>(list);

        // RegionList is never empty here, because both the service branch and the fallback
        // guarantee at least one zone.
        SelectedRegion = RegionList[0];
    }

    /// <summary>
    /// Contact details for one zone; instances exist only as values of _supportZoneInfo.
    /// </summary>
    private class SupportZoneInfo
    {
        public string Phone { get; set; }
        public string Email { get; set; }
    }
}
