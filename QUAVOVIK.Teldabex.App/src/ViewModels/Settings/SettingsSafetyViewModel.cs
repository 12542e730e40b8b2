/*
 * Loads the sensor's safety parameters into a per-setting dictionary, turns them into four list
 * sections, three toggles and a laser-immunity selector, and writes edits back when the Safety tab
 * is applied. InitDataFromSensor fills _settingData from one multi-command read, and
 * InitSettingsSections then builds the bound collections and toggles from it. Pickers and the
 * generated property-change handlers write new values into the same SettingData entries. Each edit
 * marks the Safety tab as pending in SettingsUpdateTracker and messages the settings page to show
 * its Apply button. An ApplySettingsMessage for the Safety tab passes every entry to the base
 * Apply, and AfterSuccessfulApply makes the applied values the new baseline.
 */
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Enums;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Models.Tabs;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.DipSwitch;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Settings;
using QUAVOVIK.Teldabex.Logic.User;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Swan;

namespace QUAVOVIK.Teldabex.App.ViewModels.Settings;

[ObservableObject]
public partial class SettingsSafetyViewModel : SettingsCommonViewModel
{
    /// <summary>
    /// The four bound sections are replaced as whole collections in InitSettingsSections.
    /// HandleSettingSelectionItemsChanged and ExtractParametersToSafetyValidation search them by
    /// each item's Parameter, so every item's Parameter must be a SafetySettingType that has an
    /// entry in _settingData.
    /// </summary>
    [ObservableProperty] private ObservableRangeCollection<ConfigurationListItem> _safetyGeneralSectionItems;
    [ObservableProperty] private ObservableRangeCollection<ConfigurationListItem> _safetyThresholdSectionItems;
    [ObservableProperty] private ObservableRangeCollection<ConfigurationListItem> _safetySidescreenSectionItems;
    [ObservableProperty] private ObservableRangeCollection<ConfigurationListItem> _safetyAdvancedSectionItems;


    /// <summary>
    /// These three toggles mirror the FogFilter, BackgroundActivation and AntiMasking entries as
    /// plain booleans. Their generated change handlers convert each value back to
    /// BiStateActivation.
    /// </summary>
    [ObservableProperty] private bool _isFogFilterActivated;
    [ObservableProperty] private bool _isBackgroundActivated;
    [ObservableProperty] private bool _isAntiMaskingActivated;
    /// <summary>
    /// The laser immunity choice is held as the integer value of the Immunity enum. It is converted
    /// in both directions with a plain cast.
    /// </summary>
    [ObservableProperty] private int _selectedLaserImmunity;
    /// <summary>
    /// True only when the sensor reports a finished teach-in. A TeachInResultMessage can also
    /// change it at any time.
    /// </summary>
    [ObservableProperty] private bool _isViewerEnabled;

    public AsyncCommand EditFieldDimensionCommand { get; set; }
    public Microsoft.Maui.Controls.Command ResetCommand { get; set; }
    /// <summary>
    /// The single source of truth for every safety parameter on this tab. Each SettingData keeps
    /// the value read from the sensor, the value being edited, the selectable values and the
    /// command used to write it. Keys come only from GetSettingType, so there is one entry per
    /// fetched command.
    /// </summary>
    private readonly Dictionary<SafetySettingType, SettingData> _settingData = new();
    /// <summary>
    /// Read from the Dip3 switch during InitDataFromSensor. When true, the curtains-number row is
    /// shown disabled and read-only, and HandleSetting shows a message instead of opening the
    /// picker.
    /// </summary>
    private bool _dip3Enabled;

    /// <summary>
    /// Starts the viewer flag from the session's last known teach-in state, so the flag is correct
    /// before the sensor is read again. It also subscribes to the apply and teach-in messages.
    /// </summary>
    public SettingsSafetyViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface.ICommonSettingDataFetcher settingDataFetcher) : base(commandFetcher, commandWriter, settingDataFetcher)
    {
        IsViewerEnabled = AppSessionContext.TeachInDone;
        EditFieldDimensionCommand = new(EditFieldDimension, null);
        ResetCommand = new(Reset);

        // WeakReferenceMessenger holds the recipient only weakly, so these registrations do not
        // keep the view model alive. Within the handler, e is the message and m is this instance.
        WeakReferenceMessenger.Default.Register<ApplySettingsMessage>(this, async (m, e) =>
        {
            if (e.Value != SettingsTabType.Safety) return;
            // Every entry is passed to Apply, changed or not, and the base class decides what is
            // written. The dictionary is read when the message arrives, so it reflects the latest
            // edits.
            await Apply(_settingData.Select(x => x.Value).ToList());
        });

        // The teach-in result arrives as a message, so the viewer button follows a teach-in that
        // finishes elsewhere without a new sensor read.
        WeakReferenceMessenger.Default.Register<TeachInResultMessage>(this, (m, e) =>
        {
            IsViewerEnabled = e.Value;
        });
    }

    /// <summary>
    /// Async void, so the caller does not wait for the popup, and an exception thrown here is not
    /// returned to the caller.
    /// </summary>
    public override async void HandleSetting(ConfigurationListItemExtended selectedItem)
    {
        // A disabled curtains-number row exists only when _dip3Enabled was true at build time. In
        // that case an info popup explains why the value cannot be changed, and no picker opens.
        if (((SafetySettingType)selectedItem.Parameter) == SafetySettingType.CurtainsNumber && selectedItem.IsDisabled)
        {
            await PopupGenerator.Show(new MessagePopup(AppResources.SETTINGS_SAFETY_CURTAINS_NUMBER_POPUP_MESSAGE, EnumAlertLevel.Info.ToString(), true, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK, "", AppResources.SETTINGS_SAFETY_CURTAINS_NUMBER_POPUP_TITLE));
        }
        else
        {
            base.HandleSetting(selectedItem);
        }
    }

    /// <summary>
    /// Gives the picker its choices and the current selection for a row. The indexer throws
    /// KeyNotFoundException if the row's parameter has no entry in _settingData.
    /// </summary>
    public override (List<ListPickerItemModel>, object) GetSelectedSettingData(ConfigurationListItem selectedSetting)
    {
        var settingData = _settingData[(SafetySettingType)selectedSetting.Parameter];
        return (settingData.AvailableValues, settingData.CurrentValue);
    }

    /// <summary>
    /// Stores a picker result into the matching SettingData and refreshes the side text of the
    /// first row with that parameter. The sections are searched in order: general, threshold,
    /// sidescreen, advanced.
    /// </summary>
    public override void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting)
    {
        try
        {
            var settingType = (SafetySettingType)selectedSetting.Parameter;

            // A single selection is stored as the bare value. Zero or several selections are
            // stored as a list of values, so CurrentValue's runtime type depends on how many items
            // the picker returned.
            _settingData[settingType].CurrentValue = selectedItems.Count == 1 ? selectedItems[0].Value : selectedItems.Select(x => x.Value).ToList();

            // Each early return below skips the remaining searches. The finally block still runs
            // after every return, and also when no section holds the parameter or when a lookup
            // throws.
            var setting = SafetyGeneralSectionItems.FirstOrDefault(x => (SafetySettingType)x.Parameter == settingType);

            if (setting != null)
            {
                setting.SideText = _settingData[settingType].GetCurrentValueName();
                return;
            }

            setting = SafetyThresholdSectionItems.FirstOrDefault(x => (SafetySettingType)x.Parameter == settingType);

            if (setting != null)
            {
                setting.SideText = _settingData[settingType].GetCurrentValueName();
                return;
            }

            setting = SafetySidescreenSectionItems.FirstOrDefault(x => (SafetySettingType)x.Parameter == settingType);

            if (setting != null)
            {
                setting.SideText = _settingData[settingType].GetCurrentValueName();
                return;
            }

            setting = SafetyAdvancedSectionItems.FirstOrDefault(x => (SafetySettingType)x.Parameter == settingType);

            if (setting != null)
            {
                setting.SideText = _settingData[settingType].GetCurrentValueName();
                return;
            }
        }
        finally
        {
            // The tab is marked pending and the Apply button is shown even if the chosen value
            // equals the original. It is also marked pending if no row was found.
            SettingsUpdateTracker.SetStatus(SettingsTabType.Safety, true);

            // Notify SettingsPage in order to refresh Apply buttons state
            WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
            {
                SettingsType = SettingsTabType.Safety,
                ShowApplyButton = true,
            }));
        }
    }

    /// <summary>
    /// Returns false when the sensor read fails. The caller can then skip building the sections
    /// from a partial or empty dictionary.
    /// </summary>
    protected override async Task<bool> InitDataFromSensor()
    {
        // Clears the pending flag before reading, so a reload drops any edits that were not
        // applied.
        SettingsUpdateTracker.SetStatus(SettingsTabType.Safety, false);

        // Emptying the dictionary first is required, because Dictionary.Add below throws on a
        // duplicate key.
        _settingData.Clear();

        // Teach-in status is read before the other settings and saved in the session context. The
        // constructor of the next instance starts from this saved value.
        AppSessionContext.TeachInDone = (await CommandFetcher.Get<TeachInStatus>(CommandType.TeachInStatus)).Result.Value == TeachInStatus.Done;

        IsViewerEnabled = AppSessionContext.TeachInDone;

        // All nineteen parameters are requested in one call. Each requested command must have a
        // case in GetSettingType, or the loop below throws ArgumentOutOfRangeException.
        var settingsResponse = await CommandFetcher.GetMultiData(new List<CommandType>
            {
                CommandType.PresenceTime,
                CommandType.MinObjectSize,
                CommandType.FogFilter,
                CommandType.BackgroundActivation,
                CommandType.AntiMasking,
                CommandType.LookThrough,
                CommandType.OutputConfig,
                CommandType.ExtMonEnable,
                CommandType.CurtainEnable,
                CommandType.ExtMonLogic,
                CommandType.SafeDomeYellow,
                CommandType.SafeDomeResponse,
                CommandType.SafeDomeClearBack,
                CommandType.SafeDomeMinSize,
                CommandType.ZoneControl,
                CommandType.GroundMinSize,
                CommandType.LateralMinSize,
                CommandType.Immunity,
                CommandType.SafeDomeBeamSize,
            }
        );

        // One failed parameter rejects the whole read. _settingData then stays empty, and nothing
        // is built from partial data.
        if (settingsResponse == null || settingsResponse.Any(x => x.Value.Status != MessageReportStatus.Ok))
            return false;

        foreach (var setting in settingsResponse)
        {
            // Each entry combines the command, its value cast to a type that depends on the
            // command, and the selectable items for that command. The available items are fetched
            // with one await per setting, in sequence.
            _settingData.Add(GetSettingType(setting.Key), new(
                setting.Key,
                MessageReportWithDataCaster.ExtractAndCastDataDynamically(setting.Key, setting.Value),
                await SettingDataFetcher.GetSettingAvailableItems(setting.Key)));
        }

        // A null switch state is treated as off, so the curtains-number row stays editable when
        // the Dip3 state is unknown.
        _dip3Enabled = await DipSwitchFetcher.IsEnabled(QUAVOVIK.Teldabex.Domain.CommunicationData.DipSwitchStatus.Dip3) ?? false;

        return true;
    }

    /// <summary>
    /// Builds each section only from the entries present in _settingData, so a missing parameter
    /// simply leaves out its row. The order of the Add calls is the order of the rows on screen.
    /// </summary>
    protected override void InitSettingsSections()
    {
        var generalItems = new ObservableRangeCollection<ConfigurationListItem>();

        // The general section holds presence time and minimum object size. Each row's Parameter is
        // the key used to find its SettingData again later.
        if (_settingData.TryGetValue(SafetySettingType.PresenceTime, out var presenceTimeData))
        {
            generalItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_PRESENCE_TIME,
                SideText = presenceTimeData.GetCurrentValueName(),
                Parameter = SafetySettingType.PresenceTime,
                ItemType = typeof(PresenceTime),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_PRESENCE_TIME,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.MinObjectSize, out var minObjectSizeData))
        {
            generalItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_MIN_OBJECT_SIZE,
                SideText = minObjectSizeData.GetCurrentValueName(),
                Parameter = SafetySettingType.MinObjectSize,
                ItemType = typeof(MinObjectSize),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_MIN_OBJECT_SIZE,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        // Assigning a new collection raises one property change for the whole section, which
        // replaces the rows shown for the previous read.
        SafetyGeneralSectionItems = generalItems;

        // The pattern match is false when the entry is missing or holds any value other than
        // Activated. For example, a stored Deactivated, or a value of another type, gives false.
        IsFogFilterActivated = _settingData.TryGetValue(SafetySettingType.FogFilter, out var fogFilterData) && fogFilterData.CurrentValue is BiStateActivation.Activated;
        IsBackgroundActivated = _settingData.TryGetValue(SafetySettingType.BackgroundActivation, out var backgroundActivationData) && backgroundActivationData.CurrentValue is BiStateActivation.Activated;
        IsAntiMaskingActivated = _settingData.TryGetValue(SafetySettingType.AntiMasking, out var antiMaskingData) && antiMaskingData.CurrentValue is BiStateActivation.Activated;

        // The threshold section's rows later receive the threshold prefix in their validation
        // names.
        var thresholdItems = new ObservableRangeCollection<ConfigurationListItem>();

        if (_settingData.TryGetValue(SafetySettingType.LookThrough, out var lookThroughData))
        {
            thresholdItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_LOOK_THROUGH,
                SideText = lookThroughData.GetCurrentValueName(),
                Parameter = SafetySettingType.LookThrough,
                ItemType = typeof(LookThroughActivation),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_LOOK_THROUGH,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.OutputConfig, out var outputConfigData))
        {
            thresholdItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_OUTPUT_CONFIG,
                SideText = outputConfigData.GetCurrentValueName(),
                Parameter = SafetySettingType.OutputConfig,
                ItemType = typeof(OutputConfigType),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_OUTPUT_CONFIG,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.OutputControl, out var outputControlData))
        {
            thresholdItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_OUTPUT_CONTROL,
                SideText = outputControlData.GetCurrentValueName(),
                Parameter = SafetySettingType.OutputControl,
                ItemType = typeof(TriStateActivation),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_OUTPUT_CONTROL,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.ExternalMonitoring, out var externalMonitoringData))
        {
            thresholdItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_EXTERNAL_MONITORING,
                SideText = externalMonitoringData.GetCurrentValueName(),
                Parameter = SafetySettingType.ExternalMonitoring,
                ItemType = typeof(TriStateActivation),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_EXTERNAL_MONITORING,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.ExternalMonitoringLogic, out var externalMonitoringLogicData))
        {
            thresholdItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_EXTERNAL_MONITORING_LOGIC,
                SideText = externalMonitoringLogicData.GetCurrentValueName(),
                Parameter = SafetySettingType.ExternalMonitoringLogic,
                ItemType = typeof(ExternalMonitoringLogic),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_EXTERNAL_MONITORING_LOGIC,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        SafetyThresholdSectionItems = thresholdItems;

        // The sidescreen section's rows later receive the sidescreen prefix in their validation
        // names.
        var sidescreenItems = new ObservableRangeCollection<ConfigurationListItem>();

        if (_settingData.TryGetValue(SafetySettingType.CurtainsNumber, out var curtainsNumberData))
        {
            // The Dip3 state locks this row both visually and against editing. HandleSetting
            // relies on IsDisabled to show its explanation instead.
            sidescreenItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_CURTAINS_NUMBER,
                SideText = curtainsNumberData.GetCurrentValueName(),
                Parameter = SafetySettingType.CurtainsNumber,
                ItemType = typeof(AreaActivation),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_CURTAINS_NUMBER,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK,
                IsDisabled = _dip3Enabled,
                IsReadOnly = _dip3Enabled
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.SidescreenOutputConfig, out var sidescreenOutputConfigData))
        {
            sidescreenItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_SIDESCREEN_OUTPUT_CONFIG,
                SideText = sidescreenOutputConfigData.GetCurrentValueName(),
                Parameter = SafetySettingType.SidescreenOutputConfig,
                ItemType = typeof(OutputConfigType),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_SIDESCREEN_OUTPUT_CONFIG,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.SidescreenOutputControl, out var sidescreenOutputControlData))
        {
            sidescreenItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_SIDESCREEN_OUTPUT_CONTROL,
                SideText = sidescreenOutputControlData.GetCurrentValueName(),
                Parameter = SafetySettingType.SidescreenOutputControl,
                ItemType = typeof(TriStateActivation),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_SIDESCREEN_OUTPUT_CONTROL,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.SidescreenExternalMonitoring, out var sidescreenExternalMonitoringData))
        {
            sidescreenItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_SIDESCREEN_EXTERNAL_MONITORING,
                SideText = sidescreenExternalMonitoringData.GetCurrentValueName(),
                Parameter = SafetySettingType.SidescreenExternalMonitoring,
                ItemType = typeof(TriStateActivation),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_SIDESCREEN_EXTERNAL_MONITORING,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.SidescreenExternalMonitoringLogic, out var sidescreenExternalMonitoringLogicData))
        {
            sidescreenItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_SIDESCREEN_EXTERNAL_MONITORING_LOGIC,
                SideText = sidescreenExternalMonitoringLogicData.GetCurrentValueName(),
                Parameter = SafetySettingType.SidescreenExternalMonitoringLogic,
                ItemType = typeof(ExternalMonitoringLogic),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_SIDESCREEN_EXTERNAL_MONITORING_LOGIC,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.EnvironmentAdaptation, out var sidescreenEnvironmentAdaptationData))
        {
            sidescreenItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_SIDESCREEN_ENVIRONMENT_ADAPTATION,
                SideText = sidescreenEnvironmentAdaptationData.GetCurrentValueName(),
                Parameter = SafetySettingType.EnvironmentAdaptation,
                ItemType = typeof(BackgroundAdaptation),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_SIDESCREEN_ENVIRONMENT_ADAPTATION,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        SafetySidescreenSectionItems = sidescreenItems;

        // The advanced section holds the ground and lateral uncovered zones. No prefix is added to
        // their validation names.
        var advancedItems = new ObservableRangeCollection<ConfigurationListItem>();

        if (_settingData.TryGetValue(SafetySettingType.GroundUncoveredZone, out var groundUncoveredZoneData))
        {
            advancedItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_GROUND_UNCOVERED_ZONE,
                SideText = groundUncoveredZoneData.GetCurrentValueName(),
                Parameter = SafetySettingType.GroundUncoveredZone,
                ItemType = typeof(HorizontalUncoveredZone),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_LATERAL_UNCOVERED_ZONE,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(SafetySettingType.LateralUncoveredZone, out var lateralUncoveredZoneData))
        {
            advancedItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_SAFETY_LATERAL_UNCOVERED_ZONE,
                SideText = lateralUncoveredZoneData.GetCurrentValueName(),
                Parameter = SafetySettingType.LateralUncoveredZone,
                ItemType = typeof(VerticalUncoveredZone),
                HelpText = AppResources.HELP_SETTINGS_SAFETY_GROUND_UNCOVERED_ZONE,
                HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
            });
        }

        SafetyAdvancedSectionItems = advancedItems;

        // Falls back to 0 when immunity was not read. The cast unboxes CurrentValue as Immunity,
        // so the stored value must be an Immunity.
        SelectedLaserImmunity = _settingData.TryGetValue(SafetySettingType.LaserImmunity, out var laserImmunityData) ? (int)((Immunity)laserImmunityData.CurrentValue) : 0;
    }

    /// <summary>
    /// Runs after the base Apply succeeds. Each entry's current value becomes its new initial
    /// value, so HasBeenUpdated reports no changes until the next edit.
    /// </summary>
    protected override Task AfterSuccessfulApply()
    {
        _settingData.ForEach((setting, data) => { data.ResetInitialValueFromCurrentValue(); });

        // The pending flag is cleared only after the baseline reset. The tab and its data then
        // agree that nothing is waiting to be applied.
        SettingsUpdateTracker.SetStatus(SettingsTabType.Safety, false);

        // Notify SettingsPage in order to refresh Apply buttons state
        WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
        {
            SettingsType = SettingsTabType.Safety,
            ShowApplyButton = false,
        }));

        // The notification is shown only on this success path. Failures are handled by the base
        // Apply.
        SnackBarNotifier.Notify(SnackBarType.Info, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OPERATION_SUCCEEDED);

        return Task.CompletedTask;
    }

    /// <summary>
    /// This switch is the only link between a fetched command and its dictionary key. The names on
    /// each side do not always match; for example, SafeDomeBeamSize is stored as CurtainsNumber.
    /// </summary>
    private SafetySettingType GetSettingType(CommandType commandType)
    {
        // An unmapped command throws instead of being skipped. InitDataFromSensor does not catch
        // this exception.
        return commandType switch
        {
            CommandType.PresenceTime => SafetySettingType.PresenceTime,
            CommandType.SafeDomeBeamSize => SafetySettingType.CurtainsNumber,
            CommandType.SafeDomeYellow => SafetySettingType.SidescreenOutputConfig,
            CommandType.MinObjectSize => SafetySettingType.MinObjectSize,
            CommandType.SafeDomeClearBack => SafetySettingType.SidescreenOutputControl,
            CommandType.FogFilter => SafetySettingType.FogFilter,
            CommandType.SafeDomeResponse => SafetySettingType.SidescreenExternalMonitoring,
            CommandType.CurtainEnable => SafetySettingType.OutputControl,
            CommandType.LookThrough => SafetySettingType.LookThrough,
            CommandType.SafeDomeMinSize => SafetySettingType.SidescreenExternalMonitoringLogic,
            CommandType.Immunity => SafetySettingType.LaserImmunity,
            CommandType.AntiMasking => SafetySettingType.AntiMasking,
            CommandType.BackgroundActivation => SafetySettingType.BackgroundActivation,
            CommandType.ExtMonLogic => SafetySettingType.ExternalMonitoringLogic,
            CommandType.ExtMonEnable => SafetySettingType.ExternalMonitoring,
            CommandType.OutputConfig => SafetySettingType.OutputConfig,
            CommandType.GroundMinSize => SafetySettingType.GroundUncoveredZone,
            CommandType.LateralMinSize => SafetySettingType.LateralUncoveredZone,
            CommandType.ZoneControl => SafetySettingType.EnvironmentAdaptation,
            _ => throw new ArgumentOutOfRangeException(nameof(commandType), commandType, "Unknown Safety setting type"),
        };
    }

    /// <summary>
    /// Shared guard for the generated property-change handlers. It returns false while
    /// InitInProgress is set, so assignments made while the page is being built do not mark the tab
    /// as pending.
    /// </summary>
    private bool WarnValueChanged()
    {
        if (InitInProgress)
            return false;

        // Indicates that tag is about to be updated
        SettingsUpdateTracker.SetStatus(SettingsTabType.Safety, true);

        // Notify SettingsPage in order to refresh Apply buttons state
        WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
        {
            SettingsType = SettingsTabType.Safety,
            ShowApplyButton = true,
        }));

        // True tells the caller to copy the new UI value into its SettingData entry.
        return true;
    }

    /// <summary>
    /// Generated by the toolkit and called after IsFogFilterActivated changes. The bool is mapped
    /// back to BiStateActivation, and a missing entry is ignored.
    /// </summary>
    partial void OnIsFogFilterActivatedChanged(bool value)
    {
        if (!WarnValueChanged() || !_settingData.TryGetValue(SafetySettingType.FogFilter, out var fogFilterData))
            return;

        fogFilterData.CurrentValue = value ? BiStateActivation.Activated : BiStateActivation.Deactivated;
    }

    partial void OnIsBackgroundActivatedChanged(bool value)
    {
        if (!WarnValueChanged() || !_settingData.TryGetValue(SafetySettingType.BackgroundActivation, out var backgroundActivationData))
            return;

        backgroundActivationData.CurrentValue = value ? BiStateActivation.Activated : BiStateActivation.Deactivated;
    }

    partial void OnIsAntiMaskingActivatedChanged(bool value)
    {
        if (!WarnValueChanged() || !_settingData.TryGetValue(SafetySettingType.AntiMasking, out var antiMaskingData))
            return;

        antiMaskingData.CurrentValue = value ? BiStateActivation.Activated : BiStateActivation.Deactivated;
    }

    /// <summary>
    /// The integer is cast back to Immunity without a range check. For example, 2 is stored as
    /// (Immunity)2 whether or not that value is named in the enum.
    /// </summary>
    partial void OnSelectedLaserImmunityChanged(int value)
    {
        if (!WarnValueChanged() || !_settingData.TryGetValue(SafetySettingType.LaserImmunity, out var laserImmunityData))
            return;

        laserImmunityData.CurrentValue = (Immunity)value;
    }

    /// <summary>
    /// Lists every changed parameter, keyed by its write command, with a display name and a display
    /// value used for the safety confirmation.
    /// </summary>
    protected override Dictionary<CommandType, ParameterValidation> ExtractParametersToSafetyValidation()
    {
        var updateCommands = new Dictionary<CommandType, ParameterValidation>();

        // Only list rows are visited here; the toggles and immunity are handled after the loop.
        // Each row's parameter must have an entry in _settingData, or the indexer throws.
        foreach (var listItem in
                 SafetyGeneralSectionItems
                     .Concat(SafetyThresholdSectionItems)
                     .Concat(SafetySidescreenSectionItems)
                     .Concat(SafetyAdvancedSectionItems))
        {
            var data = _settingData[(SafetySettingType)listItem.Parameter];

            if (data.HasBeenUpdated())
            {
                var name = listItem.Text;

                // A parameter found in the threshold section gets the threshold prefix plus the
                // lowercased row text. For example, a threshold row named "Output config" becomes
                // the prefix followed by "output config".
                if (SafetyThresholdSectionItems.Any(x => ((SafetySettingType)x.Parameter).Equals(listItem.Parameter)))
                {
                    name = $"{AppResources.SETTINGS_THRESHOLD_SAFETY_PARAMETERS_PREFIX} {listItem.Text.ToLower()}";
                }
                
                // The sidescreen check runs after the threshold check. If a parameter were in both
                // sections, the sidescreen name would win.
                if (SafetySidescreenSectionItems.Any(x => ((SafetySettingType)x.Parameter).Equals(listItem.Parameter)))
                {
                    name = $"{AppResources.SETTINGS_SIDESCREENS_SAFETY_PARAMETERS_PREFIX} {listItem.Text.ToLower()}";
                }

                // For list rows the reported value is the side text shown to the user, not the raw
                // value. Add throws if two rows share a command.
                updateCommands.Add(data.RelatedCommandType, new() { Name = name, CurrentValue = listItem.SideText });
            }
        }

        // These four entries are read with the indexer, so they must exist whenever this runs.
        // Their reported values are the bool or int bound to the UI rather than side text.
        if (_settingData[SafetySettingType.FogFilter].HasBeenUpdated())
        {
            updateCommands.Add(CommandType.FogFilter, new() { Name = AppResources.SETTINGS_SAFETY_FOG_FILTER, CurrentValue = IsFogFilterActivated });
        }

        if (_settingData[SafetySettingType.BackgroundActivation].HasBeenUpdated())
        {
            updateCommands.Add(CommandType.BackgroundActivation, new() { Name = AppResources.SETTINGS_SAFETY_BACKGROUND, CurrentValue = IsBackgroundActivated });
        }

        if (_settingData[SafetySettingType.AntiMasking].HasBeenUpdated())
        {
            updateCommands.Add(CommandType.AntiMasking, new() { Name = AppResources.SETTINGS_SAFETY_ANTI_MASKING, CurrentValue = IsAntiMaskingActivated });
        }

        if (_settingData[SafetySettingType.LaserImmunity].HasBeenUpdated())
        {
            updateCommands.Add(CommandType.Immunity, new() { Name = AppResources.SETTINGS_SAFETY_LASER_IMMUNITY, CurrentValue = SelectedLaserImmunity });
        }

        return updateCommands;
    }

    #region Commands

    /// <summary>
    /// Opens the field viewer, but first gives the user a chance to keep pending edits. If the user
    /// cancels the discard prompt, nothing is sent.
    /// </summary>
    private async Task EditFieldDimension()
    {
        if (!await HandleUpdatesInProgress())
            return;

        // Force base settings page tab back in order to init a refresh when returning from viewer page
        WeakReferenceMessenger.Default.Send(new ChangeSettingTabMessage(SettingsTabType.Safety));

        // Sent after the settings tab message, so the settings page has already been set to Safety
        // and will refresh when the viewer is left.
        WeakReferenceMessenger.Default.Send(new ChangeToTabMessage(TabType.Viewer));
    }

    /// <summary>
    /// Returns true when there is nothing pending or when the user confirms discarding the pending
    /// edits. It returns false only when the user cancels.
    /// </summary>
    private async Task<bool> HandleUpdatesInProgress()
    {
        // Checks only the Safety flag, so pending edits on other tabs never trigger this prompt.
        if (!SettingsUpdateTracker.SafetyUpdating)
            return true;

        // A false result from the popup is the cancel button, which leaves edits and navigation
        // unchanged.
        if (!await PopupGenerator.Show(new MessagePopup(AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE, EnumAlertLevel.Warning.ToString(), true, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CONFIRM, QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_CANCEL, AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE_TITLE)))
            return false;

        // Notify SettingsPage in order to refresh Apply buttons state
        WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
        {
            SettingsType = SettingsTabType.Safety,
            ForceRefresh = true,
        }));

        // After confirmation the page is asked to force a refresh. The refresh reloads from the
        // sensor and drops the edits that were not applied.
        return true;
    }

    private void Reset()
    {
    }
    #endregion
}
