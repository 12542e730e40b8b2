/*
 * Drives the start screen. Construction starts a new app session: it creates a fresh session id,
 * hands it to the data collector, initializes Bluetooth and wires the commands. Searching for a
 * sensor checks the Bluetooth state before it opens the device list. Account creation and the
 * navigation menu are Shell route changes, and the menu route also passes an opening mode. Version
 * taps count toward opening a developer page, but only for admin users.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Dto;
using QUAVOVIK.Barracuda.Communication.BLE.Interfaces;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.DataCollect;
using CommunityToolkit.Mvvm.Input;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.ViewModels
{
    public class MainViewModel : CommonBaseViewModel
    {
        /// <summary>
        /// Read once from the app info at construction, so AppVersionText stays fixed for the life
        /// of this instance.
        /// </summary>
        private readonly string _appVersion;
        private readonly IBluetoothCommunicator _bluetoothCommunicator;
        #region Attributes
        /// <summary>
        /// Counts version taps by admin users, from 0 up to 3, and goes back to 0 when DevPage
        /// opens.
        /// </summary>
        private int _adminOptionCounter = 0;

        private string _hiText;

        #endregion Attributes

        #region Properties
        public string HiText
        {
            get { return _hiText; }
            set { SetProperty(ref _hiText, value); }
        }

        public string AppVersionText
        {
            get
            {
                // The string is rebuilt on each read, and no change notification exists because
                // the version never changes after construction.
                return string.Format(CommonResources.DEVICE_LIST_APP_VERSION, _appVersion);
            }
        }

        public ObservableRangeCollection<DeviceDto> Devices { get; set; }
        public AsyncCommand SearchSensorCommand { get; set; }
        public AsyncCommand CreateAccountCommand { get; set; }

        public AsyncCommand OpenNavigationMenuCommand { get; set; }

        public AsyncCommand TapVersionCommand { get; set; }
        #endregion Properties
        #region Constructors
        public MainViewModel(IBluetoothInitializer initializer, IBluetoothCommunicator bluetoothCommunicator, IEcosystemDataCollector dataCollector)
        {
            _bluetoothCommunicator = bluetoothCommunicator;

            Devices = new ObservableRangeCollection<DeviceDto>();

            _appVersion = AppInfo.Current.VersionString;
            // Each new MainViewModel replaces the shared session id. The id is set before it is
            // passed to the data collector, so the collector gets the new id.
            AppSessionContext.SessionId = Guid.NewGuid();
            dataCollector.SetAppSessionId(AppSessionContext.SessionId);

            initializer.Initialize();

            SearchSensorCommand = new AsyncCommand(SearchSensor);
            CreateAccountCommand = new AsyncCommand(CreateAccount);
            OpenNavigationMenuCommand = new AsyncCommand(OpenNavigationMenu);
            TapVersionCommand = new AsyncCommand(TapVersionCommandAction);
        }
        #endregion Constructors
        #region Methods
        public void InitHiText()
        {
            // The constructor does not call this, so HiText stays null until something else calls
            // it and puts the user's first name into the greeting.
            HiText = string.Format(CommonResources.DEVICE_LIST_HI_MESSAGE, CommonUserManager.GetUserInfo().Firstname);
        }

        private async Task SearchSensor()
        {
            var state = _bluetoothCommunicator.IsBluetoothStateValid();
            // When the Bluetooth state is invalid, the method returns without navigating and the
            // user stays on this page.
            if (!state.Success)
            {
                return;
            }

            await Shell.Current.GoToAsync("DeviceListPage");
        }

        private async Task CreateAccount()
        {
            await Shell.Current.GoToAsync("NewAccountLanguagePickerPage");
        }
        private async Task OpenNavigationMenu()
        {

            // The "OpeningMode" key matches the QueryProperty on NavigationMenuContentViewModel,
            // so the menu receives FromDeviceList in its OpeningMode property.
            var stateData = new Dictionary<string, object>()
                {
                    { "OpeningMode", NavigationOpeningModeStatus.FromDeviceList }
                };
            await Shell.Current.GoToAsync("NavigationMenuContentPage", stateData);
        }
        private async Task TapVersionCommandAction()
        {
            // Taps from non-admin users are ignored and do not advance the counter.
            if (!AppSessionContext.AdminUser)
            {
                return;
            }
            _adminOptionCounter++;
            // For example, taps 1 and 2 return at this point. Tap 3 resets the counter to 0 and
            // opens DevPage, and tap 4 starts the count again at 1.
            if (_adminOptionCounter < 3)
            {
                return;
            }
            _adminOptionCounter = 0;
            await GoToPage("DevPage", true);
        }
        #endregion Methods
    }
}
