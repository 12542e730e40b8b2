/*
 * Abstract base view model for editing one loop's detection settings; derived classes supply the
 * detection type, their own sensor reads, section building and their own save step. Init loads the
 * pick lists, the sensor values and then the sections, in that order, on the main thread. Choosing
 * a setting registers a one-shot messenger handler for the picker's reply, then navigates to a
 * picker page; the reply updates the chosen value and broadcasts that the loop has unsaved
 * changes. Saving, started by ConfirmCommand or a matching SaveUpdatedLoopMessage, runs the
 * derived SaveSettings and then the common writes, and stops at the first failure. Helpers also
 * convert between eight direction entries and one bit-mask byte.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Loops;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.Barracuda.Logic.Logger;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.Common.LoaderPopup;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using MauiPopup.Views;
using MvvmHelpers;
using MvvmHelpers.Commands;
using QUAVOVIK.Barracuda.App.Views;
using QUAVOVIK.Barracuda.App.Views.DirectionType;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop;

public abstract class EditLoopDetectionTypeBaseViewModel : BleCommonBaseViewModel
{
    protected const int DirectionStepRotation = 2;
    
    private ObservableRangeCollection<ConfigurationListItem> _defaultSettingsSectionItems;

    private ObservableRangeCollection<ConfigurationListItem> _advancedSettingsSectionItems;

    private double _sliderImmunity;

    private double _sliderHoldTime;
    
    private LoopParkMode _selectedParkMode;
    
    /// <summary>
    /// Raised on every assignment of SelectedParkMode, even when the value does not change, because
    /// the invoke does not depend on SetProperty's result.
    /// </summary>
    public event EventHandler<LoopParkMode> ParkModeUpdated;

    /// <summary>
    /// Assigned in Init; the save-message filter, every sensor read and write, and every outgoing
    /// message use it, so Init must run before any other operation.
    /// </summary>
    protected LoopIdentification LoopIdentification { get; set; }
    
    protected IEditLoopTabInitializer EditLoopTabInitializer;
    
    protected EditLoopDetectionTypeBaseViewModel(
        ICommandFetcher commandFetcher, ICommandWriter commandWriter) 
        : base(commandFetcher, commandWriter)
    {
        ResetCommand = new AsyncCommand(ResetCommandAction);
        ConfirmCommand = new AsyncCommand(SaveAllUpdates);
        EditLoopTabInitializer = EditLoopTabInitializerFactory.GetTabInitializer();
        // Several edit tabs can be registered at once, so a save request is ignored unless its
        // loop is non-null, equals this view model's loop and names this class's detection type;
        // the handler stays registered until UnsubscribeFromSaveEvent is called.
        WeakReferenceMessenger.Default.Register<SaveUpdatedLoopMessage>(this, async (sender, message) =>
        {
            if (message.Value.LoopIdentification == null ||
                message.Value.LoopIdentification != LoopIdentification ||
                message.Value.DetectionType != GetDetectionType())
            {
                return;
            }
            await SaveAllUpdates();
        });
    }
    
    public ObservableRangeCollection<ConfigurationListItem> DefaultSettingsSectionItems
    {
        get => _defaultSettingsSectionItems;
        set => SetProperty(ref _defaultSettingsSectionItems, value);
    }

    public ObservableRangeCollection<ConfigurationListItem> AdvancedSettingsSectionItems
    {
        get => _advancedSettingsSectionItems;
        set => SetProperty(ref _advancedSettingsSectionItems, value);
    }

    public AsyncCommand ResetCommand { get; set; }

    public AsyncCommand ConfirmCommand { get; set; }

    public double SliderImmunity
    {
        get => _sliderImmunity;
        set => SetProperty(ref _sliderImmunity, value);
    }

    public double SliderHoldTime
    {
        get => _sliderHoldTime;
        set => SetProperty(ref _sliderHoldTime, value);
    }

    public LoopOutputLogic SelectedOutputLogic { get; set; }

    public LoopOutputControl SelectedOutputControl { get; set; }

    public LoopParkMode SelectedParkMode
    {
        get => _selectedParkMode;
        set
        {
            SetProperty(ref _selectedParkMode, value);
            // Listeners run after the backing field is updated, so reading SelectedParkMode inside
            // a handler gives the new value.
            ParkModeUpdated?.Invoke(this, value);
        }
    }

    protected List<ListPickerItemModel> AvailableOutputControlItems { get; set; }

    protected List<ListPickerItemModel> AvailableOutputLogicItems { get; set; }

    protected List<ListPickerItemModel> AvailableParkModeItems { get; set; }


    protected abstract LoopDetectionType GetDetectionType();
    
    protected abstract Task InitDataFromSensor();
    
    protected abstract Task InitSettingsSections();

    protected abstract void SelectedSettingAction(ConfigurationListItem selectedSetting);

    protected abstract void HandleSettingSelectionItemsChanged(
        List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting);

    /// <summary>
    /// Returning false stops SaveAllUpdates before SaveCommonSettings, so no common setting is
    /// written after a failed type-specific save.
    /// </summary>
    protected abstract Task<bool> SaveSettings();

    /// <summary>
    /// Pick lists are loaded first and sensor values next, so the sections built last can show the
    /// current values as text; the whole sequence runs on the main thread, so property-change
    /// notifications raised during loading happen on the UI thread.
    /// </summary>
    public async Task Init(LoopIdentification loop)
    {
        await Device.InvokeOnMainThreadAsync(async () =>
        {
            LoopIdentification = loop;
            await InitAvailableItemsForSettings();
            await InitDataFromSensor();
            await InitSettingsSections();
        });
    }

    /// <summary>
    /// Virtual so derived classes can load extra lists; the three lists are fetched one after
    /// another, not in parallel.
    /// </summary>
    protected virtual async Task InitAvailableItemsForSettings()
    {
        AvailableParkModeItems = await EditLoopTabInitializer.GetParkModes(LoopIdentification);
        AvailableOutputLogicItems = await EditLoopTabInitializer.GetOutputLogic(LoopIdentification);
        AvailableOutputControlItems = await EditLoopTabInitializer.GetOutputControls(LoopIdentification);
    }

    public void UnsubscribeFromSaveEvent()
    {
        WeakReferenceMessenger.Default.Unregister<SaveUpdatedLoopMessage>(this);
    }

    /// <summary>
    /// Any earlier picker-reply handler is removed first, so at most one is live and a reply is
    /// applied only to the setting chosen last. The handler is registered before
    /// SelectedSettingAction opens the picker, so the picker's reply cannot be missed, and it
    /// unregisters itself after one reply.
    /// </summary>
    public void HandleSelectedSettingAction(ConfigurationListItem selectedSetting)
    {
        if (selectedSetting == null)
        {
            return;
        }
        WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
        WeakReferenceMessenger.Default.Register<List<ListPickerItemModel>>(this, async (m, e) =>
        {
            // Only the entries the user left selected are passed on; with nothing selected the
            // list is empty.
            var selectedSettings = e.Where(item => item.IsSelected).ToList();
            HandleSettingSelectionItemsChanged(selectedSettings, selectedSetting);
            WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
            WeakReferenceMessenger.Default.Send(new LoopModificationMessage
            {
                LoopIdentification = LoopIdentification,
                UpdateInProgress = true
            });
        });
        
        // The derived class decides which picker to show for this setting.
        SelectedSettingAction(selectedSetting);
    }

    /// <summary>
    /// The current value is marked selected in the shared list before it is handed to the page; the
    /// title is escaped because it travels in the query string, while the list goes in the
    /// navigation dictionary.
    /// </summary>
    protected void ShowSettingSelectionPage<T>(string title, List<ListPickerItemModel> availableItems, T selectedItem)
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
    /// Unlike ShowSettingSelectionPage, the title travels in the dictionary, together with the
    /// detection type and the loop.
    /// </summary>
    protected void ShowDirectionTypePage<T>(string title, List<ListPickerItemModel> availableItems, List<T> selectedItems)
    {
        SetSelection(availableItems, selectedItems);
        var passedData = new Dictionary<string, object>
        {
            {
                "NavigationTitle", title
            },
            {
                "ListValues", availableItems
            },
            {
                "LoopDetectionType", GetDetectionType()
            },
            {
                "LoopIdentification", LoopIdentification
            }
        };
        
        GoToPage($"{nameof(DirectionTypeSelectionPage)}", passedData);
    }

    /// <summary>
    /// Every item is reset: IsSelected becomes true only if its Value, cast to T, is in
    /// selectedItems by default equality. A Value that is not a T throws InvalidCastException.
    /// </summary>
    protected void SetSelection<T>(List<ListPickerItemModel> itemList, List<T> selectedItems)
    {
        foreach (var item in itemList)
        {
            item.IsSelected = selectedItems.Contains((T)item.Value);
        }
    }

    /// <summary>
    /// Matching compares ToString results, not the values themselves; with no match or empty input
    /// the result is an empty string.
    /// </summary>
    protected string GetSectionTextFromValue<T>(T selectedValue, List<ListPickerItemModel> itemList)
    {
        if (selectedValue == null ||
            itemList == null ||
            itemList.Count == 0)
        {
            return "";
        }

        var item = itemList.FirstOrDefault(x => ((T) x.Value).ToString() == selectedValue.ToString());
        return item == null ? "" : item.Name;
    }
    
    /// <summary>
    /// More than one value gives the generic "multiple" text without checking the values against
    /// the list; exactly one is looked up by name.
    /// </summary>
    protected string GetSectionTextFromValues<T>(List<T> selectedValues, List<ListPickerItemModel> itemList)
    {
        if (selectedValues == null ||
            selectedValues.Count == 0 ||
            itemList == null ||
            itemList.Count == 0)
        {
            return "";
        }

        return selectedValues.Count > 1 ? CommonResources.GENERAL_MULTIPLE : GetSectionTextFromValue(selectedValues[0], itemList);
    }

    /// <summary>
    /// The text is the one matching item's name, the "multiple" text for several matches, or empty
    /// for none. Every entry whose Text equals sectionName gets it in both section collections,
    /// because the setting may be listed in either.
    /// </summary>
    protected void UpdateSectionSelectedText<T>(
        List<ListPickerItemModel> itemList, 
        List<T> selectedItems, 
        ObservableRangeCollection<ConfigurationListItem> defaultSettingsItems, 
        ObservableRangeCollection<ConfigurationListItem> advancedSettingsItems, 
        string sectionName)
    {
        var itemsSelectedText = itemList 
            .Where(p => selectedItems.Contains((T)p.Value))
            .Select(p => p.Name)
            .ToList();
        
        var selectedText = itemsSelectedText.Count switch
        {
            1 => itemsSelectedText[0],
            > 1 => CommonResources.GENERAL_MULTIPLE,
            _ => ""
        };
        
        var resultInDefaults = defaultSettingsItems.FirstOrDefault(x => x.Text == sectionName);
        if (resultInDefaults != null)
        {
            resultInDefaults.SideText = selectedText;
        }
        var resultInAdvanced = advancedSettingsItems.FirstOrDefault(x => x.Text == sectionName);
        if (resultInAdvanced != null)
        {
            resultInAdvanced.SideText = selectedText;
        }
    }

    /// <summary>
    /// Bit 0 maps to direction 7, bit 1 to 6 and so on down to bit 6, which maps to 1; at bit 7 the
    /// counter is -1 and wraps to 7, giving 8. Example: 129 (bits 0 and 7) gives [7, 8]. Directions
    /// are listed in bit order.
    /// </summary>
    protected List<int> GetSelectedDirectionFromByte(byte bytes)
    {
        var selectedDirection = new List<int>();
        
        //initialize the value of one step before the start direction
        int currentDirection = 6;
        
        for(int bitIndex = 0; bitIndex < 8; bitIndex++)
        {
            if((bytes >> bitIndex & 1) == 1)
            {
                if (currentDirection < 0)
                {
                    currentDirection += 8;
                }

                selectedDirection.Add(currentDirection + 1);
            }

            currentDirection--;
        }
        
        return selectedDirection;
    }

    /// <summary>
    /// Item i goes to slot 6 - i, wrapped by adding 8, so items 0 to 6 fill slots 6 down to 0 and
    /// item 7 fills slot 7; slot j then sets bit j. itemList must hold exactly eight items, since
    /// every slot is read and a ninth item would get index -2. Example: items 0 and 7 selected set
    /// bits 6 and 7, giving 64 + 128 = 192.
    /// </summary>
    protected byte GetByteFromSelectedDirection(List<ListPickerItemModel> itemList, List<int> selectedDirection)
    {
        // Marks the entries from selectedDirection on the shared list, so the list's selection
        // state changes as a side effect.
        SetSelection(itemList, selectedDirection);
        var shiftedItemList = new ListPickerItemModel[itemList.Count];
        //initialize the value of one step before the start direction
        int currentDirection = 6;
        for (int i = 0; i < itemList.Count; i++)
        {
            int newIndex = currentDirection - i;
            if(newIndex < 0)
            {
                newIndex += 8;
            }
            shiftedItemList[newIndex] = itemList[i];
        }

        int sum = 0;
        int power = 1;
        for (int i = 0; i < shiftedItemList.Length; i++)
        {
            if (shiftedItemList[i].IsSelected)
            {
                sum += power;
            }
            power = power * 2;
        }
        // With eight slots the sum is at most 255, so it always fits in a byte.
        return byte.Parse(sum.ToString());
    }

    /// <summary>
    /// Reads output control, output logic, hold time and park mode in one batch. If the batch
    /// returns null or any entry is not Successful, an error message is sent and no property is
    /// changed.
    /// </summary>
    protected async Task InitCommonDataFromSensor()
    {
        var readCommandsTypes = new CommandType[]
        {
            CommandTypeHelper.GetLoopOutputControl(LoopIdentification),
            CommandTypeHelper.GetLoopOutputLogic(LoopIdentification),
            CommandTypeHelper.GetLoopHoldTime(LoopIdentification),
            CommandTypeHelper.GetLoopParkMode(LoopIdentification)
        };
        
        // The request needs a list, while the array is kept for identifying each result by its
        // position.
        var readCommandsContentType = new List<CommandType>(readCommandsTypes);

        var dictionaryResults = await CommandFetcher.GetMultiData(readCommandsContentType);

        if (dictionaryResults == null ||
            dictionaryResults.Any(x => x.Value.Status != MessageReportStatus.Successful))
        {
            WeakReferenceMessenger.Default.Send(new ErrorInViewMessage("InitCommonData"));
            return;
        }

        // Each result is matched to its property by its command type; the caster's task is waited
        // on synchronously through Result.
        foreach (var keyValue in dictionaryResults)
        {
            var type = keyValue.Key;
            if (type == readCommandsTypes[0])
            {
                SelectedOutputControl =  MessageReportWithDataCaster.GetLoopOutputControl(dictionaryResults[readCommandsTypes[0]]).Result.Value;
            }
            else if (type == readCommandsTypes[1])
            {
                SelectedOutputLogic =  MessageReportWithDataCaster.GetLoopOutputLogic(dictionaryResults[readCommandsTypes[1]]).Result.Value;
            }
            else if (type == readCommandsTypes[2])
            {
                // Hold time is stored as a number for the slider.
                SliderHoldTime = (int)MessageReportWithDataCaster.GetLoopHoldTime(dictionaryResults[readCommandsTypes[2]]).Result.Value;
            }
            else if (type == readCommandsTypes[3])
            {
                SelectedParkMode =  MessageReportWithDataCaster.GetLoopParkMode(dictionaryResults[readCommandsTypes[3]]).Result.Value;
            }
        }
    }
    
    /// <summary>
    /// Writes run in a fixed order: enable the loop, detection type, output logic, output control,
    /// hold time, park mode. The first status that is not Successful returns false, and writes
    /// already made stay applied on the device.
    /// </summary>
    protected async Task<bool> SaveCommonSettings()
    {
        var enabledStatus = await CommandWriter.Write(LoopIdentification, LoopCommandType.Action_Loop_Control, Activation.On);
        if (enabledStatus.Status != MessageReportStatus.Successful)
        {
            return false;
        }
        
        var detectionType = await CommandWriter.Write(LoopIdentification, LoopCommandType.Write_Loop_Type, GetDetectionType());
        if (detectionType.Status != MessageReportStatus.Successful)
        {
            return false;
        }
        
        var outputLogic = await CommandWriter.Write(LoopIdentification, LoopCommandType.Write_Loop_OutputLogic, SelectedOutputLogic);
        if (outputLogic.Status != MessageReportStatus.Successful)
        {
            return false;
        }
        
        var outputControl = await CommandWriter.Write(LoopIdentification, LoopCommandType.Write_Loop_OutputControl, SelectedOutputControl);
        if (outputControl.Status != MessageReportStatus.Successful)
        {
            return false;
        }

        // The slider value is truncated to a byte before the enum cast, so 3.7 is written as 3.
        var holdTime = await CommandWriter.Write(LoopIdentification, LoopCommandType.Write_Loop_Hold_Time, (LoopHoldTime)(byte)SliderHoldTime);
        if (holdTime.Status != MessageReportStatus.Successful)
        {
            return false;
        }
        
        var parKMode = await CommandWriter.Write(LoopIdentification, LoopCommandType.Write_Loop_ParkMode, SelectedParkMode);
        if (parKMode.Status != MessageReportStatus.Successful)
        {
            return false;
        }

        // The passage tracker is updated only after all six writes succeed.
        LoopPassageControlTracker.UpdateTrackingData(new PassageControlTrackerData
        {
            Loop = LoopIdentification,
            DetectionType = GetDetectionType(),
            ParkMode = SelectedParkMode
        });
        return true;
    }
    
    /// <summary>
    /// Parameter must be a LoopConfigurationModel or the cast throws; setting types other than
    /// these three do nothing here.
    /// </summary>
    protected void SelectedCommonSettingsAction(ConfigurationListItem selectedSetting)
    {
        var loopData = (LoopConfigurationModel)selectedSetting.Parameter;
        switch (loopData.SettingType)
        {
            case LoopSettingType.OutputControl:
            {
                ShowSettingSelectionPage(selectedSetting.Text, AvailableOutputControlItems, SelectedOutputControl);
            }
                break;
            case LoopSettingType.OutputLogic:
            {
                ShowSettingSelectionPage(selectedSetting.Text, AvailableOutputLogicItems, SelectedOutputLogic);
            }
                break;
            case LoopSettingType.ParkMode:
            {
                ShowSettingSelectionPage(selectedSetting.Text, AvailableParkModeItems, SelectedParkMode);
            }
                break;
        }
    }

    /// <summary>
    /// Each case takes the first selected item, so selectedItems must not be empty; the new value
    /// is then shown as the section's side text.
    /// </summary>
    protected void HandleCommonSettingsChanged(List<ListPickerItemModel> selectedItems, ConfigurationListItem selectedSetting)
    {
        var loopData = (LoopConfigurationModel)selectedSetting.Parameter;
        switch (loopData.SettingType)
        {
            case LoopSettingType.OutputControl:
            {
                SelectedOutputControl = (LoopOutputControl)selectedItems[0].Value;
                UpdateSectionSelectedText(AvailableOutputControlItems, [SelectedOutputControl],
                    DefaultSettingsSectionItems, AdvancedSettingsSectionItems, selectedSetting.Text);
            }
                break;
            case LoopSettingType.OutputLogic:
            {
                SelectedOutputLogic = (LoopOutputLogic)selectedItems[0].Value;
                UpdateSectionSelectedText(AvailableOutputLogicItems, [SelectedOutputLogic],
                    DefaultSettingsSectionItems, AdvancedSettingsSectionItems, selectedSetting.Text);
            }
                break;
            case LoopSettingType.ParkMode:
            {
                SelectedParkMode = (LoopParkMode)selectedItems[0].Value;
                UpdateSectionSelectedText(AvailableParkModeItems, [SelectedParkMode],
                    DefaultSettingsSectionItems, AdvancedSettingsSectionItems, selectedSetting.Text);
            }
                break;
        }
    }

    /// <summary>
    /// Asks for confirmation, then loads the factory preset for this loop.
    /// </summary>
    private async Task ResetCommandAction()
    {
        var message = AppResources.FACTORY_LOOP_RESET;
        var popup = new MessagePopup(
            message,
            EnumAlertLevel.Request.ToString(), true,
            CommonResources.GENERAL_CONFIRM, CommonResources.GENERAL_CANCEL,
            CommonResources.POPUP_MESSAGE_ARE_YOU_SURE);
        
        var isPopupOkAnswer = await PopupGenerator.Show(popup);
        if (!isPopupOkAnswer)
        {
            return;
        }
        
        // The switch has no default arm, so a loop other than Loop1 to Loop3 throws
        // SwitchExpressionException.
        var resetType = LoopIdentification switch
        {
            LoopIdentification.Loop1 => PreSettingsType.Loop1,
            LoopIdentification.Loop2 => PreSettingsType.Loop2,
            LoopIdentification.Loop3 => PreSettingsType.Loop3
        };
        
        var resetReport = await CommandWriter.Write(CommandType.Action_LoadDefault, resetType);
        // Only Unsuccessful counts as failure here; any other status continues with the reset.
        if (resetReport.Status == MessageReportStatus.Unsuccessful)
        {
            DigitalLogger.LogError(DigitalError.InitSettingsLoopReset);
            SnackBarNotifier.Notify(SnackBarType.Danger, CommonResources.GENERAL_OPERATION_FAILED, 2);
            return;
        }

        var loader = new LoaderPopupPage(CommonResources.GENERAL_PLEASE_WAIT);
        // Not awaited, so the code continues while the loader is open; it is closed after the
        // fixed three-second wait.
        Shell.Current.ShowPopupAsync(loader);
        
        // Other view models listening for ResetLoopMessage can reload this loop after the reset.
        WeakReferenceMessenger.Default.Send(new ResetLoopMessage(LoopIdentification));

        LoopPassageControlTracker.Reset();
        await Task.Delay(3000);
        SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
        loader.Close();
    }

    /// <summary>
    /// The applying-state message is always cleared in finally, including after an early return or
    /// an exception.
    /// </summary>
    private async Task SaveAllUpdates()
    {
        bool success = true;
        WeakReferenceMessenger.Default.Send(new ApplyingStateChangedMessage(true));
        try
        {
            SnackBarNotifier.Notify(SnackBarType.Info, CommonResources.GENERAL_APPLYING_CONFIGURATION);
            success = await SaveSettings();
            if (!success)
            {
                DigitalLogger.LogError(DigitalError.InitSettingsSaveSettings);
                SnackBarNotifier.Notify(SnackBarType.Danger, CommonResources.GENERAL_OPERATION_FAILED, 2);
                return;
            }
            
            success = await SaveCommonSettings();
            if (!success)
            {
                DigitalLogger.LogError(DigitalError.SaveCommonSettings);
                SnackBarNotifier.Notify(SnackBarType.Danger, CommonResources.GENERAL_OPERATION_FAILED, 2);
                return;
            }
            
            SnackBarNotifier.Notify(SnackBarType.Success, CommonResources.GENERAL_OPERATION_SUCCEEDED, 2);
            // Viewers are refreshed and the loop's update flag is cleared only when both save
            // steps succeed.
            MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.LoopModification, LoopIdentification);
            UpdateTracker.SetStatus(LoopIdentification, false);
        }
        finally
        {
            // After a failed save UpdateInProgress stays true, so the loop is still marked as
            // having unsaved changes; after success it becomes false.
            WeakReferenceMessenger.Default.Send(new LoopModificationMessage
            {
                LoopIdentification = LoopIdentification,
                UpdateInProgress = !success
            });
            WeakReferenceMessenger.Default.Send(new ApplyingStateChangedMessage(false));
        }
    }
}
