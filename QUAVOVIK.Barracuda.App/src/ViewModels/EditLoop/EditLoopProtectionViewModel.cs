/*
 * Lets the user view and change a loop's protection settings: it reads protective sensitivity and
 * maximum protection time from the sensor, builds the default and advanced settings rows, opens a
 * picker when a row is tapped, and writes both values back on save. The overridden hooks share the
 * two Selected properties: InitDataFromSensor fills them, InitSettingsSections turns them into row
 * side text, HandleSettingSelectionItemsChanged replaces them, and SaveSettings writes them.
 * InitSettingsSections reads both the option lists and the selected values, so it depends on both
 * having been filled first. Output control and output logic rows are built here, but their values
 * and handling go through the base class's common methods.
 */
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.GUI.CustomTools.ViewModels;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using System.Collections.Generic;
using System.Linq;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop
{
    /// <summary>
    /// Protection variant of the loop edit screen; it handles only the two protection-specific
    /// settings itself and passes every row to the common handlers as well.
    /// </summary>
    public class EditLoopProtectionViewModel : EditLoopDetectionTypeBaseViewModel
    {
        public EditLoopProtectionViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
        { }

        /// <summary>
        /// Picker options per setting, loaded for the current loop by InitAvailableItemsForSettings
        /// and also used to map a selected value back to its display text.
        /// </summary>
        private List<ListPickerItemModel> AvailableProtectiveSensitivityItems { get; set; }
        private List<ListPickerItemModel> AvailableMaxProtectionTimeItems { get; set; }

        /// <summary>
        /// Current values shown in the rows and saved; set from the sensor on load and replaced
        /// when the user picks a new item.
        /// </summary>
        public LoopProtectiveSensitivity SelectedProtectiveSensitivity { get; set; }
        public LoopMaxActionTime SelectedMaxProtectionTime { get; set; }

        protected override LoopDetectionType GetDetectionType()
        {
            return LoopDetectionType.Protection;
        }

        protected override async Task InitAvailableItemsForSettings()
        {
            // Both option lists depend on LoopIdentification, so it must already be set; the base
            // call afterwards loads the shared option lists.
            AvailableProtectiveSensitivityItems = await EditLoopTabInitializer.GetProtectionProtectiveSensitivity(LoopIdentification);
            AvailableMaxProtectionTimeItems = await EditLoopTabInitializer.GetProtectionMaxProtectionTimes(LoopIdentification);

            await base.InitAvailableItemsForSettings();
        }

        protected override async Task InitDataFromSensor()
        {
            // Loop-specific read commands; the same instances serve below as dictionary keys to
            // tell the two responses apart.
            var protectiveSensitivityCommand = CommandTypeHelper.GetLoopProtectiveSensitivity(LoopIdentification);
            var maxProtectionTimeCommand = CommandTypeHelper.GetLoopMaxProtectionTime(LoopIdentification);

            var commands = new List<CommandType> { protectiveSensitivityCommand, maxProtectionTimeCommand };
            // Both values are fetched in one request, and the result is keyed by command.
            var commandResponses = await CommandFetcher.GetMultiData(commands);

            // A null result or any non-Ok status aborts the whole load: an error message is
            // broadcast and neither the selected values nor the common data are set.
            if(commandResponses == null || commandResponses.Any(x => x.Value.Status != MessageReportStatus.Ok))
            {
                WeakReferenceMessenger.Default.Send(new ErrorInViewMessage(nameof(InitDataFromSensor)));
                return;
            }

            // Walks the responses actually returned, so a key matching neither command is ignored.
            foreach(var command in commandResponses)
            {
                var transition = command.Key;

                if(transition == protectiveSensitivityCommand)
                {
                    // Casts the raw report to the typed sensitivity value.
                    SelectedProtectiveSensitivity = MessageReportWithDataCaster.GetLoopProtectiveSensitivity(commandResponses[protectiveSensitivityCommand]).Result.Value;
                }
                else if(transition == maxProtectionTimeCommand)
                {
                    SelectedMaxProtectionTime = MessageReportWithDataCaster.GetLoopMaxProtectionTime(commandResponses[maxProtectionTimeCommand]).Result.Value;
                }
            }

            // Common settings are loaded only after both protection values came back Ok.
            await InitCommonDataFromSensor();
        }

        protected override async Task InitSettingsSections()
        {
            var protectiveSensitivityCommand = CommandTypeHelper.GetLoopProtectiveSensitivity(LoopIdentification);
            var maxProtectionTimeCommand = CommandTypeHelper.GetLoopMaxProtectionTime(LoopIdentification);
            var outputControlCommand = CommandTypeHelper.GetLoopOutputControl(LoopIdentification);
            var outputLogicCommand = CommandTypeHelper.GetLoopOutputLogic(LoopIdentification);

            // A row is built only for commands reported as enabled, so either section can end up
            // empty.
            var enabledCommands = await CommandFilterHelper.GetEnabledCommands(new List<CommandType> { protectiveSensitivityCommand, maxProtectionTimeCommand, outputControlCommand, outputLogicCommand });

            var defaultSettingsSectionItems = new ObservableRangeCollection<ConfigurationListItem>();

            // Protective sensitivity is the only default-section row; its side text is the picker
            // label matching the current value.
            if(enabledCommands.Contains(protectiveSensitivityCommand))
            {
                defaultSettingsSectionItems.Add(new ConfigurationListItem
                {
                    Parameter = new LoopConfigurationModel { DetectionType = LoopDetectionType.Protection, SettingType = LoopSettingType.ProtectiveSensitivity },
                    Text = AppResources.LOOP_CONFIG_PROTECTIVE_SENSITIVITY,
                    SideText = GetSectionTextFromValue(SelectedProtectiveSensitivity, AvailableProtectiveSensitivityItems),
                    HelpText = AppResources.HELP_PROTECTIVE_SENSITIVITY,
                    HelpOkButtonText = CommonResources.GENERAL_OK
                });
            }

            // A fresh collection is assigned rather than the old one edited, so the whole section
            // is replaced at once.
            DefaultSettingsSectionItems = defaultSettingsSectionItems;

            var advancedSettingsSectionItems = new ObservableRangeCollection<ConfigurationListItem>();

            // Advanced section order is max protection time, then output control, then output
            // logic, each guarded by its enabled flag.
            if(enabledCommands.Contains(maxProtectionTimeCommand))
            {
                advancedSettingsSectionItems.Add(new ConfigurationListItem
                {
                    Parameter = new LoopConfigurationModel { DetectionType = LoopDetectionType.Protection, SettingType = LoopSettingType.MaxProtectionTime },
                    Text = AppResources.LOOP_CONFIG_MAX_PROTECTION_TIME,
                    SideText = GetSectionTextFromValue(SelectedMaxProtectionTime, AvailableMaxProtectionTimeItems),
                    HelpText = AppResources.HELP_MAX_PROTECTION_TIME,
                    HelpOkButtonText = CommonResources.GENERAL_OK
                });
            }

            if(enabledCommands.Contains(outputControlCommand))
            {
                advancedSettingsSectionItems.Add(new ConfigurationListItem
                {
                    Parameter = new LoopConfigurationModel { DetectionType = LoopDetectionType.Protection, SettingType = LoopSettingType.OutputControl },
                    Text = AppResources.LOOP_CONFIG_OUTPUT_CONTROL,
                    SideText = GetSectionTextFromValue(SelectedOutputControl, AvailableOutputControlItems),
                    HelpText = AppResources.HELP_OUTPUT_CONTROL,
                    HelpOkButtonText = CommonResources.GENERAL_OK
                });
            }

            if(enabledCommands.Contains(outputLogicCommand))
            {
                advancedSettingsSectionItems.Add(new ConfigurationListItem
                {
                    Parameter = new LoopConfigurationModel { DetectionType = LoopDetectionType.Protection, SettingType = LoopSettingType.OutputLogic },
                    Text = AppResources.LOOP_CONFIG_OUTPUT_LOGIC,
                    SideText = GetSectionTextFromValue(SelectedOutputLogic, AvailableOutputLogicItems),
                    HelpText = AppResources.HELP_OUTPUT_LOGIC,
                    HelpOkButtonText = CommonResources.GENERAL_OK
                });
            }

            AdvancedSettingsSectionItems = advancedSettingsSectionItems;
        }

        /// <summary>
        /// For a tapped protection row, opens the picker with that setting's option list and
        /// current value.
        /// </summary>
        protected override void SelectedSettingAction(ConfigurationListItem selectedSetting)
        {
            // The direct cast needs Parameter to be a LoopConfigurationModel or null; null skips
            // the protection switch.
            var loopConfigurationModel = (LoopConfigurationModel)selectedSetting.Parameter;

            if(loopConfigurationModel != null && loopConfigurationModel.DetectionType == LoopDetectionType.Protection)
            {
                switch(loopConfigurationModel.SettingType)
                {
                    case LoopSettingType.ProtectiveSensitivity:
                        ShowSettingSelectionPage(selectedSetting.Text, AvailableProtectiveSensitivityItems, SelectedProtectiveSensitivity);
                        break;

                    case LoopSettingType.MaxProtectionTime:
                        ShowSettingSelectionPage(selectedSetting.Text, AvailableMaxProtectionTimeItems, SelectedMaxProtectionTime);
                        break;
                }
            }

            // Called for every tapped row, including protection rows already handled above.
            SelectedCommonSettingsAction(selectedSetting);
        }

        /// <summary>
        /// Stores the picked value and refreshes the row's side text, passing both sections and the
        /// row text so the matching row can be found.
        /// </summary>
        protected override void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting)
        {
            var loopConfigurationModel = (LoopConfigurationModel)selectedSetting.Parameter;

            if(loopConfigurationModel != null && loopConfigurationModel.DetectionType == LoopDetectionType.Protection)
            {
                switch(loopConfigurationModel.SettingType)
                {
                    case LoopSettingType.ProtectiveSensitivity:
                        // Only the first selected item is used.
                        SelectedProtectiveSensitivity = (LoopProtectiveSensitivity)selectedItems[0].Value;
                        UpdateSectionSelectedText(AvailableProtectiveSensitivityItems, new List<LoopProtectiveSensitivity> { SelectedProtectiveSensitivity }, DefaultSettingsSectionItems, AdvancedSettingsSectionItems, selectedSetting.Text);
                        break;

                    case LoopSettingType.MaxProtectionTime:
                        SelectedMaxProtectionTime = (LoopMaxActionTime)selectedItems[0].Value;
                        UpdateSectionSelectedText(AvailableMaxProtectionTimeItems, new List<LoopMaxActionTime> { SelectedMaxProtectionTime }, DefaultSettingsSectionItems, AdvancedSettingsSectionItems, selectedSetting.Text);
                        break;
                }
            }

            HandleCommonSettingsChanged(selectedItems, selectedSetting);
        }

        /// <summary>
        /// Writes sensitivity first, then max protection time; the first non-Ok status returns
        /// false and skips the later write, so a failed second write leaves the first already
        /// applied.
        /// </summary>
        protected override async Task<bool> SaveSettings()
        {
            var protectiveSensitivityResult = await CommandWriter.Write(LoopIdentification, LoopCommandType.ProtectiveSensitivity, SelectedProtectiveSensitivity);
            if(protectiveSensitivityResult.Status != MessageReportStatus.Ok)
                return false;

            var maxProtectionTimeResult = await CommandWriter.Write(LoopIdentification, LoopCommandType.MaxProtectionTime, SelectedMaxProtectionTime);
            if(maxProtectionTimeResult.Status != MessageReportStatus.Ok)
                return false;

            return true;
        }
    }
}
