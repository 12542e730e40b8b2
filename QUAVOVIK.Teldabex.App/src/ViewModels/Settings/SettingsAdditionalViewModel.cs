/*
 * Reads four additional settings from the sensor in one batch and keys them by
 * AdditionalSettingType. From them it builds the list rows shown on the tab and updates the stored
 * values when a picker selection changes. InitDataFromSensor must fill _settingData before
 * InitSettingsSections builds rows from it, and the picker and selection handlers both look up
 * that dictionary through a row's Parameter. The doorbell hold time and radar second field rows
 * appear only while the auxiliary function is a bell option, and the operating mode row appears
 * only for admin users. Applying starts from an ApplySettingsMessage for this tab, and a
 * successful apply makes the applied values the new baseline for change tracking.
 */
using System.Collections.Specialized;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Common.SensorSettings.Models;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.Teldabex.App.Models;
using QUAVOVIK.Teldabex.App.Resources.Languages;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data.Settings;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.Settings;
using QUAVOVIK.Teldabex.Logic.User;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using MvvmHelpers;
using Swan;
using QUAVOVIK.MAUI.Common.SensorSettings.Logic.Interface;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;

namespace QUAVOVIK.Teldabex.App.ViewModels.Settings;

[ObservableObject]
public partial class SettingsAdditionalViewModel :SettingsCommonViewModel
{
    /// <summary>
    /// Generates the AdditionalSettingItems property; the code assigns a whole new collection to it
    /// instead of only mutating the old one, so the setter raises a change notification.
    /// </summary>
    [ObservableProperty]
    private ObservableRangeCollection<ConfigurationListItem> _additionalSettingItems;
    
    /// <summary>
    /// Hides the base class's ResetCommand with one bound to this class's Reset method.
    /// </summary>
    public new Command ResetCommand { get; set; }

    public SettingsAdditionalViewModel(ICommandFetcher commandFetcher,
        ICommandWriter commandWriter,
        ICommonSettingDataFetcher settingDataFetcher) : base(commandFetcher, commandWriter, settingDataFetcher)
    {
        ResetCommand = new Command(Reset);
        // The handler receives every ApplySettingsMessage, so it returns early unless the message
        // targets the Additional tab; it then passes every stored SettingData to Apply, not only
        // the changed ones.
        WeakReferenceMessenger.Default.Register<ApplySettingsMessage>(this, async (_, e) =>
        {
            if (e.Value != SettingsTabType.Additional)
            {
                return;
            }

            await Apply(_settingData.Select(x => x.Value).ToList());
        });
    }

    /// <summary>
    /// Holds one entry per fetched command, keyed by the setting type that GetSettingType maps it
    /// to; every row's Parameter must be a key here.
    /// </summary>
    private readonly Dictionary<AdditionalSettingType, SettingData> _settingData =
        new Dictionary<AdditionalSettingType, SettingData>();
    
    /// <summary>
    /// get selected settings data
    /// </summary>
    public override (List<ListPickerItemModel> availableItems, object selectedItem) GetSelectedSettingData(ConfigurationListItem selectedSetting)
    {
        // Throws KeyNotFoundException if the row's Parameter has no entry, which cannot happen for
        // rows built by this class because each row is added only after a TryGetValue succeeds.
        var settingData = _settingData[(AdditionalSettingType)selectedSetting.Parameter];
        return (settingData.AvailableValues, settingData.CurrentValue);
    }

    protected override async Task<bool> InitDataFromSensor()
    {
        // Marks the tab as unchanged before reloading, so no stale pending state survives a
        // refresh.
        SettingsUpdateTracker.SetStatus(SettingsTabType.Additional, false);
        
        // Clearing first keeps the Add calls below from throwing on duplicate keys when the data
        // is reloaded.
        _settingData.Clear();

        var allReports = await CommandFetcher.GetMultiData([
            CommandType.AdditionalFunctions,
            CommandType.AdditionalFunctionsSettings,
            CommandType.CustomerLink,
            CommandType.TxDirection
        ]);;
        
        // All-or-nothing: if any of the four reports failed, it returns false and leaves the
        // dictionary empty because it was cleared above.
        if (allReports == null || allReports.Any(x => x.Value.Status != MessageReportStatus.Success))
        {
            return false;
        }

        foreach (var commandReport in allReports)
        {
            // Each entry keeps the command type for writing back, the report data cast to its
            // value type, and the picker options for that command.
            _settingData.Add(GetSettingType(commandReport.Key), new SettingData(commandReport.Key,
                MessageReportWithDataCaster.ExtractAndCastDataDynamically(commandReport.Key, commandReport.Value),
                await SettingDataFetcher.GetSettingAvailableItems(commandReport.Key)));
        }

        return true;
    }

    protected override void InitSettingsSections()
    {
        ObservableRangeCollection<ConfigurationListItem> uiItems = new ObservableRangeCollection<ConfigurationListItem>();

        // The operating mode row is shown only to admin users, and only when its data was loaded.
        if (AppSessionContext.AdminUser &&
            _settingData.TryGetValue(AdditionalSettingType.AdditionalFunction, out var additionalFunctionData))
        {
            uiItems.Add(new ConfigurationListItemExtended
            {
                Text = AppResources.SETTINGS_ADDITIONAL_OPERATING_MODE,
                SideText = additionalFunctionData.GetCurrentValueName(),
                Parameter = AdditionalSettingType.AdditionalFunction,
                ItemType = typeof(KitMode),
                HelpText = AppResources.HELP_SETTINGS_ADDITIONAL_OPERATING_MODE,
                HelpOkButtonText = CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(AdditionalSettingType.AdditionalFunctionSettings, out var auxOutputConditionData))
        {
            uiItems.Add(new ConfigurationListItemExtended()
            {
                Text = AppResources.SETTINGS_ADDITIONAL_AUXILIARY_FUNCTION,
                SideText = auxOutputConditionData.GetCurrentValueName(),
                Parameter = AdditionalSettingType.AdditionalFunctionSettings,
                ItemType = typeof(AuxOutputCondition),
                HelpText = AppResources.HELP_SETTINGS_ADDITIONAL_AUXILIARY_FUNCTION,
                HelpOkButtonText = CommonResources.GENERAL_OK
            });
            // Adds the dependent bell rows directly after the auxiliary function row, so they
            // appear beneath it.
            TryAddAuxOutputBellOptions(uiItems);
        }

        // Assigned once at the end, so the UI receives one property change for the complete list.
        AdditionalSettingItems = uiItems;
    }

    protected override Task AfterSuccessfulApply()
    {
        // Copies each current value into its initial value, so HasBeenUpdated compares later edits
        // with what was just applied.
        _settingData.ForEach((_, data) => data.ResetInitialValueFromCurrentValue());
        SettingsUpdateTracker.SetStatus(SettingsTabType.Additional, false);
        WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
            { SettingsType = SettingsTabType.Additional, ShowApplyButton = false }));
        SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);
        return Task.CompletedTask;
    }

    public override void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting)
    {
        try
        {
            var settingType = (AdditionalSettingType)selectedSetting.Parameter;

            // One selected item is stored as its bare value and several are stored as a list; for
            // example, picking BellButton stores the enum value itself.
            _settingData[settingType].CurrentValue = selectedItems.Count == 1
                ? selectedItems[0].Value
                : selectedItems.Select(x => x.Value).ToList();

            if (settingType == AdditionalSettingType.AdditionalFunctionSettings)
            {
                // A new auxiliary function can change which dependent rows apply, so both are
                // removed and then re-added only when the new value is a bell option.
                var settingsToRemove = AdditionalSettingItems.Where(x =>
                    x.Parameter is AdditionalSettingType.DoorBellHoldtime or
                        AdditionalSettingType.RadarSecondFieldSize).ToList();
                AdditionalSettingItems.RemoveRange(settingsToRemove, NotifyCollectionChangedAction.Reset);
                // Reassigning a copy makes the property setter notify the UI, which the in-place
                // RemoveRange alone does not do through this property.
                AdditionalSettingItems = new ObservableRangeCollection<ConfigurationListItem>(AdditionalSettingItems);

                if ((AuxOutputCondition)selectedItems[0].Value == AuxOutputCondition.BellButton ||
                    (AuxOutputCondition)selectedItems[0].Value == AuxOutputCondition.BellButtonAndVehicleDetection)
                {
                    // TryAddAuxOutputBellOptions reads the CurrentValue set above, so the value
                    // check there matches the selection just made.
                    TryAddAuxOutputBellOptions(AdditionalSettingItems);
                    AdditionalSettingItems = new ObservableRangeCollection<ConfigurationListItem>(AdditionalSettingItems);
                }
            }

            // Refreshes only the side text of the edited row; if that row is not in the list,
            // nothing is updated.
            var currentItem = AdditionalSettingItems.FirstOrDefault(x => (AdditionalSettingType)x.Parameter == settingType);
            if (currentItem != null)
            {
                currentItem.SideText = _settingData[settingType].GetCurrentValueName();
            }
        }
        finally
        {
            // Runs even if the code above throws, and marks the tab as changed and shows the apply
            // button even when the choice equals the loaded value.
            SettingsUpdateTracker.SetStatus(SettingsTabType.Additional, true);
            WeakReferenceMessenger.Default.Send(new SettingsActionMessage(new SettingsActionMessageParameters
                { SettingsType = SettingsTabType.Additional, ShowApplyButton = true }));
        }
    }

    private AdditionalSettingType GetSettingType(CommandType commandType)
    {
        // Any command outside these four throws, so InitDataFromSensor cannot store an entry under
        // an unmapped key.
        return commandType switch
        {
            CommandType.AdditionalFunctions => AdditionalSettingType.AdditionalFunction,
            CommandType.AdditionalFunctionsSettings => AdditionalSettingType.AdditionalFunctionSettings,
            CommandType.CustomerLink => AdditionalSettingType.DoorBellHoldtime,
            CommandType.TxDirection => AdditionalSettingType.RadarSecondFieldSize,
            _ => throw new ArgumentOutOfRangeException(nameof(commandType), commandType, "Unknown additional setting type")
        };
    }

    private void TryAddAuxOutputBellOptions(ObservableRangeCollection<ConfigurationListItem> listItems)
    {
        // Returns without adding rows unless the stored auxiliary function is BellButton or
        // BellButtonAndVehicleDetection.
        if (!_settingData.TryGetValue(AdditionalSettingType.AdditionalFunctionSettings, out var settingData) ||
            ((AuxOutputCondition)settingData.CurrentValue != AuxOutputCondition.BellButton &&
             (AuxOutputCondition)settingData.CurrentValue != AuxOutputCondition.BellButtonAndVehicleDetection))
        {
            return;
        }

        // Doorbell hold time is offered only for BellButton; with BellButtonAndVehicleDetection
        // only the radar second field size row below is added.
        if ((AuxOutputCondition)settingData.CurrentValue is AuxOutputCondition.BellButton &&
            _settingData.TryGetValue(AdditionalSettingType.DoorBellHoldtime, out var doorBellHoldSettingData))
        {
            listItems.Add(new ConfigurationListItemExtended()
            {
                Text = AppResources.SETTINGS_ADDITIONAL_DOORBELL_HOLDTIME,
                SideText = doorBellHoldSettingData.GetCurrentValueName(),
                Parameter = AdditionalSettingType.DoorBellHoldtime,
                ItemType = typeof(BellHoldTime),
                HelpText = AppResources.HELP_SETTINGS_ADDITIONAL_DOORBELL_HOLDTIME,
                HelpOkButtonText = CommonResources.GENERAL_OK
            });
        }

        if (_settingData.TryGetValue(AdditionalSettingType.RadarSecondFieldSize, out var radarReachSettingData))
        {
            listItems.Add(new ConfigurationListItemExtended()
            {
                Text = AppResources.SETTINGS_ADDITIONAL_RADAR_SECOND_FIELD_SIZE,
                SideText = radarReachSettingData.GetCurrentValueName(),
                Parameter = AdditionalSettingType.RadarSecondFieldSize,
                ItemType = typeof(RadarSecondFieldSize),
                HelpText = AppResources.HELP_SETTINGS_ADDITIONAL_RADAR_SECOND_FIELD_SIZE,
                HelpOkButtonText = CommonResources.GENERAL_OK
            });
        }
    }
    
    /// <summary>
    /// Builds the list of changed values to check before writing, keyed by the command that will
    /// carry each value.
    /// </summary>
    protected override Dictionary<CommandType, ParameterValidation> ExtractParametersToSafetyValidation()
    {
        var parametersToValidate = new Dictionary<CommandType, ParameterValidation>();
        // Only rows currently shown are checked, so a changed setting whose row has been hidden,
        // such as doorbell hold time after leaving the bell options, is left out.
        foreach (var setting in AdditionalSettingItems)
        {
            var settingData = _settingData[(AdditionalSettingType)setting.Parameter];
            if (!settingData.HasBeenUpdated())
            {
                continue;
            }

            // The value is recorded as the row's display text, taken from SideText, rather than
            // the raw setting value.
            parametersToValidate.Add(settingData.RelatedCommandType, new ParameterValidation()
            {
                Name = setting.Text,
                CurrentValue = setting.SideText
            });
        }

        return parametersToValidate;
    }

    private void Reset()
    {
    }
}
