/*
 * Loads the sensor's opening parameters into a per-setting dictionary, turns them into the
 * opening-condition, settings and advanced list sections and the radar-immunity slider, and writes
 * edits back when the Opening tab is applied. InitDataFromSensor fills _settingData from one
 * multi-command read, and InitSettingsSections then builds the bound collections from it. Pickers
 * and the slider write new values into the same SettingData entries; each edit marks the Opening
 * tab as pending in SettingsUpdateTracker and messages the settings page to show its Apply button.
 * The buttons open the viewer tab, the virtual opening buttons and the radar teach-in.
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
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Settings;
using QUAVOVIK.Teldabex.Logic.User;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Swan;
using CommonResources = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources;

namespace QUAVOVIK.Teldabex.App.ViewModels.Settings;

[ObservableObject]
public partial class SettingsOpeningViewModel : SettingsCommonViewModel
{
    /// <summary>
    /// InitSettingsSections replaces these collections with new instances instead of clearing them,
    /// so each replacement raises a property change.
    /// </summary>
    [ObservableProperty] private ObservableRangeCollection<ConfigurationListItem> _openingConditionsSectionItems;
    [ObservableProperty] private ObservableRangeCollection<ConfigurationListItem> _openingSettingsSectionItems;
    [ObservableProperty] private ObservableRangeCollection<ConfigurationListItem> _openingAdvancedSettingsSectionItems;

    /// <summary>
    /// The radar immunity level shown by the slider, held as the integer value of RImmunity.
    /// </summary>
    [ObservableProperty] private int _selectedRadarImmunity;
    /// <summary>
    /// Mirrors the teach-in done flag. It is set at construction, on each sensor read, and whenever
    /// a TeachInResultMessage arrives.
    /// </summary>
    [ObservableProperty] private bool _isViewerEnabled;

    public AsyncCommand EditFieldDimensionCommand { get; set; }
    public AsyncCommand EditVirtualButtonCommand { get; set; }
    public AsyncCommand RadarTeachInCommand { get; set; }
    public Microsoft.Maui.Controls.Command ResetCommand { get; set; }

    /// <summary>
    /// One entry per setting read from the sensor, keyed by setting type. The pickers and the
    /// slider write into these same entries, and Apply sends all of them. A missing key means its
    /// list item is never created.
    /// </summary>
    private readonly Dictionary<OpeningSettingType, SettingData> _settingData = new();

    public SettingsOpeningViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter, QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface.ICommonSettingDataFetcher settingDataFetcher) : base(commandFetcher, commandWriter, settingDataFetcher)
    {
        IsViewerEnabled = AppSessionContext.TeachInDone;
        EditFieldDimensionCommand = new(EditFieldDimension, null);
        EditVirtualButtonCommand = new(EditVirtualButton, null);
        RadarTeachInCommand = new(RadarTeachIn, null);
        ResetCommand = new(Reset);

        // The apply message is broadcast for every tab, so only Opening is handled here. All
        // entries are passed, not just the changed ones.
        WeakReferenceMessenger.Default.Register<ApplySettingsMessage>(this, async (m, e) =>
        {
            if (e.Value != SettingsTabType.Opening) return;
            await Apply(_settingData.Select(x => x.Value).ToList());
        });

        WeakReferenceMessenger.Default.Register<TeachInResultMessage>(this, (m, e) =>
        {
            IsViewerEnabled = e.Value;
        });
    }

    public override (List<ListPickerItemModel>, object) GetSelectedSettingData(ConfigurationListItem selectedSetting)
    {
        // Parameter holds the OpeningSettingType that TryAddItem stored. Items exist only for
        // entries present in the dictionary, so the lookup finds one.
        var settingData = _settingData[(OpeningSettingType)selectedSetting.Parameter];
        return (settingData.AvailableValues, settingData.CurrentValue);
    }

    public override void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting)
    {
        try
        {
            var settingType = (OpeningSettingType)selectedSetting.Parameter;

            // One selected item stores its bare value; any other count stores a list of values.
            // For example, picking two items gives a two-element list, and picking none gives an
            // empty list.
            _settingData[settingType].CurrentValue = selectedItems.Count == 1 ? selectedItems[0].Value : selectedItems.Select(x => x.Value).ToList();

            // The edited item can be in any of the three sections, so all of them are searched by
            // parameter to refresh its displayed value.
            var setting = OpeningConditionsSectionItems
                .Concat(OpeningSettingsSectionItems)
                .Concat(OpeningAdvancedSettingsSectionItems)
                .FirstOrDefault(x => (OpeningSettingType)x.Parameter == settingType);

            if (setting != null)
            {
                setting.SideText = _settingData[settingType].GetCurrentValueName();
            }
        }
        finally
        {
            // Runs in finally, so the tab is marked pending and Apply is shown even if the update
            // above throws; the exception then still propagates.
            SettingsUpdateTracker.SetStatus(SettingsTabType.Opening, true);

            // Notify SettingsPage in order to refresh Apply buttons state
            WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
            {
                SettingsType = SettingsTabType.Opening,
                ShowApplyButton = true,
            }));
        }
    }

    protected override async Task<bool> InitDataFromSensor()
    {
        // Status and entries are reset before the read. Without the Clear, a reload would throw on
        // the duplicate Add below.
        SettingsUpdateTracker.SetStatus(SettingsTabType.Opening, false);

        _settingData.Clear();

        // The teach-in status is read separately, before the multi-command read, and only Done
        // counts as finished.
        AppSessionContext.TeachInDone = (await CommandFetcher.Get<TeachInStatus>(CommandType.TeachInStatus)).Result.Value == TeachInStatus.Done;

        IsViewerEnabled = AppSessionContext.TeachInDone;

        var settingsResponse = await CommandFetcher.GetMultiData(new List<CommandType>
            {
                CommandType.OpeningCondition,
                CommandType.RImmunity,
                CommandType.RDirection,
                CommandType.RStarttime,
                CommandType.OutputsConfiguration,
                CommandType.OutputC1BiStable,
                CommandType.RDoorStandstill,
                CommandType.CurrentOutputPower,
            }
        );

        // A single failed command fails the whole initialization. _settingData then stays empty
        // because it was cleared above.
        if (settingsResponse == null || settingsResponse.Any(x => x.Value.Status != MessageReportStatus.Success))
            return false;

        foreach (var setting in settingsResponse)
        {
            // GetSettingType throws on any command it does not map. The available values are
            // fetched once per command, one after another.
            _settingData.Add(GetSettingType(setting.Key), new(
                setting.Key,
                MessageReportWithDataCaster.ExtractAndCastDataDynamically(setting.Key, setting.Value),
                await SettingDataFetcher.GetSettingAvailableItems(setting.Key)));
        }

        return true;
    }

    protected override void InitSettingsSections()
    {
        var conditionItems = new ObservableRangeCollection<ConfigurationListItem>();
        // TryAddItem silently skips settings that were not read. The item type passed is the enum
        // used for the item's values.
        TryAddItem(conditionItems, OpeningSettingType.OpeningCondition, AppResources.SETTINGS_OPENING_CONDITIONS, typeof(OpeningCondition), AppResources.HELP_SETTINGS_OPENING_CONDITIONS);
        OpeningConditionsSectionItems = conditionItems;

        var settingsItems = new ObservableRangeCollection<ConfigurationListItem>();
        TryAddItem(settingsItems, OpeningSettingType.RadarDirection, AppResources.SETTINGS_OPENING_DIRECTION_TYPE, typeof(RadarDirection), AppResources.HELP_SETTINGS_OPENING_DIRECTION_TYPE);
        TryAddItem(settingsItems, OpeningSettingType.RadarHoldTime, AppResources.SETTINGS_OPENING_HOLDTIME, typeof(RadarHoldTime), AppResources.HELP_SETTINGS_OPENING_HOLDTIME);
        TryAddItem(settingsItems, OpeningSettingType.OutputLogic, AppResources.SETTINGS_OPENING_OUTPUT_CONFIG, typeof(O_OutputConfiguration), AppResources.HELP_SETTINGS_OPENING_OUTPUT_CONFIG);
        TryAddItem(settingsItems, OpeningSettingType.OutputControl, AppResources.SETTINGS_OPENING_OUTPUT_CONTROL, typeof(TriStateActivation), AppResources.HELP_SETTINGS_OPENING_OUTPUT_CONTROL);
        OpeningSettingsSectionItems = settingsItems;

        var advancedItems = new ObservableRangeCollection<ConfigurationListItem>();
        TryAddItem(advancedItems, OpeningSettingType.RadarDoorFilter, AppResources.SETTINGS_OPENING_DOOR_FILTER, typeof(RadarDoorFilter), AppResources.HELP_SETTINGS_OPENING_DOOR_FILTER);
        TryAddItem(advancedItems, OpeningSettingType.CurrentOutputPower, AppResources.SETTINGS_OPENING_CURRENT_OUTPUT_POWER, typeof(CurrentOutputPower), AppResources.HELP_SETTINGS_OPENING_CURRENT_OUTPUT_POWER);
        OpeningAdvancedSettingsSectionItems = advancedItems;

        // Radar immunity has no list item; it drives the slider instead, falling back to 0 when
        // absent. The value is cast from RImmunity to its integer.
        SelectedRadarImmunity = _settingData.TryGetValue(OpeningSettingType.RadarImmunity, out var radarImmunityData) ? (int)((RImmunity)radarImmunityData.CurrentValue) : 0;
    }

    private void TryAddItem(ObservableRangeCollection<ConfigurationListItem> items, OpeningSettingType settingType, string text, Type itemType, string helpText)
    {
        // Skipping here keeps every created item backed by a dictionary entry, which the indexer
        // lookups elsewhere rely on.
        if (!_settingData.TryGetValue(settingType, out var data))
            return;

        items.Add(new ConfigurationListItemExtended
        {
            Text = text,
            SideText = data.GetCurrentValueName(),
            Parameter = settingType,
            ItemType = itemType,
            HelpText = helpText,
            HelpOkButtonText = CommonResources.GENERAL_OK
        });
    }

    protected override Task AfterSuccessfulApply()
    {
        // Each entry's current value becomes its new baseline, so HasBeenUpdated reflects only
        // edits made after this apply.
        _settingData.ForEach((setting, data) => { data.ResetInitialValueFromCurrentValue(); });

        SettingsUpdateTracker.SetStatus(SettingsTabType.Opening, false);

        WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
        {
            SettingsType = SettingsTabType.Opening,
            ShowApplyButton = false,
        }));

        SnackBarNotifier.Notify(SnackBarType.Info, CommonResources.GENERAL_OPERATION_SUCCEEDED);

        return Task.CompletedTask;
    }

    private OpeningSettingType GetSettingType(CommandType commandType)
    {
        // Covers exactly the eight commands that InitDataFromSensor requests.
        return commandType switch
        {
            CommandType.OpeningCondition => OpeningSettingType.OpeningCondition,
            CommandType.RImmunity => OpeningSettingType.RadarImmunity,
            CommandType.RDirection => OpeningSettingType.RadarDirection,
            CommandType.RStarttime => OpeningSettingType.RadarHoldTime,
            CommandType.OutputsConfiguration => OpeningSettingType.OutputLogic,
            CommandType.OutputC1BiStable => OpeningSettingType.OutputControl,
            CommandType.RDoorStandstill => OpeningSettingType.RadarDoorFilter,
            CommandType.CurrentOutputPower => OpeningSettingType.CurrentOutputPower,
            _ => throw new ArgumentOutOfRangeException(nameof(commandType), commandType, "Unknown Opening setting type"),
        };
    }

    /// <summary>
    /// Changes are ignored while InitInProgress is set or when immunity was not read. Setting the
    /// slider during initialization therefore does not mark the tab as pending.
    /// </summary>
    partial void OnSelectedRadarImmunityChanged(int value)
    {
        if (InitInProgress || !_settingData.TryGetValue(OpeningSettingType.RadarImmunity, out var radarImmunityData))
            return;

        radarImmunityData.CurrentValue = (RImmunity)value;

        SettingsUpdateTracker.SetStatus(SettingsTabType.Opening, true);

        // Notify SettingsPage in order to refresh Apply buttons state
        WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
        {
            SettingsType = SettingsTabType.Opening,
            ShowApplyButton = true,
        }));
    }

    protected override Dictionary<CommandType, ParameterValidation> ExtractParametersToSafetyValidation()
    {
        var updateCommands = new Dictionary<CommandType, ParameterValidation>();

        foreach (var listItem in OpeningConditionsSectionItems
                     .Concat(OpeningSettingsSectionItems)
                     .Concat(OpeningAdvancedSettingsSectionItems))
        {
            // Only list items are walked here, and HasBeenUpdated selects the changed ones. Each
            // is reported under its display text, with its displayed value text as the value.
            var data = _settingData[(OpeningSettingType)listItem.Parameter];

            if (data.HasBeenUpdated())
            {
                updateCommands.Add(data.RelatedCommandType, new() { Name = listItem.Text, CurrentValue = listItem.SideText });
            }
        }

        // Immunity has no list item, so it is added separately, using the slider's integer as its
        // value.
        if (_settingData.TryGetValue(OpeningSettingType.RadarImmunity, out var radarImmunityData) && radarImmunityData.HasBeenUpdated())
        {
            updateCommands.Add(CommandType.RImmunity, new() { Name = AppResources.SETTINGS_OPENING_RADAR_IMMUNITY, CurrentValue = SelectedRadarImmunity });
        }

        return updateCommands;
    }

    #region Commands

    private async Task EditFieldDimension()
    {
        // All three navigation commands pass through this guard, so pending edits are confirmed
        // before leaving.
        if (!await HandleUpdatesInProgress())
            return;

        // Force base settings page tab back in order to init a refresh when returning from viewer page
        WeakReferenceMessenger.Default.Send(new ChangeSettingTabMessage(SettingsTabType.Opening));
        WeakReferenceMessenger.Default.Send(new ChangeToTabMessage(TabType.Viewer));
    }

    private async Task EditVirtualButton()
    {
        if (!await HandleUpdatesInProgress())
            return;

        await GoToPage("VirtualButtonPage");
    }

    private async Task RadarTeachIn()
    {
        if (!await HandleUpdatesInProgress())
            return;

        await GoToPage("TeachInRadarPage");
    }

    /// <summary>
    /// With no pending Opening edits it returns true at once. Otherwise a discard warning is shown;
    /// cancelling returns false. Confirming sends a ForceRefresh message and returns true, but the
    /// entries in _settingData are not reverted here.
    /// </summary>
    private async Task<bool> HandleUpdatesInProgress()
    {
        if (!SettingsUpdateTracker.OpeningUpdating)
            return true;

        if (!await PopupGenerator.Show(new MessagePopup(AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE, EnumAlertLevel.Warning.ToString(), true, CommonResources.GENERAL_CONFIRM, CommonResources.GENERAL_CANCEL, AppResources.LEAVING_PAGE_DISCARD_DATA_MESSAGE_TITLE)))
            return false;

        // Notify SettingsPage in order to refresh Apply buttons state
        WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
        {
            SettingsType = SettingsTabType.Opening,
            ForceRefresh = true,
        }));

        return true;
    }

    private void Reset()
    {
    }
    #endregion
}
