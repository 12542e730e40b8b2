/*
 * Lets the user pick an output logic for each of three loops during teach-in and writes the
 * changed choices back to the sensor. Init loads the option lists and the current values, then
 * builds the three rows of OutputList. Tapping a row registers a one-shot messenger handler and
 * then opens a selection page with that loop's options. The returned choice updates the loop's
 * value and the row's side text. NextCommand writes only the values that differ from those read at
 * load, then moves on to the teach-in page.
 */
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop;
using QUAVOVIK.Barracuda.App.Views.TeachIn;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Barracuda.App.Views;

namespace QUAVOVIK.Barracuda.App.ViewModels.TeachIn;

/// <summary>
/// The "Initial" navigation query value lands in InitialTeachIn, and Next passes it on unchanged to
/// TeachInPage.
/// </summary>
[QueryProperty(nameof(InitialTeachIn), "Initial")]
public class OutputLogicViewModel : BleCommonBaseViewModel
{
    #region Private properties

    /// <summary>
    /// Values read from the sensor at load, kept as the baseline that ApplyOutputLogics compares
    /// against to decide which loops need a write.
    /// </summary>
    private LoopOutputLogic _initialOutputLogicLoop1;
    private LoopOutputLogic _initialOutputLogicLoop2;
    private LoopOutputLogic _initialOutputLogicLoop3;
    private bool _initialTeachIn;
    private bool _loadingInProgress;

    private ObservableRangeCollection<ConfigurationListItem> _outputList;

    #endregion Private properties

    #region Public properties

    public LoopOutputLogic SelectedLoop1OutputLogic { get; set; }
    public LoopOutputLogic SelectedLoop2OutputLogic { get; set; }
    public LoopOutputLogic SelectedLoop3OutputLogic { get; set; }

    public List<ListPickerItemModel> AvailableLoop1OutputLogicItems { get; set; }
    public List<ListPickerItemModel> AvailableLoop2OutputLogicItems { get; set; }
    public List<ListPickerItemModel> AvailableLoop3OutputLogicItems { get; set; }

    public AsyncCommand NextCommand { get; set; }

    public bool InitialTeachIn
    {
        get => _initialTeachIn;
        set => SetProperty(ref _initialTeachIn, value);
    }

    public bool LoadingInProgress
    {
        get => _loadingInProgress;
        set => SetProperty(ref _loadingInProgress, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> OutputList
    {
        get => _outputList;
        set => SetProperty(ref _outputList, value);
    }

    #endregion Public properties

    #region Public methods

    public OutputLogicViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher,
        commandWriter)
    {
        NextCommand = new AsyncCommand(Next);
    }

    /// <summary>
    /// The order matters: InitOutputLogicsList needs both the option lists and the selected values
    /// that InitOutputLogicsFromSensor fills in to compute each row's side text.
    /// </summary>
    public async Task Init()
    {
        LoadingInProgress = true;
        await InitOutputLogicsFromSensor();
        InitOutputLogicsList();
        LoadingInProgress = false;
    }

    public void HandleSelectedSettingAction(ConfigurationListItem selectedSetting)
    {
        if (selectedSetting == null)
            return;

        // Unregistering first keeps exactly one pending handler, so tapping a second row replaces
        // the first row's handler. WeakReferenceMessenger throws if the same recipient registers
        // twice for the same message type.
        WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
        WeakReferenceMessenger.Default.Register<List<ListPickerItemModel>>(this, async (m, e) =>
        {
            // Only items flagged IsSelected count as the user's choice, and the handler captures
            // selectedSetting so it knows which loop to update.
            var selectedItems = e.Where(item => item.IsSelected).ToList();
            HandleSettingSelectionItemsChanged(selectedItems, selectedSetting);
            // Removing the handler after one message makes it one-shot, so later lists of the same
            // type do not change this loop again.
            WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
        });
        SelectedSettingAction(selectedSetting);
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// The three option lists are fetched first, then all three current values are read in a single
    /// multi-command request.
    /// </summary>
    private async Task InitOutputLogicsFromSensor()
    {
        var tabInitializer = EditLoopTabInitializerFactory.GetTabInitializer();

        AvailableLoop1OutputLogicItems = await tabInitializer.GetOutputLogic(LoopIdentification.Loop1);
        AvailableLoop2OutputLogicItems = await tabInitializer.GetOutputLogic(LoopIdentification.Loop2);
        AvailableLoop3OutputLogicItems = await tabInitializer.GetOutputLogic(LoopIdentification.Loop3);

        var multiResult = await CommandFetcher.GetMultiData(new List<CommandType>()
        {
            CommandType.GetLoop1OutputLogic, 
            CommandType.GetLoop2OutputLogic, 
            CommandType.GetLoop3OutputLogic
        });

        // If the request returns nothing or any of the three reports is not Ok, all three values
        // fall back to default. Because the baselines below copy those defaults, Next writes
        // nothing unless the user changes a value.
        if (multiResult == null || multiResult.Any(x => x.Value.Status != MessageReportStatus.Ok))
        {
            SnackBarNotifier.Notify(SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED);
            SelectedLoop1OutputLogic = default;
            SelectedLoop2OutputLogic = default;
            SelectedLoop3OutputLogic = default;
        }
        else
        {
            SelectedLoop1OutputLogic = MessageReportWithDataCaster
                .GetLoopOutputLogic(multiResult[CommandType.GetLoop1OutputLogic]).Result.Value;
            SelectedLoop2OutputLogic = MessageReportWithDataCaster
                .GetLoopOutputLogic(multiResult[CommandType.GetLoop2OutputLogic]).Result.Value;
            SelectedLoop3OutputLogic = MessageReportWithDataCaster
                .GetLoopOutputLogic(multiResult[CommandType.GetLoop3OutputLogic]).Result.Value;
        }

        // The baseline is taken after either branch, so it always equals what the pickers start
        // with.
        _initialOutputLogicLoop1 = SelectedLoop1OutputLogic;
        _initialOutputLogicLoop2 = SelectedLoop2OutputLogic;
        _initialOutputLogicLoop3 = SelectedLoop3OutputLogic;
    }
    
    private void InitOutputLogicsList()
    {
        // Each row's side text is the display name of the option whose Value matches the loop's
        // current value. If no option matches, it falls back to the enum's own ToString, so a
        // sensor value missing from the options still shows something.
        OutputList = new ObservableRangeCollection<ConfigurationListItem>
        {
            new ConfigurationListItem
                {Text = AppResources.TEACH_IN_OUTPUTS_OUT1, Parameter = LoopIdentification.Loop1,
                    SideText = AvailableLoop1OutputLogicItems.FirstOrDefault(i => (LoopOutputLogic)i.Value == SelectedLoop1OutputLogic)?.Name ?? SelectedLoop1OutputLogic.ToString()},
            new ConfigurationListItem
                {Text = AppResources.TEACH_IN_OUTPUTS_OUT2, Parameter = LoopIdentification.Loop2,
                    SideText = AvailableLoop2OutputLogicItems.FirstOrDefault(i => (LoopOutputLogic)i.Value == SelectedLoop2OutputLogic)?.Name ?? SelectedLoop2OutputLogic.ToString()},
            new ConfigurationListItem
                {Text = AppResources.TEACH_IN_OUTPUTS_OUT3, Parameter = LoopIdentification.Loop3,
                    SideText = AvailableLoop3OutputLogicItems.FirstOrDefault(i => (LoopOutputLogic)i.Value == SelectedLoop3OutputLogic)?.Name ?? SelectedLoop3OutputLogic.ToString()}
        };
    }
    
    /// <summary>
    /// Parameter holds the LoopIdentification set in InitOutputLogicsList. Any other value matches
    /// no case and opens no page.
    /// </summary>
    private void SelectedSettingAction(ConfigurationListItem selectedSetting)
    {
        switch ((LoopIdentification)selectedSetting.Parameter)
        {
            case LoopIdentification.Loop1:
                ShowSettingSelectionPage(selectedSetting.Text, AvailableLoop1OutputLogicItems, SelectedLoop1OutputLogic);
                break;
            case LoopIdentification.Loop2:
                ShowSettingSelectionPage(selectedSetting.Text, AvailableLoop2OutputLogicItems,  SelectedLoop2OutputLogic);
                break;
            case LoopIdentification.Loop3:
                ShowSettingSelectionPage(selectedSetting.Text, AvailableLoop3OutputLogicItems,  SelectedLoop3OutputLogic);
                break;
        }
    }

    /// <summary>
    /// Marks the current value as selected in the loop's option list and hands that same list
    /// instance to the selection page under "ListValues". The title is escaped because it travels
    /// in the query string.
    /// </summary>
    private void ShowSettingSelectionPage<T>(string title, List<ListPickerItemModel> availableItems, T selectedItem)
    {
        SetSelection(availableItems, new List<T> { selectedItem });
        var passedData = new Dictionary<string, object>
        {
            {
                "ListValues", availableItems
            }
        };

        GoToPage($"{nameof(SettingSelectionPage)}?NavigationTitle={Uri.EscapeDataString(title)}", passedData);
    }

    /// <summary>
    /// Sets each item's IsSelected to whether its Value is in selectedItems. For example, with
    /// selectedItems = [X], only the item whose Value is X ends up flagged. The (T) cast throws if
    /// an item's Value is not a T.
    /// </summary>
    private void SetSelection<T>(List<ListPickerItemModel> itemList, List<T> selectedItems)
    {
        foreach (var listItem in itemList)
            listItem.IsSelected = selectedItems.Contains((T)listItem.Value);
    }

    /// <summary>
    /// Expects at least one selected item and uses the first one, which fits a single-choice
    /// picker. The new value is stored first, then the row text is refreshed from it.
    /// </summary>
    private void HandleSettingSelectionItemsChanged(List<ListPickerItemModel> selectedItems,
        ConfigurationListItem selectedSetting)
    {
        var loopIdentification = (LoopIdentification)selectedSetting.Parameter;

        switch (loopIdentification)
        {
            case LoopIdentification.Loop1:
                SelectedLoop1OutputLogic = (LoopOutputLogic)selectedItems[0].Value;
                UpdateSectionSelectedText(AvailableLoop1OutputLogicItems, SelectedLoop1OutputLogic, loopIdentification);
                break;
            case LoopIdentification.Loop2:
                SelectedLoop2OutputLogic = (LoopOutputLogic)selectedItems[0].Value;
                UpdateSectionSelectedText(AvailableLoop2OutputLogicItems, SelectedLoop2OutputLogic, loopIdentification);
                break;
            case LoopIdentification.Loop3:
                SelectedLoop3OutputLogic = (LoopOutputLogic)selectedItems[0].Value;
                UpdateSectionSelectedText(AvailableLoop3OutputLogicItems, SelectedLoop3OutputLogic, loopIdentification);
                break;
        }
    }

    /// <summary>
    /// Finds the row by its loop Parameter and returns quietly if there is none. Unlike
    /// InitOutputLogicsList, an unmatched value leaves empty side text rather than the enum name.
    /// </summary>
    private void UpdateSectionSelectedText(List<ListPickerItemModel> itemList, LoopOutputLogic selectedItem,
        LoopIdentification loopIdentification)
    {
        ConfigurationListItem selection = OutputList.FirstOrDefault(o => (LoopIdentification)o.Parameter == loopIdentification);
        if (selection == null)
            return;

        ListPickerItemModel selectedListItem = itemList.FirstOrDefault(i => (LoopOutputLogic)i.Value == selectedItem);
        selection.SideText = selectedListItem?.Name ?? "";
    }
    
    /// <summary>
    /// Navigation happens only when applying succeeds, so on a write failure the user stays on this
    /// page with an error shown.
    /// </summary>
    private async Task Next()
    {
        if (!await ApplyOutputLogics())
            return;
        
        await GoToPage($"{nameof(TeachInPage)}?Initial={InitialTeachIn}", true);
    }

    /// <summary>
    /// When none of the three values changed, nothing is sent and no success message appears.
    /// Otherwise loops are written in order 1, 2, 3, stopping at the first failure. A failure on
    /// loop 2 therefore leaves loop 1 already written and loop 3 untouched.
    /// </summary>
    private async Task<bool> ApplyOutputLogics()
    {
        if (SelectedLoop1OutputLogic == _initialOutputLogicLoop1 &&
            SelectedLoop2OutputLogic == _initialOutputLogicLoop2 &&
            SelectedLoop3OutputLogic == _initialOutputLogicLoop3)
        {
            return true;
        }

        if(!await CheckAndUpdateOutputLogic(LoopIdentification.Loop1, _initialOutputLogicLoop1, SelectedLoop1OutputLogic))
            return false;
        
        if(!await CheckAndUpdateOutputLogic(LoopIdentification.Loop2, _initialOutputLogicLoop2, SelectedLoop2OutputLogic))
            return false;
        
        if(!await CheckAndUpdateOutputLogic(LoopIdentification.Loop3, _initialOutputLogicLoop3, SelectedLoop3OutputLogic))
            return false;

        // This point is reached only after at least one write, because the early return covers the
        // all-unchanged case.
        SnackBarNotifier.Notify(SnackBarType.SUCCESS,
            CommonResources.GENERAL_OPERATION_SUCCEEDED);
        
        return true;
    }

    /// <summary>
    /// Returns true without contacting the sensor when the loop's value is unchanged. Otherwise it
    /// writes the new value and reports failure through the snack bar and a false result.
    /// </summary>
    private async Task<bool> CheckAndUpdateOutputLogic(LoopIdentification loop, LoopOutputLogic initialValue, LoopOutputLogic currentValue)
    {
        if (currentValue == initialValue)
            return true;

        if ((await CommandWriter.Write(loop, LoopCommandType.LoopOutputLogic, currentValue)).Status != MessageReportStatus.Ok)
        {
            SnackBarNotifier.Notify(SnackBarType.ERROR, CommonResources.GENERAL_OPERATION_FAILED);
            return false;
        }

        return true;
    }

    #endregion Private methods
}
