/*
 * Drives the sensor dashboard. Init first pulls a batch of readings from the connected sensor
 * through CommandFetcher. It turns the replies into display strings and the shared TeachInDone
 * flag, then builds the two menu sections, whose teach-in icon depends on that flag. Taps on menu
 * items go to HandleSelectedItemAction, which either navigates or starts a reset; a reset reads
 * firmware and DIP switch state again and hands it to FactoryResetHelper along with a follow-up
 * callback. Messenger subscriptions set up in the constructor keep service-mode visibility, the
 * teach-in icon and the notification badge current, and the badge is recounted after a remote app
 * version check.
 */
using QUAVOVIK.MAUI.Common.SensorSettings;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.CommonItems.Notifications.Domain;
using QUAVOVIK.MAUI.CommonItems.Notifications.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.Viewer3D.Logic;
using QUAVOVIK.Teldabex.App.Helpers;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.App.ViewModels.Common;
using QUAVOVIK.Teldabex.App.Views.Popup;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.ServiceMode;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Logger;
using QUAVOVIK.Teldabex.Logic.ServiceMode;
using QUAVOVIK.Teldabex.Logic.User;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using MauiPopup.Views;
using MetroLog;
using MvvmHelpers.Commands;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui;

namespace QUAVOVIK.Teldabex.App.ViewModels;

using MvvmHelpers;

[ObservableObject]
public partial class DashboardViewModel : BleCommonBaseViewModel
{
    //region COMPONENTS
    private readonly IEcosystemNotificationManager _notificationManager;
    /// <summary>
    /// Checks the running app version remotely; only ManageApplicationVersionNotification uses it.
    /// </summary>
    private readonly IEcosystemApplicationVersionManager _applicationVersionManager;

    #region FIELDS
    /// <summary>
    /// Set to true for the whole of InitializeData and cleared in its finally block, so it is false
    /// again even after an early return or an exception.
    /// </summary>
    private bool _initializing;
    private bool _processFailedOperation;

    /// <summary>
    /// Configuration list sections.
    /// </summary>
    [ObservableProperty]
    private ObservableRangeCollection<ConfigurationListItem> _configSection2;
    /// <summary>
    /// The [ObservableProperty] attribute generates the public ConfigSection2 and ConfigSection3
    /// properties with change notification. Both stay null until InitSections runs, and each
    /// InitSections call replaces the whole collection instead of editing it.
    /// </summary>
    [ObservableProperty]
    private ObservableRangeCollection<ConfigurationListItem> _configSection3;
    
    /// <summary>
    /// Parameter section item 
    /// </summary>
    private string _deviceName;
    /// <summary>
    /// These backing fields hold display strings, not raw values. InitializeData fills them from
    /// sensor replies or with placeholders such as "Unknown", "N/A" or an empty string.
    /// </summary>
    private string _mountingSide;
    private string _deviceId;
    private string _deviceVoltage;
    private string _deviceOperatingTime;
    private bool _serviceModeVisible;
    /// <summary>
    /// Flag about enable mounting side parameter
    /// </summary>
    private bool _isMountingSideEnable;


    /// <summary>
    /// Selected item from the config list
    /// </summary>
    private ConfigurationListItem _selectedSectionItem;

    // Notification Counter
    private int _notificationCounter;
    /// <summary>
    /// Stays hidden from the constructor on until HandleNotifications finds at least one
    /// notification flagged as new.
    /// </summary>
    private Visibility _notificationCounterVisibility;

    #region COMMANDS

    /// <summary>
    /// Commands are assigned once in the constructor and bound to the page's buttons.
    /// </summary>
    public AsyncCommand DisconnectDeviceCommand { get; set; }
    public AsyncCommand GoToNotificationCommand { get; set; }
    public AsyncCommand EditNameCommand { get; set; }

    #endregion

    // Logger
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(DashboardViewModel));

    #endregion

    #region CONSTRUCTOR
    /// <summary>
    /// Constructor
    /// </summary>
    public DashboardViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter,
        IEcosystemNotificationManager notificationManager,
        IEcosystemApplicationVersionManager applicationVersionManager) : base(commandFetcher, commandWriter)
    {
        _notificationManager = notificationManager;
        _applicationVersionManager = applicationVersionManager;
        #region COMMAND INITIALIZATION

        DisconnectDeviceCommand = new AsyncCommand(DisconnectDeviceCommandAction);
        EditNameCommand = new AsyncCommand(EditNameCommandAction);
        GoToNotificationCommand = new AsyncCommand(GoToNotification);

        #endregion
        
        // The badge starts hidden so that no count shows before the first notification fetch
        // finishes.
        NotificationCounterVisibility = Visibility.Hidden;
        
        #region MESSENGERS

        // Service-mode changes can arrive off the UI thread, so the bound flag is set through the
        // main thread dispatcher. Any value other than On hides the button.
        WeakReferenceMessenger.Default.Register<ServiceModeActivationMessage>(this, (m, e) =>
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ServiceModeVisible = e.Value == BiStateActivation.On;
            });
        });
        
        // Stores the result in the shared session flag, which also gates the virtual opening page.
        // It then updates the icon of the single TeachIn item in ConfigSection2; when no such item
        // exists, SingleOrDefault returns null and the icon is left unchanged.
        WeakReferenceMessenger.Default.Register<TeachInResultMessage>(this, (m, e) =>
        {
            // True if config OK, False if config NOK
            AppSessionContext.TeachInDone = e.Value;
            ConfigurationListItem teachInParameter =
                ConfigSection2.SingleOrDefault(x => (MenuItemType)x.Parameter == MenuItemType.TeachIn);
            
            if (teachInParameter != null)
            {
                teachInParameter.StatusIcon = e.Value ? "action_done_icon" : "warning_icon";
            }
        });

        // Only a true payload triggers a recount. HandleNotifications is started without being
        // awaited, so this handler returns before the badge is updated.
        WeakReferenceMessenger.Default.Register<NotificationRefreshMessage>(this, async (m, e) =>
        {
            if (!e.Value) return;
            
            HandleNotifications();
        });
        
        #endregion
    }

    #endregion

    #region PROPERTIES
    
    /// <summary>
    /// Device name
    /// </summary>
    public string DeviceName { get => _deviceName; set => SetProperty(ref _deviceName, value); }


    /// <summary>
    /// Mounting side of Device
    /// </summary>
    public string MountingSide { get => _mountingSide; set => SetProperty(ref _mountingSide, value); }


    /// <summary>
    /// Device Id
    /// </summary>
    public string DeviceId { get => _deviceId; set => SetProperty(ref _deviceId, value); }


    /// <summary>
    /// Battery Level
    /// </summary>
    public string DeviceVoltage { get => _deviceVoltage; set => SetProperty(ref _deviceVoltage, value); }


    /// <summary>
    /// Operating time
    /// </summary>
    public string DeviceOperatingTime { get => _deviceOperatingTime; set => SetProperty(ref _deviceOperatingTime, value); }
    
    /// <summary>
    /// Service Mode Button visibility
    /// </summary>
    public bool ServiceModeVisible { get => _serviceModeVisible; set => SetProperty(ref _serviceModeVisible, value); }
    
    /// <summary>
    /// Mounting Side item should not be visible if fw < 9.2
    /// </summary>
    public bool IsMountingSideEnable { get => _isMountingSideEnable; set => SetProperty(ref _isMountingSideEnable, value); }

    /// <summary>
    /// Selected section item
    /// </summary>
    public ConfigurationListItem SelectedSectionItem
    {
        get => _selectedSectionItem;
        set
        {
            // Null assignments are ignored, so the property keeps the last selected item and
            // HandleSelectedItemAction can still read it.
            if (value != null)
            {
                SetProperty(ref _selectedSectionItem, value);
            }
        }
    }

    /// <summary>
    /// HandleNotifications caps this value at 99.
    /// </summary>
    public int NotificationCounter { get => _notificationCounter; set => SetProperty(ref _notificationCounter, value);}
    public Visibility NotificationCounterVisibility {get => _notificationCounterVisibility; set => SetProperty(ref _notificationCounterVisibility, value);}

    #endregion
    
    #region METHODS

    /// <summary>
    /// Initialize all the components/data of the screen
    /// </summary>
    /// <returns></returns>
    public async Task Init()
    {
        // Data must be loaded before the sections are built. InitSections reads
        // AppSessionContext.TeachInDone, which InitializeData sets, to choose the teach-in status
        // icon.
        await InitializeData();
        InitSections();
    }

    public async Task GoToNotification()
    {
        await GoToPage("NotificationPage");
    }

    public async Task DisconnectDeviceCommandAction()
    {
        await DisconnectDevice();
    }

    /// <summary>
    /// Action to peform when one button of the config page is clicked
    /// </summary>
    public async void HandleSelectedItemAction()
    {
        // Because the method is async void, it returns to its caller at the first await. Any
        // exception it throws, including the ArgumentOutOfRangeException for an unknown item type,
        // has no Task to be stored in.
        if (SelectedSectionItem == null)
        {
            return;
        }

        // Every item built by InitSections stores a MenuItemType in Parameter; the cast would
        // throw for any other value.
        MenuItemType selectedType = (MenuItemType)SelectedSectionItem.Parameter;
        switch (selectedType)
        {
            case MenuItemType.TeachIn:
                // Both web views are told to detach before the teach-in page opens, with one
                // message per origin.
                WeakReferenceMessenger.Default.Send(new WebViewAttachMessage(){ShouldAttach = false,Origin = WebViewOrigin.BtPlug});
                WeakReferenceMessenger.Default.Send(new WebViewAttachMessage(){ShouldAttach = false,Origin = WebViewOrigin.VirtualButton});
                await GoToPage("TeachInPage");
                break;
            case MenuItemType.Favorites:
                await GoToPage("MyConfigurationsPage");
                break;
            case MenuItemType.Diagnostics:
                await GoToPage("DiagnosticsPage");
                break;
            case MenuItemType.ServiceMode:
                await GoToPage("ServiceModePage");
                break;
            case MenuItemType.BluetoothPassword:
                await GoToPage("ChangeBluetoothPasswordPage");
                break;
            case MenuItemType.FactoryReset:
                await HandleFactoryResetAsync(FactoryResetType.Factory);
                break;
            case MenuItemType.VirtualOpening:
                // Virtual opening is blocked until teach-in has reported OK. In that case the
                // popup only warns, offers a single acknowledge button, and the method ends
                // without navigating.
                if(!AppSessionContext.TeachInDone)
                {
                    MessagePopup messagePopup = new MessagePopup(AppResources.WARNING_TEACH_IN_NOT_DONE_VOB_PAGE, EnumAlertLevel.Warning.ToString(), true, CommonResources.GENERAL_UNDERSTAND, string.Empty, AppResources.WARNING_TEACH_IN_NOT_DONE_TITLE);
                    await PopupGenerator.Show(messagePopup);
                }
                else{
                    await GoToPage("VirtualButtonPage");
                }
                break;
            case MenuItemType.PartialReset:
                await HandleFactoryResetAsync(FactoryResetType.Partial);
                break;
            case MenuItemType.UserGuide:
                // The title travels in the route query string, and the MenuItemType travels in the
                // navigation parameter dictionary.
                await GoToPage($"WebViewPage?Title={Uri.EscapeDataString(CommonResources.MENU_USER_GUIDE)}",new Dictionary<string, object>
                {
                            {"Type", MenuItemType.UserGuide}
                        }, true);
                break;
            default:
                // Reached only when a list item carries a MenuItemType that none of the cases
                // above handles.
                throw new ArgumentOutOfRangeException(nameof(selectedType), selectedType, null);
        }
    }
    /// <summary>
    ///  Inits the data
    /// </summary>
    /// <returns></returns>
    private async Task InitializeData()
    {
        // ShowPopupAsync completes only when the popup closes, so it is not awaited here. The
        // finally block closes the loader on every path, including the early return and
        // exceptions.
        var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
        _ = Shell.Current.ShowPopupAsync(loader);

        _initializing = true;
        
        try
        {
            // Get configuration
            var commandList = new List<CommandType>()
            {
                CommandType.GetServiceMode,         // Send 0x37
                CommandType.GetDevicePairingName,   // Send 0x01
                CommandType.GetDeviceId,            // Send 0x05
                CommandType.GetMainBatteryVoltage,  // Send 0x04
                CommandType.GetOperatingHours,      // Send 0x03
                CommandType.GetTeachInStatus,       // Send 0x6C
                CommandType.GetMountingSide,        // Send 0x56
                CommandType.GetDipSwitchPhysicalStatus, // Send 0x71
                CommandType.GetDipSwitchStatus,         // Send 0x54
                CommandType.GetDipSwitchValidationStatus, // Send 0x72
                CommandType.GetMainFwVersion        // Send 0x0A
                  
            };

            // Sends one batched request for all readings. The result is keyed by CommandType and
            // is null when the batch as a whole fails.
            var configurationResult = await CommandFetcher.GetMultiData(commandList);
            
            // If error, exit
            if (configurationResult == null)
            {
                // When the batch fails, every display field is cleared, the error is logged and
                // shown, and the method returns. Init still goes on to build the sections using
                // whatever TeachInDone held before.
                DeviceName = String.Empty;
                DeviceId = String.Empty;
                MountingSide = String.Empty;
                DeviceVoltage = String.Empty;
                DeviceOperatingTime = string.Empty;
                IsMountingSideEnable = false;
                DigitalLogger.LogError(DigitalError.BLE_CALVINIX_REJECTED_COMMAND);
                SnackBarNotifier.Notify(SnackBarType.Error,CommonResources.GENERAL_OPERATION_FAILED); 
                return;
            }

            // Handle Service Mode visibility
            var serviceModeCommand = configurationResult[CommandType.GetServiceMode].DataAs<BiStateActivation>();
            // The button shows only when the reply is Ok and reads On; a failed reply or a missing
            // result hides it.
            ServiceModeVisible = serviceModeCommand is { Status: MessageReportStatus.Ok } && serviceModeCommand.Result?.Value ==
                BiStateActivation.On;
            
            // Get Device Name
            MessageReportWithData<string> deviceNameData = configurationResult[CommandType.GetDevicePairingName].DataAs<string>();
            // The name has NUL and vertical-tab characters trimmed from both ends; a failed read
            // shows "Unknown".
            DeviceName = deviceNameData.Status == MessageReportStatus.Ok
                ? deviceNameData.Result.Value.Trim('\0', '\u000b') // Trim of NULL character
                : "Unknown";

            // Get Device ID
            MessageReportWithData<uint> deviceIdData = configurationResult[CommandType.GetDeviceId].DataAs<uint>();

            DeviceId = deviceIdData.Status == MessageReportStatus.Ok
                ? deviceIdData.Result.Value.ToString()
                : "Unknown";

            // Mounting side is read only when the session firmware version is 92 or higher. Below
            // that, the field is emptied and the item is flagged as disabled.
            IsMountingSideEnable = AppSessionContext.CurrentFirmwareVersion >= 92;
            
            // Get Mounting side (against checking if the key exists)
            if (IsMountingSideEnable && configurationResult.ContainsKey(CommandType.GetMountingSide))
            {
                MessageReportWithData<MountingSide> mountingSideData = configurationResult[CommandType.GetMountingSide].DataAs<MountingSide>();

                // The enum name is shown as text. A failed read leaves an empty string rather than
                // a placeholder.
                MountingSide = mountingSideData.Status == MessageReportStatus.Ok
                    ? mountingSideData.Result.Value.ToString().Trim('\0', '\u000b') ?? ""
                    : "";
            }
            else
            {
                MountingSide = string.Empty;
            }


            // Get Device Voltage
            MessageReportWithData<uint> deviceVoltageData = configurationResult[CommandType.GetMainBatteryVoltage].DataAs<uint>();

            // The raw value is in tenths: a reply of 36 becomes 3.6 and is shown as "3.60".
            // InvariantCulture makes the decimal separator a dot in every culture.
            DeviceVoltage = deviceVoltageData.Status == MessageReportStatus.Ok
                ? (deviceVoltageData.Result.Value * 0.1).ToString("N2", CultureInfo.InvariantCulture)
                : "N/A";

            // Get Device Operating Time
            MessageReportWithData<uint> deviceOperatingTimeData = configurationResult[CommandType.GetOperatingHours].DataAs<uint>();
            // Hours are turned into whole days by integer division: 50 hours shows as "2", and
            // anything under 24 hours shows as "0".
            DeviceOperatingTime = deviceOperatingTimeData.Status == MessageReportStatus.Ok
                ? (deviceOperatingTimeData.Result.Value/24).ToString()
                : "N/A";
            
            // TeachIn Result
            var teachInResultData = configurationResult[CommandType.GetTeachInStatus].DataAs<TeachInStatus>();
            // A failed read, or any status other than OK, marks teach-in as not done in the shared
            // session context.
            AppSessionContext.TeachInDone = teachInResultData.Status == MessageReportStatus.Ok
                ? teachInResultData.Result.Value == TeachInStatus.OK
                : false;
            
            // Started without being awaited, so the notification fetch runs on its own. Its errors
            // are caught and logged inside HandleNotifications.
            HandleNotifications();
            
            // Handle not done commands
            if (configurationResult.Where(x => x.Value.Status != MessageReportStatus.Ok).Any(x => 
                    (x.Key == CommandType.GetMountingSide && AppSessionContext.CurrentFirmwareVersion >= 92) 
                    || (x.Key == CommandType.GetDipSwitchValidationStatus && AppSessionContext.CurrentFirmwareVersion >= 97) 
                    || (x.Key != CommandType.GetMountingSide
                    && x.Key != CommandType.GetDipSwitchValidationStatus)))
            {
                // The warning fires when any reply is not Ok, with two exceptions: a failed
                // mounting-side read counts only from firmware 92, and a failed DIP switch
                // validation read counts only from firmware 97. For example, with firmware 95 a
                // failed validation read on its own shows no warning.
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_COMMAND_INCOMPLETE);
            }
        }
        catch (Exception ex)
        {
            // Any exception, including a missing key in the result dictionary, is logged but not
            // shown to the user. Fields that were set before the failure keep their new values.
            DigitalLogger.LogError(DigitalError.BLE_CALVINIX_REJECTED_COMMAND);
            _logger.Error($"Error when {nameof(InitializeData)} : {ex.Message}");
        }
        finally
        {
            _initializing = false;
            loader.Close();
        }
    }
    /// <summary>
    /// Init the sections of the page
    /// </summary>
    private void InitSections()
    {
        // The section lists are rebuilt from scratch on every call. The TeachIn status icon is
        // computed once here and afterwards updated by the teach-in messenger handler.
        ObservableRangeCollection<ConfigurationListItem> listSection2 =
        [
            new ConfigurationListItem
            {
                Icon = "menu_teach_in",
                Text = AppResources.MENU_TEACH_IN,
                Parameter = MenuItemType.TeachIn,
                HelpText = AppResources.HELP_ENVIRONMENT_TEACHIN,
                HelpOkButtonText = CommonResources.GENERAL_OK,
                StatusIcon = AppSessionContext.TeachInDone ? "action_done_icon" : "warning_icon"
            },
            new ConfigurationListItem
            {
                Icon = "menu_virtual_opening",
                Text = AppResources.MENU_VIRTUAL_OPENING_BUTTON,
                Parameter = MenuItemType.VirtualOpening
            },
            new ConfigurationListItem
            {
                Icon = "menu_diagnostic",
                Text = CommonResources.MENU_DIAGNOSTIC,
                Parameter = MenuItemType.Diagnostics,
                HelpText = AppResources.HELP_INSTALLATION_INFO,
                HelpOkButtonText = CommonResources.GENERAL_OK
            },
            new ConfigurationListItem
            {
                Icon = "menu_favorite",
                Text = AppResources.MENU_FAVORITES,
                Parameter = MenuItemType.Favorites,
                HelpText = AppResources.HELP_FAVORITES,
                HelpOkButtonText = CommonResources.GENERAL_OK
            }
        ];

        ConfigSection2 = listSection2;

        var listSection3 = new ObservableRangeCollection<ConfigurationListItem>
        {
            new ConfigurationListItem()
            {
                Icon = "menu_service_mode",
                Text = AppResources.MENU_SERVICE_MODE,
                Parameter = MenuItemType.ServiceMode,
                HelpText = AppResources.HELP_SERVICE_MODE,
                HelpOkButtonText = CommonResources.GENERAL_OK
            },
            new ConfigurationListItem()
            {
                Icon = "menu_bluetooth_password",
                Text = AppResources.MENU_BLUETOOTH_PASSWORD,
                Parameter = MenuItemType.BluetoothPassword,
                HelpText = AppResources.HELP_BLUETOOTH_PASSWORD,
                HelpOkButtonText = CommonResources.GENERAL_OK
            },
            new ConfigurationListItem
            {
                Icon = "menu_partial_reset",
                Text = AppResources.MENU_PARTIAL_RESET,
                Parameter = MenuItemType.PartialReset,
                HelpText = AppResources.HELP_PARTIAL_RESET,
                HelpOkButtonText = CommonResources.GENERAL_OK
            }, 
            new ConfigurationListItem
            {
                Icon = "menu_factory_reset",
                Text = AppResources.MENU_FACTORY_RESET,
                Parameter = MenuItemType.FactoryReset,
                HelpText = AppResources.HELP_FACTORY_RESET,
                HelpOkButtonText = CommonResources.GENERAL_OK
            },
            new ConfigurationListItem()
            {
                Icon = "menu_user_guide",
                Text = CommonResources.MENU_USER_GUIDE,
                Parameter = MenuItemType.UserGuide
            }
        };


        // Assigning a new collection raises the generated property change, so the bound list
        // replaces its whole content.
        ConfigSection3 = listSection3;
    }

    /// <summary>
    /// Edit Name action button
    /// </summary>
    /// <returns></returns>
    private async Task EditNameCommandAction()
    {
        // The popup returns the entered text. A null, blank or unchanged name ends the method
        // without writing anything to the sensor.
        string newName = await PopupGenerator.Show<string>(new EditName(DeviceName));
        if (string.IsNullOrWhiteSpace(newName) || newName == DeviceName) return;

        // The trimmed name is written under the pairing-name command type. On failure, DeviceName
        // keeps its old value.
        var nameResponse = await CommandWriter.Write(CommandType.GetDevicePairingName, newName.Trim('\0', '\u000b')); // Trim of NULL character
        if (nameResponse.Status != MessageReportStatus.Ok)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 2);
            return;
        }

        // The displayed name is the text exactly as typed; it is not trimmed again here.
        DeviceName = newName;
        SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
    }
    
    /// <summary>
    /// Disconnect from the device
    /// </summary>
    private async Task DisconnectDevice(bool showConfirmationPopup = true)
    {
        // Resets pass false to skip the confirmation. Otherwise, declining the popup leaves the
        // connection untouched.
        if (showConfirmationPopup)
        {
            var messagePopup = new MessagePopup(AppResources.POPUP_MESSAGE_DISCONNECTION,
                "Request", true, CommonResources.GENERAL_DISCONNECT, CommonResources.GENERAL_CANCEL,
                CommonResources.POPUP_MESSAGE_ARE_YOU_SURE);
            bool result = await PopupGenerator.Show(messagePopup);
            if (!result) return;
        }

        // The service-mode watcher is stopped before the link drops, and navigation then returns
        // to the root page.
        ServiceModeWatcher.Stop();

        await SensorDisconnector.DisconnectFromSensor();
        GoToRootPage(true);
    }

    #region NOTIFICATION MANAGEMENT
    /// <summary>
    /// Handle loading notifications and NC color.
    /// </summary>
    public async Task HandleNotifications()
    {
        // An error anywhere, including in the version check, is logged and leaves the badge as it
        // was.
        try
        {
            // Check app version :
            CalvinixReportWithData<PaginatedData<QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification.Notification>> notifications = await _notificationManager.Get(30,0);
            // The first notification whose CategoryId is 1 is treated as the new-version
            // notification. The value is null when the fetch failed or no fetched item matches.
            var newVersionNotification = notifications.Data?.Items?.FirstOrDefault(x => x.CategoryId == 1);
            
            // A true result means the version check succeeded and a notification may have been
            // deleted, so the list is fetched again before counting. A failed fetch skips the check.
            if(notifications.Status == CalvinixReportStatus.Ok && await ManageApplicationVersionNotification(newVersionNotification))
            {
                notifications = await _notificationManager.Get(30,0);
            }
            
            
            // Get all notifications :
            if (notifications.Status != CalvinixReportStatus.Ok || notifications.Data.Items.Count == 0)
            {
                // A failed fetch or an empty list resets the count to zero and hides the badge.
                NotificationCounter = 0;
                NotificationCounterVisibility = Visibility.Hidden;
                return;
            }

            
            List<QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification.Notification>  newNotifications = notifications.Data.Items.Where(x => x.IsNew).ToList();
            if (newNotifications.Count == 0)
            {
                NotificationCounter = 0;
                NotificationCounterVisibility = Visibility.Hidden;
                return;
            }

            // Only items flagged IsNew are counted, capped at 99: for example, 130 new items show
            // as 99.
            NotificationCounter = newNotifications.Count > 99 ? 99 : newNotifications.Count;
            NotificationCounterVisibility = Visibility.Visible;
        }
        catch (Exception ex)
        {
          _logger.Error($"Exception handling notifications {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Check current app version. If new app version notification is present but app version equals notification's one, notification is deleted.
    /// </summary>
    /// <param name="newVersionNotification"></param>
    /// <returns>True if process OK. False if failure</returns>
    private async Task<bool> ManageApplicationVersionNotification(QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification.Notification newVersionNotification)
    {
        var currentUser = CommonUserManager.GetUserInfo();
        // Without a signed-in user, the email is sent as an empty string.
        string email = currentUser?.Email ?? string.Empty;
        string currentVersion = AppInfo.Current.VersionString;
        
        // NotifyGivenEmail is sent as true only when no new-version notification was passed in.
        bool notifyGivenEmail = newVersionNotification != null;

        CalvinixReportWithData<ApplicationStoreReport> appStoreInformation = await _applicationVersionManager.CheckAppVersion(new ApplicationVersionCheckRequest
        {
            Email = email,
            Platform = DeviceInfo.Current.Platform.ToString(),
            NotifyGivenEmail = !notifyGivenEmail,
            AppVersion = currentVersion
        });

        // A failed version check returns false, so the caller keeps the list it already fetched.
        if (appStoreInformation.Status != CalvinixReportStatus.Ok)
        {
            return false;
        }
        
        // A plain string comparison between the reported version number and AppInfo's version
        // string.
        bool isSameVersion = (appStoreInformation.Data.VersionNumber == currentVersion);
        // With the same version and no notification, the method returns false. With the same
        // version and a notification, it deletes the notification and returns true. With a
        // different version, it returns true without deleting anything.
        if (isSameVersion)
        {
            if (newVersionNotification == null)
            {
                return false; // Error
            }
            
            await _notificationManager.Delete(newVersionNotification.Id);
            return true;
        }

        return true;
    }
    #endregion

    private void FactoryReset(ushort PVersion, DipSwitchStatus dipPhysicalStatus,
        DipSwitchStatus dipSwitchStatus, BiStateActivation dipValidation)
    {
        // The callback passed to FactoryResetHelper waits 2000 ms, reports success, then
        // disconnects without the confirmation popup, which sends navigation back to the root
        // page.
        FactoryResetHelper.ExecuteReset(FactoryResetType.Factory, async () =>
        {
            await Task.Delay(2000); // wait for the factory reset command to be executed
            SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
            await DisconnectDevice(false);
        }, PVersion, dipPhysicalStatus, dipSwitchStatus, dipValidation);
    }

    private void PartialFactoryReset(ushort PVersion, DipSwitchStatus dipPhysicalStatus,
        DipSwitchStatus dipSwitchStatus, BiStateActivation dipValidation)
    {
        // The callback sends ResetDataMessage and reloads the dashboard through Init, which shows
        // its own loader and rebuilds both sections. It then waits 2500 ms before reporting
        // success, and the connection stays open.
        FactoryResetHelper.ExecuteReset(FactoryResetType.Partial, async () =>
        {
            // Reset the mounting side and phone fixation localy, because there is no way to get it after a factory reset
            WeakReferenceMessenger.Default.Send(new ResetDataMessage(true));
            await Init();
            
            await Task.Delay(2500); // wait the partial factory reset command to be executed + get the mounting side
            SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
        }, PVersion, dipPhysicalStatus, dipSwitchStatus, dipValidation);
    }

    /// <summary>
    /// Handles the factory reset process
    /// </summary>
    /// <param name="resetType">Type of reset to perform (partial or full factory)</param>
    private async Task HandleFactoryResetAsync(FactoryResetType resetType)
    {
        // Get needed information to perform a factory reset based on firmware version
        var commandList = new List<CommandType>()
        {
            CommandType.GetMainFwVersion,
            CommandType.GetDipSwitchPhysicalStatus,
            CommandType.GetDipSwitchStatus,
            CommandType.GetDipSwitchValidationStatus
        };

        // A fresh batch read is used instead of the values loaded by InitializeData.
        var fwVersion = await CommandFetcher.GetMultiData(commandList);

        // The reset aborts when the batch fails, when the firmware or a DIP switch read fails, or,
        // on firmware 97 and higher, when the validation read fails.
        if (fwVersion == null || fwVersion.Where(x => x.Value.Status != MessageReportStatus.Ok).Any(x =>
                x.Key != CommandType.GetDipSwitchValidationStatus
                || AppSessionContext.CurrentFirmwareVersion >= 97))
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
            return;
        }
        ushort pVersion = fwVersion[CommandType.GetMainFwVersion].DataAs<ushort>().Result.Value;
        var dipPhysicalStatus =
            fwVersion[CommandType.GetDipSwitchPhysicalStatus].DataAs<DipSwitchStatus>().Result.Value;
        var dipStatus = fwVersion[CommandType.GetDipSwitchStatus].DataAs<DipSwitchStatus>().Result.Value;
        // Below firmware 97, the validation value is not read and Off is passed instead.
        BiStateActivation dipValidation =
            AppSessionContext.CurrentFirmwareVersion >= 97
                ? fwVersion[CommandType.GetDipSwitchValidationStatus].DataAs<BiStateActivation>().Result.Value
                : BiStateActivation.Off;
        
        // Both reset methods return void, so nothing here awaits the reset or its follow-up
        // callback.
        switch (resetType)
        {
            case FactoryResetType.Partial:
                PartialFactoryReset(pVersion, dipPhysicalStatus, dipStatus, dipValidation);
                break;
            case FactoryResetType.Factory:
                FactoryReset(pVersion, dipPhysicalStatus, dipStatus, dipValidation);
                break;
            default:
                // Reached only for a FactoryResetType other than Partial or Factory.
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED, 3);
                return;
        }
    }

    #endregion
}
