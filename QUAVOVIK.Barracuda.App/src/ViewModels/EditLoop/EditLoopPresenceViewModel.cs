/*
 * Backs the presence-detection tab of the loop editor: it loads a loop's presence settings from
 * the sensor, builds the default and advanced setting lists, applies the user's choices and writes
 * everything back. The base class drives the steps. InitAvailableItemsForSettings fills the picker
 * option lists, InitDataFromSensor fills the Selected* values, and InitSettingsSections builds the
 * rows whose side text reads both. Picker results come back through
 * HandleSettingSelectionItemsChanged, and SaveSettings writes the values one command at a time.
 * Park mode changes raised by the base class add or remove the direction trigger row and hide
 * target types while the mode is Selection.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using MvvmHelpers;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop;

public class EditLoopPresenceViewModel : EditLoopDetectionTypeBaseViewModel
{
    private ObservableCollection<ListPickerItemModel> _availableTargetTypes;
    private ObservableCollection<object> _selectedTargetTypes;
    /// <summary>
    /// Visibility flags for the target type area. At any time the "All" label is shown, or the
    /// per-target icons with their delete icons are shown.
    /// </summary>
    private bool _targetTypeIconVisible;
    private bool _targetTypeTextVisible;
    private bool _targetTypeDeleteIconVisible;
    private bool _targetTypesVisible;
    private List<ListPickerItemModel> _availableMinPresenceTimeItems;
    /// <summary>
    /// Set by InitSettingsSections from the commands the sensor supports. The park mode handler
    /// reads it later to decide whether a direction trigger row may be put back.
    /// </summary>
    private bool _directionTriggerEnabled;

    /// <summary>
    /// Starts in the state for individual targets, with icons visible and the "All" text hidden. It
    /// subscribes to the base class park mode event so the direction trigger row and the target
    /// type area follow park mode changes.
    /// </summary>
    public EditLoopPresenceViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        TargetTypeIconVisible = true;
        TargetTypeTextVisible = false;
        TargetTypeDeleteIconVisible = false;
        // The collection holds ListPickerItemModel instances typed as object. Code that reads it
        // casts each entry back.
        SelectedTargetTypes = new ObservableCollection<object>();
        ParkModeUpdated += EditLoopPresenceViewModel_ParkModeUpdated;
    }

    public ObservableCollection<ListPickerItemModel> AvailableTargetTypes
    {
        get => _availableTargetTypes;
        set => SetProperty(ref _availableTargetTypes, value);
    }

    public ObservableCollection<object> SelectedTargetTypes
    {
        get => _selectedTargetTypes;
        set => SetProperty(ref _selectedTargetTypes, value);
    }

    public bool TargetTypeIconVisible
    {
        get => _targetTypeIconVisible;
        set => SetProperty(ref _targetTypeIconVisible, value);
    }

    public bool TargetTypeTextVisible
    {
        get => _targetTypeTextVisible;
        set => SetProperty(ref _targetTypeTextVisible, value);
    }

    public bool TargetTypeDeleteIconVisible
    {
        get => _targetTypeDeleteIconVisible;
        set => SetProperty(ref _targetTypeDeleteIconVisible, value);
    }

    public bool TargetTypesVisible
    {
        get => _targetTypesVisible;
        set => SetProperty(ref _targetTypesVisible, value);
    }
    
    /// <summary>
    /// This option list and the two below it are private. InitAvailableItemsForSettings fills them,
    /// and they are passed to the selection pages and used to turn selected values into side text.
    /// </summary>
    List<ListPickerItemModel> AvailableMinPresenceTimeItems
    {
        get => _availableMinPresenceTimeItems; 
        set => SetProperty(ref _availableMinPresenceTimeItems, value);
    }

    public LoopMinPresenceTime SelectedPresenceMinPresenceTime { get; set; }

    List<ListPickerItemModel> AvailableMaxPresenceTimeItems { get; set; }
    public LoopMaxActionTime SelectedActionMaxActionTime { get; set; }
    List<ListPickerItemModel> AvailablePresenceDirectionTypesItems { get; set; }
    /// <summary>
    /// The direction trigger allows several choices, so it is kept as a list of item values.
    /// GetSelectedDirectionFromByte and GetByteFromSelectedDirection convert between this list and
    /// the sensor's bit field.
    /// </summary>
    public List<int> SelectedPresenceDirectionType { get; set; }

    protected override LoopDetectionType GetDetectionType()
    {
        return LoopDetectionType.Presence;
    }
    /// <summary>
    /// Fills the picker options for this loop before the base class runs its own setup. The
    /// direction types come back synchronously, while the other lists are awaited.
    /// </summary>
    protected override async Task InitAvailableItemsForSettings()
    {
        AvailableTargetTypes = await EditLoopTabInitializer.GetTargetTypes(LoopIdentification);
        AvailableMinPresenceTimeItems = await EditLoopTabInitializer.GetPresenceMinPresenceTimes(LoopIdentification);
        AvailableMaxPresenceTimeItems = await EditLoopTabInitializer.GetPresenceMaxPresenceTimes(LoopIdentification);
        AvailablePresenceDirectionTypesItems = EditLoopTabInitializer.GetPresenceDirectionTypes(LoopIdentification);
        await base.InitAvailableItemsForSettings();
    }

    protected override async Task InitDataFromSensor()
    {
        // Target types are read first with their own fetch. A failure in that fetch does not stop
        // the presence settings below from loading.
        await InitTargetTypeData();
        
        var minPresenceTimeCommand = LoopIdentification!.GetLoopMinPresenceTime();
        var maxPresenceTimeCommand = LoopIdentification!.GetLoopMaxPresenceTime();
        var directionTriggerCommand = LoopIdentification!.GetLoopDirectionTrigger();

        // The three presence values are requested in one batch. The map that comes back is keyed
        // by the same command values built above, so the loop below finds each reply by comparing
        // keys.
        var responses = await CommandFetcher.GetMultiData(new List<CommandType>
        {
            minPresenceTimeCommand, maxPresenceTimeCommand, directionTriggerCommand
        });

        // One failed reply rejects the whole batch. The view gets an error message, and
        // InitCommonDataFromSensor is skipped, so the shared settings stay unloaded as well.
        if (responses == null || responses.Any(x => x.Value.Status != MessageReportStatus.Success))
        {
            WeakReferenceMessenger.Default.Send(new ErrorInViewMessage(nameof(InitDataFromSensor)));
            return;
        }

        foreach (var response in responses)
        {
            if (response.Key == minPresenceTimeCommand)
            {
                SelectedPresenceMinPresenceTime = responses[minPresenceTimeCommand].GetLoopMinPresenceTime().Result!.Value;
            }
            else if (response.Key == maxPresenceTimeCommand)
            {
                SelectedActionMaxActionTime = responses[maxPresenceTimeCommand].GetLoopMaxPresenceTime().Result!.Value;
            }
            else if (response.Key == directionTriggerCommand)
            {
                // The sensor reports the direction trigger as one byte of flags. It is expanded
                // here into the list of selected direction values.
                SelectedPresenceDirectionType = GetSelectedDirectionFromByte(responses[directionTriggerCommand].GetLoopDirectionTrigger().Result!.Value);
            }
        }
        await InitCommonDataFromSensor();
    }

    protected override async Task InitSettingsSections()
    {
        var maxPresenceCommand = LoopIdentification!.GetLoopMaxPresenceTime();
        var minPresenceCommand = LoopIdentification!.GetLoopMinPresenceTime();
        var parkModeCommand = LoopIdentification!.GetLoopParkMode();
        var directionTypeCommand = LoopIdentification!.GetLoopDirectionTrigger();
        var outputControlCommand = LoopIdentification!.GetLoopOutputControl();
        var outputLogicCommand = LoopIdentification!.GetLoopOutputLogic();

        // Only the commands this sensor reports as enabled get a row. A setting it does not
        // support is left out of both sections, not shown disabled.
        var enabledCommands = await CommandFilterHelper.GetEnabledCommands(new List<CommandType>
        {
            maxPresenceCommand, minPresenceCommand, parkModeCommand, directionTypeCommand, outputControlCommand,
            outputLogicCommand
        });

        _directionTriggerEnabled = enabledCommands.Contains(directionTypeCommand);

        var defaultSettingsSectionItems = new ObservableRangeCollection<ConfigurationListItem>();

        // The direction trigger row appears when the command is enabled and either park mode is
        // unsupported or the current park mode is not Selection. It goes first in the default
        // section, which is the position the park mode handler restores it to.
        if (_directionTriggerEnabled)
        {
            //the direction trigger setting should be hidden if the park mode type is selection
            if (!enabledCommands.Contains(parkModeCommand) ||
                (enabledCommands.Contains(parkModeCommand) && SelectedParkMode != LoopParkMode.Selection))
            {
                defaultSettingsSectionItems.Add(new ConfigurationListItem
                {
                    Parameter = new LoopConfigurationModel
                    {
                        DetectionType = LoopDetectionType.Presence,
                        SettingType = LoopSettingType.DirectionType
                    },
                    Text = AppResources.LOOP_CONFIG_DIRECTION_TRIGGER,
                    SideText = GetSectionTextFromValues(SelectedPresenceDirectionType, AvailablePresenceDirectionTypesItems),
                    HelpText = AppResources.HELP_DIRECTIONALITY,
                    HelpOkButtonText = CommonResources.GENERAL_OK
                }
                );
            }
        }

        // Max presence time is the other row in the default section. Min presence time, park mode,
        // output control and output logic go to the advanced section below.
        if (enabledCommands.Contains(maxPresenceCommand))
        {
            defaultSettingsSectionItems.Add(new ConfigurationListItem
            {
                Parameter = new LoopConfigurationModel
                {

                    DetectionType = LoopDetectionType.Presence,
                    SettingType = LoopSettingType.MaxPresenceTime
                },
                Text = AppResources.LOOP_CONFIG_MAX_PRESENCE_TIME,
                SideText = GetSectionTextFromValue(SelectedActionMaxActionTime, AvailableMaxPresenceTimeItems),
                HelpText = AppResources.HELP_MAX_PRESENCE_TIME,
                HelpOkButtonText = CommonResources.GENERAL_OK
            }
            );
        }
        DefaultSettingsSectionItems = defaultSettingsSectionItems;

        var advancedSettingsSectionItems = new ObservableRangeCollection<ConfigurationListItem>();

        if (enabledCommands.Contains(minPresenceCommand))
        {
            advancedSettingsSectionItems.Add(new ConfigurationListItem
            {
                Parameter = new LoopConfigurationModel
                {
                    DetectionType = LoopDetectionType.Presence,
                    SettingType = LoopSettingType.MinPresenceTime
                },
                Text = AppResources.LOOP_CONFIG_MIN_PRESENCE_TIME,
                SideText = GetSectionTextFromValue(SelectedPresenceMinPresenceTime, AvailableMinPresenceTimeItems),
                HelpText = AppResources.HELP_MIN_PRESENCE_TIME,
                HelpOkButtonText = CommonResources.GENERAL_OK
            }
            );
        }

        if (enabledCommands.Contains(parkModeCommand))
        {
            advancedSettingsSectionItems.Add(new ConfigurationListItem
            {
                Parameter = new LoopConfigurationModel
                {
                    DetectionType = LoopDetectionType.Presence,
                    SettingType = LoopSettingType.ParkMode
                },
                Text = AppResources.LOOP_CONFIG_PARK_MODE,
                SideText = GetSectionTextFromValue(SelectedParkMode, AvailableParkModeItems),
                HelpText = AppResources.HELP_PARK_MODE,
                HelpOkButtonText = CommonResources.GENERAL_OK
            }
            );
        }

        if (enabledCommands.Contains(outputControlCommand))
        {
            advancedSettingsSectionItems.Add(new ConfigurationListItem
            {
                Parameter = new LoopConfigurationModel
                {
                    DetectionType = LoopDetectionType.Presence,
                    SettingType = LoopSettingType.OutputControl
                },
                Text = AppResources.LOOP_CONFIG_OUTPUT_CONTROL,
                SideText = GetSectionTextFromValue(SelectedOutputControl, AvailableOutputControlItems),
                HelpText = AppResources.HELP_OUTPUT_CONTROL,
                HelpOkButtonText = CommonResources.GENERAL_OK
            }
            );
        }

        if (enabledCommands.Contains(outputLogicCommand))
        {
            advancedSettingsSectionItems.Add(new ConfigurationListItem
            {
                Parameter = new LoopConfigurationModel
                {
                    DetectionType = LoopDetectionType.Presence,
                    SettingType = LoopSettingType.OutputLogic
                },
                Text = AppResources.LOOP_CONFIG_OUTPUT_LOGIC,
                SideText = GetSectionTextFromValue(SelectedOutputLogic, AvailableOutputLogicItems),
                HelpText = AppResources.HELP_OUTPUT_LOGIC,
                HelpOkButtonText = CommonResources.GENERAL_OK
            }
            );
        }

        AdvancedSettingsSectionItems = advancedSettingsSectionItems;

        // UpdateAllTargetTypeVisible may turn the delete icon on. The next line turns it off
        // again, so the delete icons always start hidden after the sections are rebuilt.
        UpdateAllTargetTypeVisible();
        TargetTypeDeleteIconVisible = false;
    }

    /// <summary>
    /// Opens the matching picker for the three presence-specific rows. Every selection, including
    /// those handled here, is then also passed to SelectedCommonSettingsAction, which deals with
    /// the shared rows such as park mode and output.
    /// </summary>
    protected override void SelectedSettingAction(ConfigurationListItem selectedSetting)
    {
        if (selectedSetting.Parameter is LoopConfigurationModel configuration &&
            configuration.DetectionType == LoopDetectionType.Presence)
        {
            switch (configuration.SettingType)
            {
                case LoopSettingType.MinPresenceTime:
                    ShowSettingSelectionPage(selectedSetting.Text!, AvailableMinPresenceTimeItems, SelectedPresenceMinPresenceTime);
                    break;
                case LoopSettingType.MaxPresenceTime:
                    ShowSettingSelectionPage(selectedSetting.Text!, AvailableMaxPresenceTimeItems, SelectedActionMaxActionTime);
                    break;
                case LoopSettingType.DirectionType:
                    ShowDirectionTypePage(selectedSetting.Text!, AvailablePresenceDirectionTypesItems, SelectedPresenceDirectionType);
                    break;
            }
        }
        SelectedCommonSettingsAction(selectedSetting);
    }

    /// <summary>
    /// Applies a picker result to the matching Selected* value and refreshes that row's side text
    /// in whichever section holds it. The result is then forwarded to the common handler as well.
    /// </summary>
    protected override void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting)
    {
        if (selectedSetting.Parameter is LoopConfigurationModel configuration &&
            configuration.DetectionType == LoopDetectionType.Presence)
        {
            switch (configuration.SettingType)
            {
                case LoopSettingType.MinPresenceTime:
                    // Single-choice settings take the first picked item. This requires the picker
                    // to return at least one item.
                    SelectedPresenceMinPresenceTime = (LoopMinPresenceTime)selectedItems[0].Value;
                    UpdateSectionSelectedText(AvailableMinPresenceTimeItems,
                        [SelectedPresenceMinPresenceTime],
                        DefaultSettingsSectionItems,
                        AdvancedSettingsSectionItems,
                        selectedSetting.Text!);
                    break;
                case LoopSettingType.MaxPresenceTime:
                    SelectedActionMaxActionTime = (LoopMaxActionTime)selectedItems[0].Value;
                    UpdateSectionSelectedText(AvailableMaxPresenceTimeItems,
                        [SelectedActionMaxActionTime],
                        DefaultSettingsSectionItems,
                        AdvancedSettingsSectionItems,
                        selectedSetting.Text!);
                    break;
                case LoopSettingType.DirectionType:
                    // The direction setting keeps every picked value. For example, picking the
                    // items with values 1 and 3 stores [1, 3].
                    SelectedPresenceDirectionType = selectedItems.Select(x => (int)x.Value).ToList();
                    UpdateSectionSelectedText(AvailablePresenceDirectionTypesItems,
                        SelectedPresenceDirectionType,
                        DefaultSettingsSectionItems,
                        AdvancedSettingsSectionItems,
                        selectedSetting.Text!);
                    break;
            }
        }
        HandleCommonSettingsChanged(selectedItems, selectedSetting);
    }

    /// <summary>
    /// Writes min presence time, then max presence time, then the direction flags, then the target
    /// types. It returns false at the first write that fails, and writes that already succeeded
    /// stay on the sensor.
    /// </summary>
    protected override async Task<bool> SaveSettings()
    {
        var minPresenceWriteResult = await CommandWriter.Write(LoopIdentification, LoopCommandType.MinPresenceTime, SelectedPresenceMinPresenceTime);
        if (minPresenceWriteResult.Status != MessageReportStatus.Success)
        {
            return false;
        }

        var maxPresenceWriteResult = await CommandWriter.Write(LoopIdentification, LoopCommandType.MaxPresenceTime, SelectedActionMaxActionTime);
        if (maxPresenceWriteResult.Status != MessageReportStatus.Success)
        {
            return false;
        }

        var presenceDirectionWriteResult =
            await CommandWriter.Write(LoopIdentification, LoopCommandType.DirectionTrigger,
                GetByteFromSelectedDirection(AvailablePresenceDirectionTypesItems, SelectedPresenceDirectionType));
            
        if (presenceDirectionWriteResult.Status != MessageReportStatus.Success)
        {
            return false;
        }

        if (!await SaveTargetTypes())
        {
            return false;
        }


        return true;
    }
    /// <summary>
    /// Turns the selected directions into the byte the sensor expects. SetSelection marks the items
    /// first, and then each item's IsSelected flag becomes one bit. Item i is moved to slot (i + 1)
    /// mod 4, and slot k is bit k, so item 3 maps to bit 0, item 0 to bit 1, item 1 to bit 2 and
    /// item 2 to bit 3. For example, items 0 and 2 selected gives bits 1 and 3, which is 2 + 8 =
    /// 10.
    /// </summary>
    protected byte GetByteFromSelectedDirection(List<ListPickerItemModel> itemList, List<int> selectedDirection)
    {
        SetSelection(itemList, selectedDirection);
            
        ListPickerItemModel[] rotatedArray = new ListPickerItemModel[itemList.Count];
        int numOfShift = 1;
        // Create rotated array by shifting 1 to right
        for (int i = 0; i < itemList.Count; i++)
        {
            int shiftedIndex = (i + numOfShift);
            // The wrap is fixed at 4, so the list is expected to hold exactly four direction
            // items. With that count, every slot of rotatedArray is filled.
            if(shiftedIndex >= 4) shiftedIndex -= 4;
            rotatedArray[shiftedIndex] = itemList[i];
        } 
        int sum = 0;
        int multiplier = 1;
        var orderedItems = rotatedArray;
        for (int i = 0; i < orderedItems.Length; i++)
        {
            if (orderedItems[i].IsSelected)
            {
                sum += multiplier;
            }
            multiplier *= 2;
        }
        // With four bits, sum is at most 15, so it always fits in a byte.
        return byte.Parse(sum.ToString());
    }

    /// <summary>
    /// Reads the low four bits of the sensor byte. Bit 0 gives direction value 4, bit 1 gives 3,
    /// bit 2 gives 2 and bit 3 gives 1. For example, the byte 5 (bits 0 and 2) gives [4, 2], and
    /// the byte 0 gives an empty list.
    /// </summary>
    protected List<int> GetSelectedDirectionFromByte(byte bytes)
    {
        List<int> selected = new List<int>();
        var index = 3;
        for(int i = 0; i < 4; i++)
        {
            bool isSet = ((bytes >> i) & 1) == 1;
            if (isSet)
            {
                if (index < 0) { index = index + 4; }
                selected.Add(index + 1);
            }
            index--;
        }
        return selected;
    }
    
    /// <summary>
    /// Works out which target types are active on the sensor and adds the matching picker items to
    /// SelectedTargetTypes. It adds to the existing collection without clearing it first.
    /// </summary>
    private async Task InitTargetTypeData()
    {
        var targetFetchers = await CommandFetcher.GetMultiData(LoopIdentification!.GetTargetTypeCommands());
        // If the whole fetch returns null, the selection is left as it is. InitSettingsSections
        // later fills an empty selection with the "All" entry.
        if (targetFetchers == null)
        {
            return;
        }

        var activatedTargets = new List<LoopTargetType>();

        // Each target slot has wireless, wired and pulse variants of its command, and all three
        // map to the same target. The slots map as 01 to Target1, 02 to Target3, 03 to Target5, 04
        // to Target2 and 05 to Target4. A reply that failed, or that reports the target as not
        // activated, is skipped and does not count as an error.
        foreach (var fetcher in targetFetchers)
        {
            switch (fetcher.Key)
            {
                case CommandType.Wireless01TargetType:
                case CommandType.Wired01TargetType:
                case CommandType.Pulse01TargetType:
                    if (fetcher.Value.Status == MessageReportStatus.Success && 
                        fetcher.Value.GetLoopTargetType().Result!.Value == Activation.Activated)
                    {
                        activatedTargets.Add(LoopTargetType.Target1);
                    }
                    break;
                case CommandType.Wireless02TargetType:
                case CommandType.Wired02TargetType:
                case CommandType.Pulse02TargetType:
                    if (fetcher.Value.Status == MessageReportStatus.Success && 
                        fetcher.Value.GetLoopTargetType().Result!.Value == Activation.Activated)
                    {
                        activatedTargets.Add(LoopTargetType.Target3);
                    }
                    break;
                case CommandType.Wireless03TargetType:
                case CommandType.Wired03TargetType:
                case CommandType.Pulse03TargetType:
                    if (fetcher.Value.Status == MessageReportStatus.Success && 
                        fetcher.Value.GetLoopTargetType().Result!.Value == Activation.Activated)
                    {
                        activatedTargets.Add(LoopTargetType.Target5);
                    }
                    break;
                case CommandType.Wireless04TargetType:
                case CommandType.Wired04TargetType:
                case CommandType.Pulse04TargetType:
                    if (fetcher.Value.Status == MessageReportStatus.Success && 
                        fetcher.Value.GetLoopTargetType().Result!.Value == Activation.Activated)
                    {
                        activatedTargets.Add(LoopTargetType.Target2);
                    }
                    break;
                case CommandType.Wireless05TargetType:
                case CommandType.Wired05TargetType:
                case CommandType.Pulse05TargetType:
                    if (fetcher.Value.Status == MessageReportStatus.Success && 
                        fetcher.Value.GetLoopTargetType().Result!.Value == Activation.Activated)
                    {
                        activatedTargets.Add(LoopTargetType.Target4);
                    }
                    break;
            }
        }

        // Depends on AvailableTargetTypes already being filled by InitAvailableItemsForSettings.
        // Activated targets with no matching option are ignored.
        foreach (var target in AvailableTargetTypes.Where(x => activatedTargets.Contains((LoopTargetType)x.Value)))
        {
            SelectedTargetTypes.Add(target);
        }
    }

    /// <summary>
    /// Removes the selected target whose image matches. If no target matches, nothing is removed
    /// and null is returned. Removing the last real target puts the "All" placeholder back and
    /// switches the view to the "All" label. The removed item is returned to the caller.
    /// </summary>
    public ListPickerItemModel DeleteSelectedTargetType(string imageSource)
    {
        var selected = SelectedTargetTypes.FirstOrDefault(x => ((ListPickerItemModel)x).Image == imageSource);
        SelectedTargetTypes.Remove(selected);
        if (SelectedTargetTypes.Count == 0)
        {
            SelectedTargetTypes.Add(new ListPickerItemModel
            {
                Name = AppResources.TARGET_TYPE_ALL, 
                Value = LoopTargetType.All,
            });
            UpdateAllTargetTypesVisibility(true);
        }

        return (ListPickerItemModel)selected;
    }

    
    /// <summary>
    /// Decides whether the view shows the "All" label. An empty selection gets the placeholder
    /// added and counts as "All". A single entry counts only if its Name equals the localized "All"
    /// text. Two or more entries always show individual targets.
    /// </summary>
    public void UpdateAllTargetTypeVisible()
    {
        bool isAllVisible = false;
        switch (SelectedTargetTypes.Count)
        {
            case 0:
                SelectedTargetTypes.Add(new ListPickerItemModel() 
                {
                    Name = AppResources.TARGET_TYPE_ALL, 
                    Value = LoopTargetType.All
                });
                isAllVisible = true;
                break;
            case 1:
                if (((ListPickerItemModel)SelectedTargetTypes[0]).Name == AppResources.TARGET_TYPE_ALL)
                {
                    isAllVisible = true;
                }
                break;
        }

        UpdateAllTargetTypesVisibility(isAllVisible);
    }
    
    /// <summary>
    /// The label and the icons are mutually exclusive. Passing true shows the text and hides both
    /// kinds of icon.
    /// </summary>
    public void UpdateAllTargetTypesVisibility(bool isAllVisible)
    {
        TargetTypeIconVisible = !isAllVisible;
        TargetTypeTextVisible = isAllVisible;
        TargetTypeDeleteIconVisible = !isAllVisible;
    }

    public void UnsubscribeEventsFromTabChange()
    {
        // Removes this instance's registration for List<ListPickerItemModel> messages on the
        // default messenger, so it no longer receives them after the tab changes.
        WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
    }

    /// <summary>
    /// Writes an activation value for every target type the loop supports, except All. An empty
    /// selection, or one holding only the All entry, activates every target. For example, with
    /// available [All, Target1, Target2] and selection [Target2], Target1 is written Deactivated
    /// and Target2 Activated.
    /// </summary>
    private async Task<bool> SaveTargetTypes()
    {
        var allTargetsSelected = false;
        var selectedTargets = SelectedTargetTypes.Select(x => (LoopTargetType)((ListPickerItemModel)x).Value)
            .ToList();
        if (selectedTargets.Count == 0 || 
            (selectedTargets.Count == 1 && selectedTargets.Single() == LoopTargetType.All))
        {
            allTargetsSelected = true;
        }
        
        // The loop stops at the first failed write. Targets later in the list are then left with
        // their previous state on the sensor.
        foreach (var target in await EditLoopTabInitializer.GetAvailableTargetTypes(LoopIdentification))
        {
            if (target != LoopTargetType.All)
            {
                var targetWriteResult = 
                    await CommandWriter.Write(LoopIdentification, target.GetLoopCommandFromTargetType(),
                        allTargetsSelected || selectedTargets.Contains(target) ? Activation.Activated : Activation.Deactivated);
                
                if (targetWriteResult.Status != MessageReportStatus.Success)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Runs on the main thread because it sets properties and collections the view is bound to.
    /// Target types are hidden while park mode is Selection, and the direction trigger row is
    /// removed or restored to match.
    /// </summary>
    private void EditLoopPresenceViewModel_ParkModeUpdated(object sender, LoopParkMode currentParkMode)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            TargetTypesVisible = currentParkMode != LoopParkMode.Selection;

            // The event can fire before InitSettingsSections has built any rows. In that case only
            // the target type visibility is updated.
            if (DefaultSettingsSectionItems is null)
            {
                return;
            }

            if (currentParkMode == LoopParkMode.Selection)
            {
                // Assigning a filtered copy, rather than removing the row in place, raises a
                // change for the whole property.
                DefaultSettingsSectionItems = new ObservableRangeCollection<ConfigurationListItem>(
                    DefaultSettingsSectionItems.Where(x =>
                        ((LoopConfigurationModel)x.Parameter!).SettingType is not LoopSettingType.DirectionType));
                        return;
            }

            // A row is restored only if the sensor supports the direction trigger and the row is
            // not already there. This keeps repeated non-Selection events from adding it twice.
            if (!_directionTriggerEnabled || DefaultSettingsSectionItems.Any(x =>
                    ((LoopConfigurationModel)x.Parameter!).SettingType is LoopSettingType.DirectionType))
            {
                return;
            }
            ObservableRangeCollection<ConfigurationListItem> settingsSectionItems = new();
            settingsSectionItems.Add(new ConfigurationListItem
            {
                Parameter = new LoopConfigurationModel
                {
                    DetectionType = LoopDetectionType.Presence,
                    SettingType = LoopSettingType.DirectionType
                },
                Text = AppResources.LOOP_CONFIG_DIRECTION_TRIGGER,
                SideText = GetSectionTextFromValues(SelectedPresenceDirectionType, AvailablePresenceDirectionTypesItems),
                HelpText = AppResources.HELP_DIRECTIONALITY,
                HelpOkButtonText = CommonResources.GENERAL_OK
            });

            // The direction row is added first and the existing rows after it, which gives the
            // same order InitSettingsSections produces.
            settingsSectionItems.AddRange(DefaultSettingsSectionItems, NotifyCollectionChangedAction.Add);
            DefaultSettingsSectionItems = settingsSectionItems;
        });
    }
}
