/*
 * Backs the main tabbed screen: it holds a bindable icon URI for each of four tabs and lets the
 * user end the sensor connection. Disconnecting first asks for confirmation in a popup, then
 * closes the sensor link, then returns to the device search page.
 */
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Input;
using System;

namespace QUAVOVIK.Barracuda.App.ViewModels
{
    public class MainTabbedViewModel : BleCommonBaseViewModel
    {
        #region Attributes
        private readonly IBluetoothCommunicator _bluetoothCommunicator;

        /// <summary>
        /// Backing fields for the tab icons, written only through the properties below so that
        /// views bound to them are told of changes.
        /// </summary>
        private string _homeTabIconUri;
        private string _settingsTabIconUri;
        private string _viewTabIconUri;
        private string _menuTabIconUri;

        #endregion Attributes

        #region Constructors
        public MainTabbedViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, IBluetoothCommunicator bluetoothCommunicator)
            : base(commandFetcher, commandWriter)
        {
            _bluetoothCommunicator = bluetoothCommunicator;
        }
        #endregion Constructors
        #region Properties
        public string HomeTabIconUri
        {
            get { return _homeTabIconUri; }
            set
            {
                SetProperty(ref _homeTabIconUri, value);
            }
        }

        public string SettingsTabIconUri
        {
            get { return _settingsTabIconUri; }
            set
            {
                SetProperty(ref _settingsTabIconUri, value);
            }
        }

        public string ViewTabIconUri
        {
            get { return _viewTabIconUri; }
            set
            {
                SetProperty(ref _viewTabIconUri, value);
            }
        }

        public string MenuTabIconUri
        {
            get { return _menuTabIconUri; }
            set
            {
                SetProperty(ref _menuTabIconUri, value);
            }
        }
        #endregion Properties

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its exceptions, and it
        /// returns to them at the first await while the popup is still open.
        /// </summary>
        public async void DisconnectSensor()
        {

            var confirmation = await PopupGenerator.Show(new MessagePopup(AppResources.POPUP_MESSAGE_DISCONNECTION, Enums.EnumAlertLevel.Request.ToString(),
                true, CommonResources.GENERAL_DISCONNECT, CommonResources.GENERAL_CANCEL, CommonResources.POPUP_MESSAGE_ARE_YOU_SURE));
            // Only a true result from the popup (the disconnect button) goes on; cancelling leaves
            // the sensor connected and the page unchanged.
            if (confirmation)
            {
                // The disconnect is awaited before navigating, so the search page opens only after
                // the sensor link has been closed.
                await SensorDisconnector.DisconnectFromSensor();
                GoToSearchDevicePage(true);
            }


        }
    }
}
