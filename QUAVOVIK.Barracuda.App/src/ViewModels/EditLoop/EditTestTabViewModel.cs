/*
 * A view model for a loop-editing tab. It loads six test-input settings from the device, shows
 * each enabled one as a configuration section, lets the user change them on a selection page, and
 * writes them back together with an LED intensity. Init first loads the picker option lists, then
 * the current device values, then builds the sections, whose side texts need both. Tapping a
 * section registers a one-shot messenger handler and opens the picker. The handler updates the
 * matching Selected field, that section's side text and the apply button. Confirm writes every
 * held value and reports the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Loops;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using MvvmHelpers.Commands;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop
{
    public class EditTestTabViewModel : BleCommonBaseViewModel
    {
        // Class Attributes
        private readonly IEditLoopTabInitializer _editLoopTabInitializer;

        /// <summary>
        /// Set to true after each picked selection and back to false after a successful Confirm.
        /// </summary>
        public bool IsDataUpdated;
        /// <summary>
        /// Shown when the user picks a value on the selection page and hidden after Confirm
        /// succeeds; it must be assigned before either happens.
        /// </summary>
        public StickyButton ApplyStickyButton;

        // Backing fields
        private bool _loadingInProgress;
        /// <summary>
        /// Replaced as a whole by InitSettingsList; later edits only change SideText on the
        /// existing items in place.
        /// </summary>
        private ObservableRangeCollection<ConfigurationListItem> _testSettingsList;
        private ConfigurationListItem _selectedSectionItem;
        private int _selectedIntensity;

        // Properties
        public bool LoadingInProgress
        {
            get => _loadingInProgress;
            set => SetProperty(ref _loadingInProgress, value);
        }
        public ObservableRangeCollection<ConfigurationListItem> TestSettingsList
        {
            get => _testSettingsList;
            set => SetProperty(ref _testSettingsList, value);
        }

        // Fields for list items
        private List<ListPickerItemModel> TestInputModeList { get; set; }
        /// <summary>
        /// The same list instances are passed to the selection page, and InitSelection rewrites
        /// their IsSelected flags before each navigation.
        /// </summary>
        private List<ListPickerItemModel> TestInputResponseList { get; set; }
        private List<ListPickerItemModel> TestInputLogicList { get; set; }
        private List<ListPickerItemModel> TestBackgroundAdaptationsList { get; set; }
        private List<ListPickerItemModel> TestBoomFilterImmunityList { get; set; }
        private List<ListPickerItemModel> TestAntiMaskingList { get; set; }

        /// <summary>
        /// Working copies of the device values: filled by InitSelectedValues, changed by picker
        /// selections, and read by Confirm.
        /// </summary>
        private TestInputMode SelectedTestInputMode { get; set; }
        private TestInputLogic SelectedTestInputLogic { get; set; }
        private TestInputResponseType SelectedTestInputResponseType { get; set; }
        private BackgroundAdaptations SelectedBackgroundAdaptations { get; set;}

        private BoomFilterImmunity SelectedBoomFilterImmunity { get; set; }
        private AntiMasking SelectedAntiMasking { get; set; }

        public ConfigurationListItem? SelectedSectionItem
        {
            get => _selectedSectionItem;
            set => SetProperty(ref _selectedSectionItem, value);
        }

        /// <summary>
        /// Holds the LED level multiplied by 25, so levels 0, 1, 2 and 3 appear as 0, 25, 50 and
        /// 75.
        /// </summary>
        public int SelectedIntensity
        {
            get => _selectedIntensity;
            set => SetProperty(ref _selectedIntensity, value);
        }

        // Commands
        public AsyncCommand ConfirmCommand { set; get; }

        // Constructor
        public EditTestTabViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
        {
            // The initializer supplies the option lists for every picker on this tab.
            _editLoopTabInitializer = EditLoopTabInitializerFactory.GetTabInitializer();

            ConfirmCommand = new AsyncCommand(Confirm);

            // The constructor returns without waiting for Init; Init runs on the main thread so
            // its property changes reach the bound UI from that thread.
            Task.Factory.StartNew(() => MainThread.BeginInvokeOnMainThread(async () => { await Init(); }));
        }

        // Initializer
        public async Task Init()
        {
            LoadingInProgress = true;

            // The order matters: InitSettingsList builds side text from both the option lists and
            // the selected values, so it must run after these two calls.
            await InitListValues();
            await InitSelectedValues();
            await InitSettingsList();

            LoadingInProgress = false;
            return;
        }

        // Get list values
        public async Task InitListValues()
        {
            // Each option list is awaited in turn; an item's Value is later cast to the matching
            // enum, so the lists must hold values of that type.
            TestInputModeList = await _editLoopTabInitializer.GetTestInputModes();
            TestInputResponseList = await _editLoopTabInitializer.GetTestInputResponses();
            TestInputLogicList = await _editLoopTabInitializer.GetTestInputLogics();
            TestBackgroundAdaptationsList = await _editLoopTabInitializer.GetTestBackgroundAdaptations();
            TestBoomFilterImmunityList = await _editLoopTabInitializer.GetBoomFilterImmunities();
            TestAntiMaskingList = await _editLoopTabInitializer.GetAntiMasking();
        }

        public async Task InitLedIntensity()
        {
            // A failed read shows an error and leaves SelectedIntensity unchanged.
            MessageReportWithData<LedBrightness> ledReport = await CommandFetcher.GetLedActivation();

            if (ledReport.Status != MessageReportStatus.Success)
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }

            // Scales the device level up by 25, for example a brightness value of 3 becomes 75;
            // Confirm divides by 25 to reverse this.
            SelectedIntensity = (int)ledReport.Result.Value * 25;
        }
        // Get selectable commands and produce settings from them
        private async Task InitSettingsList()
        {
            // Only the commands returned as enabled get a section, so the list can hold fewer than
            // six items.
            List<CommandType> enabledCommands = await CommandFilterHelper.GetEnabledCommands(new List<CommandType>
            {
                CommandType.TestInputMode,
                CommandType.TestInputResponse,
                CommandType.TestInputLogic,
                CommandType.TestBackgroundAdaptations,
                CommandType.TestBoomFilterImmunity,
                CommandType.TestAntiMasking
            });

            ObservableRangeCollection<ConfigurationListItem> sectionItemList = new ObservableRangeCollection<ConfigurationListItem>();

#pragma warning disable CA1305
            // Each section's Text is a localized resource string, and later code finds sections by
            // comparing against these same strings.
            if (enabledCommands.Contains(CommandType.TestInputMode))
            {
                sectionItemList.Add(new ConfigurationListItem
                {
                    Text = AppResources.TEST_CONFIG_INPUT_MODE,
                    SideText = GetSectionTextFromValue(SelectedTestInputMode, TestInputModeList),
                    HelpText = AppResources.HELP_INPUT_CONTROL,
                    HelpOkButtonText = $"{CommonResources.GENERAL_OK}"
                });
            }
            if (enabledCommands.Contains(CommandType.TestInputResponse))
            {
                sectionItemList.Add(new ConfigurationListItem
                {
                    Text = AppResources.TEST_CONFIG_INPUT_RESPONSE,
                    SideText = GetSectionTextFromValues(ExtractSelectedTestInputResponseType(), TestInputResponseList),
                    HelpText = AppResources.HELP_INPUT_RESPONSE,
                    HelpOkButtonText = $"{CommonResources.GENERAL_OK}"
                });
            }
            if (enabledCommands.Contains(CommandType.TestInputLogic))
            {
                sectionItemList.Add(new ConfigurationListItem
                {
                    Text = AppResources.TEST_CONFIG_INPUT_LOGIC,
                    SideText = GetSectionTextFromValue(
                        SelectedTestInputLogic,
                        TestInputLogicList),
                    HelpText = AppResources.HELP_INPUT_LOGIC,
                    HelpOkButtonText = $"{CommonResources.GENERAL_OK}"
                });
            }
            if (enabledCommands.Contains(CommandType.TestBackgroundAdaptations))
            {
                sectionItemList.Add(new ConfigurationListItem
                {
                    Text = AppResources.TEST_CONFIG_BACKGROUND_ADAPTATIONS,
                    SideText = GetSectionTextFromValue(
                        SelectedBackgroundAdaptations,
                        TestBackgroundAdaptationsList),
                    HelpText = AppResources.HELP_BACKGROUND_ADAPTATIONS,
                    HelpOkButtonText = $"{CommonResources.GENERAL_OK}"
                });
            }
            if (enabledCommands.Contains(CommandType.TestBoomFilterImmunity))
            {
                sectionItemList.Add(new ConfigurationListItem
                {
                    Text = AppResources.TEST_CONFIG_BOOM_FILTER_IMMUNITY,
                    SideText = GetSectionTextFromValue(
                        SelectedBoomFilterImmunity,
                        TestBoomFilterImmunityList),
                    HelpText = AppResources.HELP_BOOM_FILTER_IMMUNITY,
                    HelpOkButtonText = $"{CommonResources.GENERAL_OK}"
                });
            }
            if (enabledCommands.Contains(CommandType.TestAntiMasking))
            {
                sectionItemList.Add(new ConfigurationListItem
                {
                    Text = AppResources.TEST_CONFIG_ANTI_MASKING,
                    SideText = GetSectionTextFromValue(
                        SelectedAntiMasking,
                        TestAntiMaskingList),
                    HelpText = AppResources.HELP_ANTI_MASKING,
                    HelpOkButtonText = $"{CommonResources.GENERAL_OK}"
                });
            }
#pragma warning restore CA1305


            TestSettingsList = sectionItemList;
        }

        // Get currently selected values
        private async Task InitSelectedValues()
        {
            // All six values are requested in one call, keyed by command type.
            Dictionary<CommandType, IMessageReportWithData> report = await CommandFetcher.GetMultiData(
                new List<CommandType>() {
                    CommandType.TestInputLogic,
                    CommandType.TestInputMode,
                    CommandType.TestInputResponse,
                    CommandType.TestBackgroundAdaptations,
                    CommandType.TestBoomFilterImmunity,
                    CommandType.TestAntiMasking
                    });

            // Only UnkownError counts as a failure here; after the error message Init still goes
            // on to build the sections from whatever values are held.
            if (report.Values.Any(x => x.Status == MessageReportStatus.UnkownError))
            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }

            // Each key maps to its own caster, which turns the untyped report into the enum value
            // for that setting.
            foreach (var keyValuePair in report)
            {
                switch (keyValuePair.Key)
                {
                    case CommandType.TestInputLogic:
                        SelectedTestInputLogic = MessageReportWithDataCaster.GetTestInputLogic(report[CommandType.TestInputLogic]).Result.Value;
                        break;
                    case CommandType.TestInputMode:

                        SelectedTestInputMode = MessageReportWithDataCaster.GetTestInputMode(report[CommandType.TestInputMode]).Result.Value;
                        break;
                    case CommandType.TestInputResponse:

                        SelectedTestInputResponseType = MessageReportWithDataCaster.GetTestInputResponse(report[CommandType.TestInputResponse]).Result.Value;
                        break;
                    case CommandType.TestBackgroundAdaptations:
                        SelectedBackgroundAdaptations = MessageReportWithDataCaster.GetBackgroundAdaptations(report[CommandType.TestBackgroundAdaptations]).Result.Value;
                        break;
                    case CommandType.TestBoomFilterImmunity:
                        SelectedBoomFilterImmunity = MessageReportWithDataCaster.GetBoomFilterImmunity(report[CommandType.TestBoomFilterImmunity]).Result.Value;
                        break;
                    case CommandType.TestAntiMasking:
                        SelectedAntiMasking = MessageReportWithDataCaster.GetAntiMasking(report[CommandType.TestAntiMasking]).Result.Value;
                        break;
                }
            }
        }

        // Confirm values and send to bics
        private async Task Confirm()
        {
            // Every write is awaited in sequence and all of them run, even if an earlier one
            // fails; the statuses are only checked once all are done.
            MessageReport updateLogicReport  = await this.CommandWriter.Write(CommandType.TestInputLogic, SelectedTestInputLogic);
            MessageReport updateModeReport = await this.CommandWriter.Write(CommandType.TestInputMode, SelectedTestInputMode);
            MessageReport updateResponseReport = await this.CommandWriter.Write(CommandType.TestInputResponse, SelectedTestInputResponseType);
            MessageReport updateBackgroundAdaptationReport = await this.CommandWriter.Write(CommandType.TestBackgroundAdaptations, SelectedBackgroundAdaptations);
            MessageReport updateBoomFilterImmunityReport = await this.CommandWriter.Write(CommandType.TestBoomFilterImmunity, SelectedBoomFilterImmunity);
            MessageReport updateAntiMaskingReport = await this.CommandWriter.Write(CommandType.TestAntiMasking, SelectedAntiMasking);
            // Integer division reverses the scaling in InitLedIntensity, for example 75 / 25 = 3,
            // while a value such as 60 truncates to 2.
            LedBrightness intensityToSelect = (LedBrightness)(byte)(SelectedIntensity / 25);
            MessageReport ledReport = await CommandWriter.Write(CommandType.LedActivation, intensityToSelect);

            // The error message is shown if any one of the seven writes reports UnkownError; the
            // flags, button and tracker then stay as they were.
            if (new List<MessageReportStatus>(){updateLogicReport.Status,
                updateModeReport.Status,
                updateResponseReport.Status,
                ledReport.Status,
                updateBackgroundAdaptationReport.Status,
                updateBoomFilterImmunityReport.Status,
                updateAntiMaskingReport.Status}.Any(x => x == MessageReportStatus.UnkownError))

            {
                SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
                return;
            }

            SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED);

            // After a successful write the edit state is cleared so the apply button and update
            // tracker no longer report pending changes.
            IsDataUpdated = false;
            ApplyStickyButton.Hide();

            UpdateTracker.SetStatus(UpdateTrackerDataType.LoopEditing, false);
        }

        public void UnsubscribeEventsFromTabChange()
        {
            // Drops any pending picker handler so a selection page result cannot reach this tab
            // after the user leaves it.
            WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
        }

        private void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem configSection)
        {
            // If the section text matches none of the branches, this empty string becomes the
            // section's side text.
            string sectionOptionText = "";
            if (configSection.Text == AppResources.TEST_CONFIG_INPUT_MODE)
            {
                // Single-choice pages are read from the first selected item, which throws if
                // nothing was selected.
                SelectedTestInputMode = (TestInputMode)selectedItems[0].Value;
                sectionOptionText = GetSectionTextFromValue(SelectedTestInputMode, TestInputModeList);
            }
            else if (configSection.Text == AppResources.TEST_CONFIG_INPUT_RESPONSE)
            {
                // The response page allows several selections or none; the items are mapped to a
                // combined value, and an empty list becomes None.
                List<TestInputResponseTypeListItem> itemlist = selectedItems.Select(x => (TestInputResponseTypeListItem)x.Value).ToList();
                SelectedTestInputResponseType = ExtractSelectedTestInputResponseType(itemlist);
                sectionOptionText = GetSectionTextFromValues(itemlist, TestInputResponseList);
            }
            else if (configSection.Text == AppResources.TEST_CONFIG_INPUT_LOGIC)
            {
                SelectedTestInputLogic = (TestInputLogic)selectedItems[0].Value;
                sectionOptionText = GetSectionTextFromValue(SelectedTestInputLogic, TestInputLogicList);
            }
            else if (configSection.Text == AppResources.TEST_CONFIG_BACKGROUND_ADAPTATIONS)
            {
                SelectedBackgroundAdaptations = (BackgroundAdaptations)selectedItems[0].Value;
                sectionOptionText = GetSectionTextFromValue(SelectedBackgroundAdaptations, TestBackgroundAdaptationsList);
            }
            else if (configSection.Text == AppResources.TEST_CONFIG_BOOM_FILTER_IMMUNITY)
            {
                SelectedBoomFilterImmunity = (BoomFilterImmunity)selectedItems[0].Value;
                sectionOptionText = GetSectionTextFromValue(SelectedBoomFilterImmunity, TestBoomFilterImmunityList);
            }
            else if (configSection.Text == AppResources.TEST_CONFIG_ANTI_MASKING)
            {
                SelectedAntiMasking = (AntiMasking)selectedItems[0].Value;
                sectionOptionText = GetSectionTextFromValue(SelectedAntiMasking, TestAntiMaskingList);
            }

            // Refreshes only the side text of the matching section item, without rebuilding the
            // list.
            UpdateSectionSelectedText(sectionOptionText, TestSettingsList!, configSection.Text);

            IsDataUpdated = true;
        }

        private void UpdateSectionSelectedText(string selectedText,
            ObservableRangeCollection<ConfigurationListItem> sectionList, string sectionName)
        {
            // Stops at the first item whose Text equals the section name; if none matches, nothing
            // changes.
            foreach (ConfigurationListItem item in sectionList)
            {
                if (item.Text == sectionName)
                {
                    item.SideText = selectedText;
                    return;
                }
            }
        }

        public void HandleSelectedItemAction()
        {
            // Without a tapped section there is nothing to edit or navigate to.
            if (SelectedSectionItem == null)
            {
                return;
            }

            // WeakReferenceMessenger throws if the same recipient registers twice for one message
            // type, so any earlier handler is removed first.
            WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
            WeakReferenceMessenger.Default.Register<List<ListPickerItemModel>>(this, (m, e) =>
            {
                // The page sends back its whole option list; only the items flagged IsSelected
                // count as the new choice.
                List<ListPickerItemModel> selectedItems = e.Where(item => item.IsSelected).ToList();
                // SelectedSectionItem is read when the message arrives, not when the handler is
                // registered.
                HandleSettingSelectionItemsChanged(selectedItems, SelectedSectionItem);
                // Unregister messenger after finished task
                WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);

                // Marks the loop as edited and shows the apply button only after a selection is
                // returned.
                ApplyStickyButton.Show();
                UpdateTracker.SetStatus(UpdateTrackerDataType.LoopEditing, true);
            });

            if (SelectedSectionItem.Text == AppResources.TEST_CONFIG_INPUT_MODE)
            {
                // Flags the current value as selected in the shared list so the page opens with it
                // checked.
                InitSelection(TestInputModeList, new List<TestInputMode>() { SelectedTestInputMode });

                var nav = new Dictionary<string, object>() { { "ListValues", TestInputModeList } };

                // The title is escaped because it is placed in a query string; the option list
                // travels in the navigation dictionary under ListValues.
                GoToPage($"SettingSelectionPage?NavigationTitle={Uri.EscapeDataString(SelectedSectionItem.Text)}", nav);
            }
            else if (SelectedSectionItem.Text == AppResources.TEST_CONFIG_INPUT_RESPONSE)
            {
                InitSelection(TestInputResponseList, ExtractSelectedTestInputResponseType());

                var nav = new Dictionary<string, object>() { { "ListValues", TestInputResponseList } };

                // The response page is opened with multi-selection enabled and allows an empty
                // selection, unlike the other pages.
                GoToPage($"SettingSelectionPage?IsMulti=true&NoSelectionAllowed=true&NavigationTitle={Uri.EscapeDataString(SelectedSectionItem.Text)}", nav);
            }
            else if (SelectedSectionItem.Text == AppResources.TEST_CONFIG_INPUT_LOGIC)
            {
                InitSelection(TestInputLogicList, new List<TestInputLogic>() { SelectedTestInputLogic });

                var nav = new Dictionary<string, object>() { { "ListValues", TestInputLogicList } };

                GoToPage($"SettingSelectionPage?NavigationTitle={Uri.EscapeDataString(SelectedSectionItem.Text)}", nav);

            }
            if (SelectedSectionItem.Text == AppResources.TEST_CONFIG_BACKGROUND_ADAPTATIONS)
            {
                InitSelection(TestBackgroundAdaptationsList, new List<BackgroundAdaptations>() { SelectedBackgroundAdaptations });
                var nav = new Dictionary<string, object>() { { "ListValues", TestBackgroundAdaptationsList } };
                GoToPage($"SettingSelectionPage?NavigationTitle={Uri.EscapeDataString(SelectedSectionItem.Text)}", nav);
            }
            else if (SelectedSectionItem.Text == AppResources.TEST_CONFIG_BOOM_FILTER_IMMUNITY)
            {
                InitSelection(TestBoomFilterImmunityList, new List<BoomFilterImmunity>() { SelectedBoomFilterImmunity });
                var nav = new Dictionary<string, object>() { { "ListValues", TestBoomFilterImmunityList } };
                GoToPage($"SettingSelectionPage?NavigationTitle={Uri.EscapeDataString(SelectedSectionItem.Text)}", nav);
            }
            else if (SelectedSectionItem.Text == AppResources.TEST_CONFIG_ANTI_MASKING)
            {
                InitSelection(TestAntiMaskingList, new List<AntiMasking>() { SelectedAntiMasking });
                var nav = new Dictionary<string, object>() { { "ListValues", TestAntiMaskingList } };
                GoToPage($"SettingSelectionPage?NavigationTitle={Uri.EscapeDataString(SelectedSectionItem.Text)}", nav);
            }
        }

        // Init selection of list
        void InitSelection<T>(List<ListPickerItemModel> itemList, List<T> selectedItems)
        {
            foreach (ListPickerItemModel item in itemList)
            {
                // Each item's Value must be of type T, since the cast throws InvalidCastException
                // otherwise.
                item.IsSelected = selectedItems.Contains((T)item.Value);
            }
        }

        // Get correct side text for section
        private string GetSectionTextFromValue<T>(T? selectedValue, List<ListPickerItemModel> ItemList)
        {
            // Returns an empty side text when there is no list to search or the list is empty.
            if (selectedValue == null || ItemList == null || ItemList.Count == 0)
            {
                return "";
            }

            // Items are matched by their string form, so an enum value matches the list item
            // holding the same enum member.
            ListPickerItemModel? item = ItemList.FirstOrDefault(x => ((T)x.Value).ToString() == selectedValue.ToString());

            if (item != null)
            {
                return item.Name;
            }

            return "";
        }

        private string GetSectionTextFromValues<T>(List<T> selectedValues, List<ListPickerItemModel> sectionItems)
        {
            // Counts how many options hold one of the selected values: more than one gives the
            // "multiple" text, none gives the "none" text, and exactly one gives that option's
            // name.
            List<ListPickerItemModel> options = sectionItems.Where(p => selectedValues.Contains((T)p.Value)).ToList();
            if (options.Count > 1)
            {
                return CommonResources.GENERAL_MULTIPLE;
            }
            else if (options.Count == 0)
            {
                return CommonResources.GENERAL_NONE;
            }
            else
            {
                return options[0].Name;
            }
        }

        private TestInputResponseType ExtractSelectedTestInputResponseType(List<TestInputResponseTypeListItem> selectedItems)
        {
            // The switch treats the items as bits worth 1, 2 and 4, so each combination has its
            // own sum. For example, 1 plus 4 gives 5, which is Output1OutputAuxiliary. An empty
            // list sums to 0, and it and any sum outside 1 to 7 fall to None.
            switch (selectedItems.Sum(x => (int)x))
            {
                case 1:
                    return TestInputResponseType.Output1;
                case 2:
                    return TestInputResponseType.Output2;
                case 4:
                    return TestInputResponseType.OutputAuxiliary;
                case 3:
                    return TestInputResponseType.Output1Output2;
                case 5:
                    return TestInputResponseType.Output1OutputAuxiliary;
                case 6:
                    return TestInputResponseType.Output2OutputAuxiliary;
                case 7:
                    return TestInputResponseType.Output1Output2OutputAuxiliary;
                default:
                    return TestInputResponseType.None;
            }
        }

        private List<TestInputResponseTypeListItem> ExtractSelectedTestInputResponseType()
        {
            List<TestInputResponseTypeListItem> selectedItems = new List<TestInputResponseTypeListItem>();
            // None yields an empty list, which the response page shows as no selection.
            if (SelectedTestInputResponseType == TestInputResponseType.None) { return selectedItems; }

            // Each list item is added when the combined value includes that output. For example,
            // Output1OutputAuxiliary gives Output1 and Output3, the reverse of the sum mapping
            // above.
            if (new List<TestInputResponseType>() { TestInputResponseType.Output1, TestInputResponseType.Output1Output2, TestInputResponseType.Output1OutputAuxiliary, TestInputResponseType.Output1Output2OutputAuxiliary }.Contains(SelectedTestInputResponseType))
            {
                selectedItems.Add(TestInputResponseTypeListItem.Output1);
            }
            if (new List<TestInputResponseType>() { TestInputResponseType.Output2, TestInputResponseType.Output1Output2, TestInputResponseType.Output2OutputAuxiliary, TestInputResponseType.Output1Output2OutputAuxiliary }.Contains(SelectedTestInputResponseType))
            {
                selectedItems.Add(TestInputResponseTypeListItem.Output2);
            }
            if (new List<TestInputResponseType>() { TestInputResponseType.OutputAuxiliary, TestInputResponseType.Output1OutputAuxiliary, TestInputResponseType.Output2OutputAuxiliary, TestInputResponseType.Output1Output2OutputAuxiliary }.Contains(SelectedTestInputResponseType))
            {
                // The Output3 list item stands for the auxiliary output in this mapping.
                selectedItems.Add(TestInputResponseTypeListItem.Output3);
            }

            return selectedItems;
        }
    }
}
