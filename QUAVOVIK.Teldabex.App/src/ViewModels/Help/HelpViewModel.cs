using System.Collections.ObjectModel;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Tools.Utilities.Connectivity;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using CommunityToolkit.Mvvm.ComponentModel;
using MvvmHelpers;
#if !IS_FIRST_STEP_MODULE
using Microsoft.Maui.ApplicationModel.Communication;
#endif

namespace QUAVOVIK.Teldabex.App.ViewModels.Help;

[ObservableObject]
public partial class HelpViewModel : CommonBaseViewModel
{
    #region Injections

    private readonly IEcosystemSupportZoneManager _ecosystemSupportZoneManager;
    private readonly IBluetoothCommunicator _bluetoothCommunicator;

    #endregion

    #region Bindable properties

    public ObservableRangeCollection<ConfigurationListItem> HelpDataSource { get; set; }

    public HelpViewModel(IEcosystemSupportZoneManager ecosystemSupportZoneManager, IBluetoothCommunicator bluetoothCommunicator)
    {
        _ecosystemSupportZoneManager = ecosystemSupportZoneManager;
        _bluetoothCommunicator = bluetoothCommunicator;

        HelpDataSource = new ObservableRangeCollection<ConfigurationListItem>
        {
            new() { Icon = "menu_user_guide", Text = CommonResources.MENU_USER_GUIDE, Parameter = MenuItemType.UserGuide },
            new() { Icon = "menu_diagnostic", Text = CommonResources.MENU_DIAGNOSTIC, Parameter = MenuItemType.Diagnostics },
            new() { Icon = "menu_contact_support", Text = CommonResources.MENU_CONTACT_SUPPORT, Parameter = MenuItemType.Support },
            new() { Icon = "menu_email", Text = CommonResources.MENU_SEND_EMAIL, Parameter = MenuItemType.Email }
        };

        if(!_bluetoothCommunicator.IsDeviceConnected())
        {
            var diagnostics = HelpDataSource.FirstOrDefault(item => (MenuItemType)item.Parameter == MenuItemType.Diagnostics);
            if (diagnostics is not null)
            {
                HelpDataSource.Remove(diagnostics);
            }
        }
    }

    public async void HandleSelectedItemAction(ConfigurationListItem selectedItem)
    {
        if (selectedItem == null)
        {
            return;
        }

        switch (selectedItem.Parameter)
        {
            case MenuItemType menuItemType:
            {
                switch (menuItemType)
                {
                    case MenuItemType.Faq:
                        break;

                    case MenuItemType.UserGuide:
                        var dictionary = new Dictionary<string, object?>
                        {
                            { "Type", MenuItemType.UserGuide }
                        };
                        await GoToPage($"WebViewPage?Title={Uri.EscapeDataString(CommonResources.MENU_USER_GUIDE)}", dictionary, true);
                        break;

                    case MenuItemType.Diagnostics:
                        await GoToPage("DiagnosticsPage", true);
                        break;

                    case MenuItemType.Support:
#if !IS_FIRST_STEP_MODULE
                        if (Microsoft.Maui.ApplicationModel.Communication.PhoneDialer.Default.IsSupported)
                        {
                            PhoneDialer.Default.Open(_supportZoneInfo[(string)SelectedRegion.Value].Phone);
                        }
#endif
                        break;

                    case MenuItemType.Email:
#if !IS_FIRST_STEP_MODULE
                        if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported)
                        {
                            var message = new EmailMessage
                            {
                                Subject = string.Empty,
                                Body = string.Empty,
                                BodyFormat = EmailBodyFormat.PlainText,
                                To = new List<string>()
                                {
                                    _supportZoneInfo[(string)SelectedRegion.Value].Email
                                }
                            };

                            await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);
                        }
#endif
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                break;
            }
        }
    }

    private class SupportZoneInfo
    {
        public string Phone { get; set; }
        public string Email { get; set; }
    }

    private Dictionary<string, SupportZoneInfo> _supportZoneInfo = null;

    [ObservableProperty]
    private ObservableCollection<ListPickerItemModel> _regionList;

    [ObservableProperty]
    private ListPickerItemModel _selectedRegion;

    public async Task InitializeSupportZones()
    {
        _supportZoneInfo = null;

        if (ConnectivityHandler.IsInternetAvailable())
        {
            CalvinixReportWithData<List<QUAVOVIK.MAUI.Ecosystem.Common.Domain.App.SupportZoneInfo>> response = await _ecosystemSupportZoneManager.GetSupportZones(null);
            if (response.Status == CalvinixReportStatus.SUCCESS && response.Data?.Count > 0)
            {
                _supportZoneInfo = response.Data.ToDictionary(x => x.Name, x => new SupportZoneInfo() { Phone = x.Phone, Email = x.Email });
            }
        }

        _supportZoneInfo ??= new()
        {
            { "Europe", new() { Phone = "+15550100001", Email = "support-eu@company.example" } },
            { "The americas", new() { Phone = "+15550100002", Email = "support-us@company.example" } },
            { "Asia", new() { Phone = "+15550100003", Email = "support-asia@company.example" } },
            { "Japan", new() { Phone = "+15550100004", Email = "support-jp@company.example" } },
            { "Korea", new() { Phone = "+15550100005", Email = "support-kr@distributor.example" } }
        };

        var supportZoneList = _supportZoneInfo.Select(x => new ListPickerItemModel() { Name = x.Key, Value = x.Key }).ToList();

        RegionList = new ObservableCollection<ListPickerItemModel>(supportZoneList);
        SelectedRegion = RegionList[0];
    }
#endregion
}
