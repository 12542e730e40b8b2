/*
 * View model for the main configuration screen of a connected device, with device details, an LED
 * toggle, a menu of configuration sections and a notification badge. InitializeData reads several
 * device values in one batch and fills the properties. While it runs, the _initializing flag keeps
 * LedActivationChanged from writing the LED value back. Messenger registrations made in the
 * constructor update the teach-in status icon, the service mode visibility and the badge.
 * HandleSelectedItemAction maps the chosen menu item's ConfigurationModelType to a page or to a
 * confirmed reset flow. HandleNotifications sets the badge count, after first running the
 * application version check.
 */
using System.Globalization;
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views.Components.Popup;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.ServiceMode;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Logger;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.Barracuda.Logic.ServiceMode;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.CommonItems.Notifications;
using QUAVOVIK.MAUI.CommonItems.Notifications.Domain;
using QUAVOVIK.MAUI.CommonItems.Notifications.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using MvvmHelpers;
using MvvmHelpers.Commands;
using MetroLog;
using QUAVOVIK.Barracuda.App.Views;
using QUAVOVIK.Barracuda.App.Views.TeachIn;
using QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;
using QUAVOVIK.MAUI.CommonItems.Diagnostics.UI.Views;

namespace QUAVOVIK.Barracuda.App.ViewModels;

/// <summary>
/// Every device read and write goes through CommandFetcher and CommandWriter, which come from the
/// base class; this class only reads the resulting report statuses.
/// </summary>
public class MainConfigurationViewModel : BleCommonBaseViewModel
{
    private readonly IBluetoothCommunicator _bluetoothCommunicator;
    private readonly IEcosystemNotificationManager _notificationManager;
    private readonly IEcosystemApplicationVersionManager _applicationVersionManager;
    
    /// <summary>
    /// Set while InitializeData assigns IsLedActive, so the resulting LED change callback does not
    /// send a write to the device.
    /// </summary>
    private bool _initializing;
    /// <summary>
    /// Set after a failed LED write reverts IsLedActive, so that the next LedActivationChanged call
    /// returns once without writing.
    /// </summary>
    private bool _processFailedOperation;
    /// <summary>
    /// Becomes true when the device reports teach-in as done or a successful TeachInResultMessage
    /// arrives. It is never reset here, and it picks the page the teach-in menu item opens.
    /// </summary>
    private bool _teachInDone;

    private string _deviceName;
    private string _deviceId;
    private string _deviceVoltage;
    private string _deviceOperatingTime;
    
    private bool _isLedActive;
    private bool _serviceModeVisible;
    private ConfigurationListItem _selectedSectionItem;

    private int _notificationCounter;
    private Visibility _notificationCounterVisibility;

    /// <summary>
    /// Each item stores its ConfigurationModelType in Parameter, and the handlers cast it back. A
    /// new type added here needs a case in HandleSelectedItemAction, or that method throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public ObservableRangeCollection<ConfigurationListItem> ConfigSection2 { get; set; } = new()
    {
        new ConfigurationListItem
        {
            // The teach-in entry has no StatusIcon at first. InitializeData and
            // TeachInResultMessage set it, and the loops menu checks for "warning_icon" on this
            // entry.
            Icon = "menu_teach_in",
            Text = AppResources.MENU_TEACH_IN,
            Parameter = ConfigurationModelType.TeachIn,
            HelpText = AppResources.HELP_ENVIRONMENT_TEACHIN,
            HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
        },
        new ConfigurationListItem
        {
            Icon = "menu_loop_teach_in",
            Text = AppResources.MENU_LOOPS,
            Parameter = ConfigurationModelType.Loops,
            HelpText = AppResources.HELP_LOOP_TEACHIN,
            HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
        },
        new ConfigurationListItem
        {
            Icon = "menu_favorite",
            Text = AppResources.MENU_FAVORITES,
            Parameter = ConfigurationModelType.Favorites,
            HelpText = AppResources.HELP_FAVORITES,
            HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
        },
        new ConfigurationListItem
        {
            Icon = "menu_diagnostic",
            Text = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.MENU_DIAGNOSTIC,
            Parameter = ConfigurationModelType.Diagnostic,
            HelpText = AppResources.HELP_INSTALLATION_INFO,
            HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
        },
    };

    /// <summary>
    /// Service mode, password and reset entries; ServiceModeVisible is kept up to date for this
    /// section from device status and ServiceModeActivationMessage.
    /// </summary>
    public ObservableRangeCollection<ConfigurationListItem> ConfigSection3 { get; set; } = new()
    {
        new ConfigurationListItem
        {
            Icon = "menu_service_mode",
            Text = AppResources.MENU_SERVICE_MODE,
            Parameter = ConfigurationModelType.ServiceMode,
            HelpText = AppResources.HELP_SERVICE_MODE,
            HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
        },
        new ConfigurationListItem
        {
            Icon = "menu_bluetooth_password",
            Text = AppResources.MENU_BLUETOOTH_PASSWORD,
            Parameter = ConfigurationModelType.BluetoothPassword,
            HelpText = AppResources.HELP_BLUETOOTH_PASSWORD,
            HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
        },
        new ConfigurationListItem
        {
            Icon = "menu_loop_reset",
            Text = AppResources.MENU_LOOPS_RESET,
            Parameter = ConfigurationModelType.LoopsReset,
            HelpText = AppResources.HELP_LOOP_RESET,
            HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
        },
        new ConfigurationListItem
        {
            Icon = "menu_factory_reset",
            Text = AppResources.MENU_FACTORY_RESET,
            Parameter = ConfigurationModelType.FactoryReset,
            HelpText = AppResources.HELP_FACTORY_RESET,
            HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
        },
    };


    public AsyncCommand DisconnectDeviceCommand { get; set; }
    public AsyncCommand GoToNotificationCommand { get; set; }
    public AsyncCommand EditNameCommand { get; set; }
        
    /// <summary>
    /// Logs the exception message from InitializeData, alongside the DigitalLogger error code.
    /// </summary>
    readonly ILogger _logger = MetroLog.LoggerFactory.GetLogger("MainConfigurationViewModel");

    public MainConfigurationViewModel(
        IBluetoothCommunicator bluetoothCommunicator, 
        ICommandFetcher commandFetcher, 
        ICommandWriter commandWriter,
        IEcosystemNotificationManager notificationManager,
        IEcosystemApplicationVersionManager applicationVersionManager
    ) : base(commandFetcher, commandWriter)
    {
        _bluetoothCommunicator = bluetoothCommunicator;
        _notificationManager = notificationManager;
        _applicationVersionManager = applicationVersionManager;
        
        DisconnectDeviceCommand = new AsyncCommand(DisconnectDevice);
        EditNameCommand = new AsyncCommand(EditNameCommandAction);
        
        GoToNotificationCommand = new AsyncCommand(GoToNotification);
        
        // The messenger holds this view model weakly, so these registrations do not keep it alive.
        // A false result is ignored and does not clear an icon already marked done.
        WeakReferenceMessenger.Default.Register<TeachInResultMessage>(this, (m, e) =>
        {
            if (!e.Value) return;
            
            // SingleOrDefault throws if more than one item has the TeachIn type, so ConfigSection2
            // must hold at most one.
            var item = ConfigSection2.SingleOrDefault(x => (ConfigurationModelType)x.Parameter == ConfigurationModelType.TeachIn);
            if (item != null)
            {
                item.StatusIcon = "action_done_icon";
                _teachInDone = true;
            }
        });
        
        WeakReferenceMessenger.Default.Register<ServiceModeActivationMessage>(this, (m, e) =>
        {
            // Any value other than Activated hides the service mode entry.
            ServiceModeVisible = e.Value == Activation.Activated;
        });
        
        WeakReferenceMessenger.Default.Register<NotificationRefreshMessage>(this, (m, e) =>
        {
            if (!e.Value) return;

            // Fire-and-forget: the handler does not wait for the notification fetch, and its
            // exceptions are not observed here.
            _ = HandleNotifications();
        });
    }

    /// <summary>
    /// async void, so callers cannot await the write. The guards run in order: skip during
    /// initialization, then consume the one-shot failure flag, then write.
    /// </summary>
    public async void LedActivationChanged(bool activated)
    {
        if (_initializing)
            return;
        
        if (_processFailedOperation)
        {
            _processFailedOperation = false;
            return;
        }
        
        // The toggle only maps to Medium or Off; any other brightness the device may support
        // cannot be chosen here.
        var value = activated ? LedBrightness.Medium : LedBrightness.Off;

        var report = await CommandWriter.Write(CommandType.LedIntensitySetCmd, value); 
        // On success the UI state already matches the device, so nothing more is needed.
        if (report.Status == MessageReportStatus.Succeeded) return;
        
        SnackBarNotifier.Notify(SnackBarType.Error, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_FAILED, 3);

        // The flag must be set before IsLedActive is reverted. If the revert raises another
        // LedActivationChanged call, that call then returns without writing the old value back.
        _processFailedOperation = true;
        IsLedActive = !activated;
    }

    public string DeviceName
    {
        get => _deviceName;
        set => SetProperty(ref _deviceName, value);
    }

    public string DeviceId
    {
        get => _deviceId;
        set => SetProperty(ref _deviceId, value);
    }

    public string DeviceVoltage
    {
        get => _deviceVoltage;
        set => SetProperty(ref _deviceVoltage, value);
    }

    public string DeviceOperatingTime
    {
        get => _deviceOperatingTime;
        set => SetProperty(ref _deviceOperatingTime, value);
    }

    public bool IsLedActive
    {
        get => _isLedActive;
        set => SetProperty(ref _isLedActive, value);
    }

    public bool ServiceModeVisible
    {
        get => _serviceModeVisible;
        set => SetProperty(ref _serviceModeVisible, value);
    }

    /// <summary>
    /// Null assignments, such as a list clearing its selection, are ignored, so the last chosen
    /// item stays selected.
    /// </summary>
    public ConfigurationListItem SelectedSectionItem
    {
        get => _selectedSectionItem;
        set
        {
            if (value != null)
                SetProperty(ref _selectedSectionItem, value);
        }
    }

    public int NotificationCounter
    {
        get => _notificationCounter;
        set => SetProperty(ref _notificationCounter, value);
    }

    public Visibility NotificationCounterVisibility
    {
        get => _notificationCounterVisibility;
        set => SetProperty(ref _notificationCounterVisibility, value);
    }

    /// <summary>
    /// Shows the edit popup with the current name. A blank result or the same name returns with no
    /// write.
    /// </summary>
    private async Task EditNameCommandAction()
    {
        var newName = await PopupGenerator.Show<string>(new EditName(DeviceName));
        if (string.IsNullOrWhiteSpace(newName) || newName == DeviceName) return;
            
        // Null and vertical-tab characters are trimmed from both ends before the write, just as
        // they are trimmed from the name read in InitializeData.
        var report = await CommandWriter.Write(CommandType.SensorNameSetGet, newName.Trim('\0', Convert.ToChar(0x0B)));
        if (report.Status != MessageReportStatus.Succeeded)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_FAILED, 2);
            return;
        }
            
        // The local name is only updated after the device confirms the write; the untrimmed popup
        // text is stored.
        DeviceName = newName;
        SnackBarNotifier.Notify(SnackBarType.Success, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
    }

    public async Task GoToNotification()
    {
        await GoToPage("NotificationPage", true);
    }

    /// <summary>
    /// Asks for confirmation first. Cancel leaves the connection and service mode watcher
    /// untouched.
    /// </summary>
    public async Task DisconnectDevice()
    {
        if (!await PopupGenerator.Show(new MessagePopup(AppResources.POPUP_MESSAGE_DISCONNECTION, "Request", true, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_DISCONNECT, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CANCEL, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_MESSAGE_ARE_YOU_SURE)))
            return;

        // The service mode watcher is stopped before disconnecting, so it does not keep running
        // after the sensor is gone.
        ServiceModeWatcher.Stop();
        await SensorDisconnector.DisconnectFromSensor();
        
        GoToSearchDevicePage(true);
    }

    #region Initialize Data

    /// <summary>
    /// async void; callers cannot await it or catch its exceptions, which is why the body has its
    /// own try/catch. One batched fetch gives a report per command keyed by CommandType. Each
    /// property falls back to "Unknown" or "N/A" when its own report failed.
    /// </summary>
    public async void InitializeData()
    {
        // Cleared in finally, so LED writes are enabled again even after a null report or an
        // exception.
        _initializing = true;
        
        try
        {
            var report = await CommandFetcher.GetMultiData([CommandType.ServiceModeStatusGet, CommandType.LedIntensityGet, CommandType.SensorNameSetGet, CommandType.SensorNumberGet, CommandType.VccPowerSupplyStatusGet, CommandType.SoftwareVersionInformationGet, CommandType.TeachInStatusGet]);
            // A null report means the whole batch failed; all properties keep their previous
            // values.
            if (report == null)
            {
                DigitalLogger.LogError(DigitalError.ErrorRetrievingData);
                SnackBarNotifier.Notify(SnackBarType.Error, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_FAILED, 4);
                return;
            }
            
            var reportServiceMode = MessageReportWithDataCaster.GetServiceMode(report[CommandType.ServiceModeStatusGet]);
            // Hidden unless the read succeeded and the device reports Activated.
            ServiceModeVisible = reportServiceMode.Status == MessageReportStatus.Succeeded && reportServiceMode.Result.Value == Activation.Activated;
            
            var reportLedActivation = MessageReportWithDataCaster.GetLedActivation(report[CommandType.LedIntensityGet]);
            // Any brightness other than Off shows as active, e.g. Medium or a higher level turns
            // the toggle on.
            IsLedActive = reportLedActivation.Status == MessageReportStatus.Succeeded && reportLedActivation.Result.Value != LedBrightness.Off;
            
            var reportDeviceName = MessageReportWithDataCaster.GetSensorName(report[CommandType.SensorNameSetGet]);
            // Null and vertical-tab padding is removed from both ends of the device name.
            DeviceName = reportDeviceName.Status == MessageReportStatus.Succeeded ? reportDeviceName.Result.Value.Trim('\0', Convert.ToChar(0x0B)) : "Unknown";
            
            var reportDeviceId = MessageReportWithDataCaster.GetCanNumber(report[CommandType.SensorNumberGet]);
            DeviceId = reportDeviceId.Status == MessageReportStatus.Succeeded ? reportDeviceId.Result.Value.ToString() : "Unknown";
            
            var reportDeviceVoltage = MessageReportWithDataCaster.GetPowerSupply(report[CommandType.VccPowerSupplyStatusGet]);
            // The raw value is scaled by 0.1 and formatted with two decimals in invariant culture,
            // e.g. 125 becomes "12.50" whatever the phone's locale.
            DeviceVoltage = reportDeviceVoltage.Status == MessageReportStatus.Succeeded
                ? (reportDeviceVoltage.Result.Value * 0.1).ToString("N2", CultureInfo.InvariantCulture)
                : "N/A";

            var reportDeviceOperatingTime = MessageReportWithDataCaster.GetOperatingTime(report[CommandType.SoftwareVersionInformationGet]);
            // The raw value is divided by 24 before display, e.g. 72 becomes "3".
            DeviceOperatingTime = reportDeviceOperatingTime.Status == MessageReportStatus.Succeeded
                ? (reportDeviceOperatingTime.Result.Value / 24).ToString()
                : "N/A";

            var reportTeachIn = MessageReportWithDataCaster.GetTeachInStatus(report[CommandType.TeachInStatusGet]);
            var item = ConfigSection2.SingleOrDefault(x => (ConfigurationModelType)x.Parameter == ConfigurationModelType.TeachIn);
            if (item != null)
            {
                // Any failure or a status other than Done marks the entry with a warning icon.
                // Done also sets _teachInDone, which routes the teach-in menu item to TeachInPage.
                if (reportTeachIn.Status == MessageReportStatus.Succeeded && reportTeachIn.Result.Value == TeachInStatus.Done)
                {
                    item.StatusIcon = "action_done_icon";
                    _teachInDone = true;
                }
                else
                {
                    item.StatusIcon = "warning_icon";
                }
            }

            // Not awaited, so the badge update can finish after this method returns.
            _ = HandleNotifications();

            // Values from successful reads stay applied; one snackbar reports that at least one of
            // the batched reads failed.
            if (report.Select(x => x.Value.Status).Any(x => x != MessageReportStatus.Succeeded))
            {
                SnackBarNotifier.Notify(SnackBarType.Error, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_COMMAND_INCOMPLETE, 4);
            }
        }
        catch (Exception e)
        {
            DigitalLogger.LogError(DigitalError.ErrorRetrievingData);
            _logger.Error($"Error when InitializeData : {e.Message}");
        }
        finally
        {
            _initializing = false;
        }
    }

    #endregion

    #region Commands
    
    
    
    /// <summary>
    /// async void dispatcher for the selected menu item; it does nothing until an item has been
    /// selected.
    /// </summary>
    public async void HandleSelectedItemAction()
    {
        if (SelectedSectionItem == null)
            return;

        var selectedType = (ConfigurationModelType)SelectedSectionItem.Parameter;
        
        switch (selectedType)
        {
            case ConfigurationModelType.TeachIn:
                // When teach-in is not yet done, the output logic page opens instead of the
                // teach-in page, in both cases with Initial=false.
                if(_teachInDone)
                    await GoToPage("TeachInPage?Initial=false", true);
                else
                    await GoToPage(nameof(OutputLogicPage)+"?Initial=false", true);
                break;
            case ConfigurationModelType.Loops:
                // Loops are blocked only while the teach-in entry shows "warning_icon". If
                // InitializeData has not set the icon yet, navigation goes ahead.
                var item = ConfigSection2.SingleOrDefault(x => (ConfigurationModelType)x.Parameter == ConfigurationModelType.TeachIn);
                if (item != null && item.StatusIcon == "warning_icon")
                {
                    await PopupGenerator.Show(new MessagePopup("Teach-in not done, can't configure loops", $"{EnumAlertLevel.Warning.ToString()}", true, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK));
                    return;
                }
                GoToPage("LoopTeachInPage?Initial=false&FromTeachIn=false", true);
                break;
            case ConfigurationModelType.Favorites:
                GoToPage(nameof(MyConfigurationsPage), true);
                break;
            case ConfigurationModelType.Diagnostic:
                GoToPage(nameof(DiagnosticsPage), true);
                break;
            case ConfigurationModelType.ServiceMode:
                GoToPage(nameof(ServiceModePage), true);
                break;
            case ConfigurationModelType.BluetoothPassword:
                GoToPage(nameof(ChangeBluetoothPasswordPage), true);
                break;
            case ConfigurationModelType.LoopsReset:
                LoopsReset();
                break;
            case ConfigurationModelType.FactoryReset:
                FactoryReset();
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(selectedType), selectedType, null);
        }
    }

    /// <summary>
    /// Confirmation first. On success the loop passage tracker is reset and the no-teach-in page
    /// opens. The device name is URI-escaped for the query string, and a null name becomes empty.
    /// </summary>
    private async void FactoryReset()
    {
        if (!await PopupGenerator.Show(new MessagePopup(AppResources.FACTORY_RESET_SENSOR, $"{EnumAlertLevel.Request.ToString()}", true, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CONFIRM, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CANCEL,  QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_MESSAGE_ARE_YOU_SURE)))
            return;
        
        var report = await CommandWriter.Write(CommandType.DefaultResettingTrigger, FactoryResetType.FactoryReset);
        if (report.Status == MessageReportStatus.Succeeded)
        {
            SnackBarNotifier.Notify(SnackBarType.Success, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
            LoopPassageControlTracker.Reset();
            await GoToPage(nameof(DeviceConnectedNoTeachInPage)+$"?DeviceName={Uri.EscapeDataString(DeviceName ?? string.Empty)}", true);
        }
        else
            SnackBarNotifier.Notify(SnackBarType.Error, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_FAILED, 2);
    }

    /// <summary>
    /// After confirmation, three reset writes are sent one after another: loop 1, loop 2, then all
    /// loops. Each runs whatever the result of the one before.
    /// </summary>
    private async void LoopsReset()
    {
        if (!await PopupGenerator.Show(new MessagePopup(AppResources.FACTORY_LOOPS_RESET, $"{EnumAlertLevel.Request.ToString()}", true, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CONFIRM, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CANCEL,  QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.POPUP_MESSAGE_ARE_YOU_SURE)))
            return;
        
        var reportLoop1 = await CommandWriter.Write(CommandType.LoopResettingTrigger, PreSettingsType.Loop1);
        var reportLoop2 = await CommandWriter.Write(CommandType.LoopResettingTrigger, PreSettingsType.Loop2);
        var reportAll = await CommandWriter.Write(CommandType.LoopResettingTrigger, PreSettingsType.AllLoops);
        
        // If any of the three writes succeeded, open loop editors, loop viewers and the passage
        // tracker are told to reset.
        if (reportLoop1.Status == MessageReportStatus.Succeeded || reportLoop2.Status == MessageReportStatus.Succeeded || reportAll.Status == MessageReportStatus.Succeeded)
        {
            WeakReferenceMessenger.Default.Send(new QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message.ResetLoopMessage(null));
            MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.Reset);
            LoopPassageControlTracker.Reset();
        }
        
        // An error snackbar replaces the success one if any write reports Failed, even when
        // another write succeeded and the reset steps above already ran.
        if (reportLoop1.Status == MessageReportStatus.Failed || reportLoop2.Status == MessageReportStatus.Failed || reportAll.Status == MessageReportStatus.Failed)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_FAILED, 2);
            return;
        }
        
        SnackBarNotifier.Notify(SnackBarType.Success, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
    }
    
    /// <summary>
    /// The badge is hidden with a count of 0 whenever a fetch fails, the list is empty or nothing
    /// is new. Otherwise it shows the unread count capped at 99, e.g. 120 new items show as 99.
    /// </summary>
    public async Task HandleNotifications()
    {
        var notifications = await _notificationManager.Get(30);
        if (notifications.Status != CalvinixReportStatus.Succeeded)
        {
            NotificationCounter = 0;
            NotificationCounterVisibility = Visibility.Hidden;
            return;
        }
        
        if (notifications.Data.Items.Count == 0)
        {
            NotificationCounter = 0;
            NotificationCounterVisibility = Visibility.Hidden;
            return;
        }

        // Only the first notification in the AppVersion category is passed on; it is null when
        // there is none.
        var versionNotification = notifications.Data.Items.Where(x => x.CategoryId == (long)NotificationCategory.AppVersion).FirstOrDefault();
        if (await ManageApplicationVersionNotification(versionNotification))
        {
            // A true result means the version check may have changed the notification list, so it
            // is fetched again before counting.
            notifications = await _notificationManager.Get(30);
        }
        
        // The same guards run again because the refetched result can fail or be empty even though
        // the first fetch did not.
        if (notifications.Status != CalvinixReportStatus.Succeeded)
        {
            NotificationCounter = 0;
            NotificationCounterVisibility = Visibility.Hidden;
            return;
        }
        
        if (notifications.Data.Items.Count == 0)
        {
            NotificationCounter = 0;
            NotificationCounterVisibility = Visibility.Hidden;
            return;
        }
        
        var itemsNotRead = notifications.Data.Items.Where(x => x.IsNew).ToList();
        if (itemsNotRead.Count == 0)
        {
            NotificationCounter = 0;
            NotificationCounterVisibility = Visibility.Hidden;
            return;
        }
        
        NotificationCounter = itemsNotRead.Count > 99 ? 99 : itemsNotRead.Count;
        NotificationCounterVisibility = Visibility.Visible;
    }
    
    /// <summary>
    /// Returns true when the notification list should be refetched. False means the store check
    /// failed, or the app is current and there is no version notification to remove.
    /// </summary>
    private async Task<bool> ManageApplicationVersionNotification(Notification newVersionNotification)
    {
        // An unknown user sends an empty email rather than null.
        var userEmail = CommonUserManager.GetUserInfo()?.Email ?? string.Empty;
        
        var currentVersion = AppInfo.Current.VersionString;
        // Used negated below, so the request sets NotifyGivenEmail only when no version
        // notification exists yet.
        var notifyGivenEmail = newVersionNotification != null;
        
        var checkApplicationStore = await _applicationVersionManager.CheckAppVersion(new ApplicationVersionCheckRequest()
        {
            Email = userEmail,
            Platform = DeviceInfo.Current.Platform.ToString(),
            NotifyGivenEmail = !notifyGivenEmail,
            AppVersion = currentVersion
        });
        
        if (checkApplicationStore.Status != CalvinixReportStatus.Succeeded)
            return false;

        // Compared as plain strings, so any difference, including formatting, counts as a
        // different version.
        if (checkApplicationStore.Data.VersionNumber == currentVersion)
        {
            if (newVersionNotification == null)
                return false;
            
            // The app is current, so the existing version notification is deleted and true makes
            // the caller refetch.
            await _notificationManager.Delete(newVersionNotification.Id);
            return true;
        }

        // The store version differs from the installed one, so true is returned and the list
        // refetched.
        return true;
    }
    
    #endregion
}
