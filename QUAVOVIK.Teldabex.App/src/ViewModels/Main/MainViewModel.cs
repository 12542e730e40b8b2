/*
 * Drives the home screen that is shown before a sensor is connected. The constructor starts a new
 * app session: it creates a fresh SessionId, hands it to the data collector and initializes
 * Bluetooth, so every construction begins a separate session. The commands then navigate through
 * Shell to the sensor search, account creation and navigation menu pages. A hidden admin shortcut
 * opens the developer page after repeated taps on the version text.
 */
using MvvmHelpers.Commands;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.Communication.BLE.Interfaces;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.Logic.User;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.DataCollect;
using Microsoft.Maui.Controls;
using QUAVOVIK.Teldabex.App.Views;
using QUAVOVIK.Teldabex.App.Views.Main;
using QUAVOVIK.Teldabex.App.Views.Others;
using QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Views;

namespace QUAVOVIK.Teldabex.App.ViewModels.Main;

public class MainViewModel : MvvmHelpersCommonBaseViewModel
{
    private readonly string _appVersion;

    private readonly IBluetoothCommunicator _bluetoothCommunicator;
    
    /// <summary>
    /// Counts version taps by an admin user, and it keeps its value between taps until it reaches
    /// the threshold in TapVersionCommandAction.
    /// </summary>
    private int _adminOptionCounter;
    
    private string _hiText;
    public AsyncCommand SearchSensorCommand { get; set; }
    public AsyncCommand CreateAccountCommand { get; set; }
    public AsyncCommand OpenNavigationMenuCommand { get; set; }
    public AsyncCommand TapVersionCommand { get; set; }

    public string HiText { get => _hiText; set => SetProperty(ref _hiText, value); }
    public string AppVersionText => string.Format(CommonResources.DEVICE_LIST_APP_VERSION, _appVersion);
    
    public MainViewModel(IBluetoothInitializer initializer, IBluetoothCommunicator bluetoothCommunicator, IEcosystemDataCollector dataCollector)
    {
        _bluetoothCommunicator = bluetoothCommunicator;

        _appVersion = Microsoft.Maui.ApplicationModel.AppInfo.Current.VersionString;
        
        // The session id must be stored before SetAppSessionId so that the collector and
        // AppSessionContext hold the same Guid.
        AppSessionContext.SessionId = System.Guid.NewGuid();
        dataCollector.SetAppSessionId(AppSessionContext.SessionId);
        
        initializer.Initialize();
        
        SearchSensorCommand = new AsyncCommand(SearchSensor);
        CreateAccountCommand = new AsyncCommand(CreateAccount);
        OpenNavigationMenuCommand = new AsyncCommand(OpenNavigationMenu);
        TapVersionCommand = new AsyncCommand(TapVersionCommandAction);
    }

    public void InitHiText()
    {
        var userAccount = CommonUserManager.GetUserInfo();
        // Shows the current user's first name in the localized greeting format, and it must be
        // called once the user account is available.
        HiText = string.Format(CommonResources.DEVICE_LIST_HI_MESSAGE, userAccount.Firstname);
    }
    
    private async Task SearchSensor()
    {
        // When the Bluetooth state check fails, the method returns without navigating, so the
        // search page is never opened.
        if (!_bluetoothCommunicator.IsBluetoothStateValid().Success)
            return;
        
        await Shell.Current.GoToAsync(nameof(SearchDevicePage));
    }

    private async Task CreateAccount()
    {
        await Shell.Current.GoToAsync(nameof(NewAccountLanguagePickerPage));
    }

    private async Task OpenNavigationMenu()
    {
        await Shell.Current.GoToAsync(nameof(NavigationMenuPage),
            new Dictionary<string, object>()
            {
                { "OpeningMode", NavigationMenuOpeningMode.UserConnectedSensorNotConnected }
            });
    }

    private async Task TapVersionCommandAction()
    {
        // Taps from users who are not admins are ignored and do not increase the counter.
        if (!AppSessionContext.AdminUser)
            return;
        
        _adminOptionCounter++;
        
        // For example, the first and second admin taps raise the counter to 1 and 2 and return.
        // The third tap reaches 3, resets the counter to 0 and opens DevPage.
        if (_adminOptionCounter < 3)
            return;
        
        _adminOptionCounter = 0;
        
        await GoToPage(nameof(DevPage));
    }
}
