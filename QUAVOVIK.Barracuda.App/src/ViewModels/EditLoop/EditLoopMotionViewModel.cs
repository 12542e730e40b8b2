/*
 * Serves as the view model for a loop's motion detection settings: it reads max stop time,
 * direction and target-type activations from the sensor, shows them as configuration rows, applies
 * the user's picks and writes them back. InitAvailableItemsForSettings fills the picker lists that
 * InitSettingsSections and the change handlers later use to format side texts. SelectedTargetTypes
 * is shared by the sensor read, the delete and visibility methods and SaveTargetTypes. A single
 * placeholder entry with value LoopTargetType.All stands for no explicit target choice.
 * SaveSettings writes each value in a fixed order and stops at the first write that does not
 * report Success.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop;

public class EditLoopMotionViewModel : EditLoopDetectionTypeBaseViewModel
{
    #region fields

    /// <summary>
    /// Target types offered to the user, loaded per loop in InitAvailableItemsForSettings;
    /// InitTargetTypeData matches sensor activations against these entries.
    /// </summary>
    private ObservableCollection<ListPickerItemModel> _availableTargetTypes;
    /// <summary>
    /// Items are held as object and cast to ListPickerItemModel wherever they are read; when
    /// nothing specific is chosen, the collection holds one placeholder named TARGET_TYPE_ALL with
    /// value LoopTargetType.All.
    /// </summary>
    private ObservableCollection<object> _selectedTargetTypes;
    /// <summary>
    /// These three flags are set together by UpdateAllTargetTypesVisibility, where the text flag is
    /// the inverse of the other two.
    /// </summary>
    private bool _targetTypeIconVisible;
    private bool _targetTypeTextVisible;
    private bool _targetTypeDeleteIconVisible;

    #endregion

    #region contructors

    /// <summary>
    /// The selection collection is created empty here so that InitTargetTypeData and
    /// UpdateAllTargetTypeVisible can add to it without a null check.
    /// </summary>
    public EditLoopMotionViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher,
        commandWriter)
    {
        TargetTypeIconVisible = true;
        TargetTypeTextVisible = false;
        TargetTypeDeleteIconVisible = false;
        SelectedTargetTypes = new ObservableCollection<object>();
    }

    #endregion

    #region properties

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

    #endregion

    #region local properties

    /// <summary>
    /// Null until InitAvailableItemsForSettings awaits it; used to turn SelectedMotionMaxStopTime
    /// into side text.
    /// </summary>
    private List<ListPickerItemModel> AvailableMotionMaxStopTimeItems { get; set; }
    public LoopMaxActionTime SelectedMotionMaxStopTime { get; set; }

    private List<ListPickerItemModel> AvailableMotionDirectionTypesItems { get; set; }
    /// <summary>
    /// Direction is kept as a list of int picker values, built from the sensor's byte by
    /// GetSelectedDirectionFromByte and turned back into a byte by GetByteFromSelectedDirection
    /// before saving.
    /// </summary>
    public List<int> SelectedMotionDirectionType { get; set; }

    #endregion

    #region overrides

    protected override LoopDetectionType GetDetectionType() => LoopDetectionType.Motion;

    /// <summary>
    /// Loads the three picker lists for this loop before the base initialization runs; the
    /// direction types come back synchronously while the other two are awaited.
    /// </summary>
    protected override async Task InitAvailableItemsForSettings()
    {
        AvailableTargetTypes = await EditLoopTabInitializer.GetTargetTypes(LoopIdentification);
        AvailableMotionMaxStopTimeItems = await EditLoopTabInitializer.GetMotionMaxStopTimes(LoopIdentification);
        AvailableMotionDirectionTypesItems = EditLoopTabInitializer.GetDirectionTypes(LoopIdentification);

        await base.InitAvailableItemsForSettings();
    }

    protected override async Task InitDataFromSensor()
    {
        // Target types are fetched in their own request before the other settings, so they are
        // filled in even if the following request fails.
        await InitTargetTypeData();

        var maxStopTimeCommand = CommandTypeHelper.GetLoopMaxStopTime(LoopIdentification);
        var directionCommand = CommandTypeHelper.GetLoopDirection(LoopIdentification);

        // Both settings are requested in one call, and the result is keyed by command type.
        var messageReport = await CommandFetcher.GetMultiData([maxStopTimeCommand, directionCommand]);

        // A null report or any entry without Success status sends an error message and returns
        // early, which also skips InitCommonDataFromSensor.
        if (messageReport == null || messageReport.Any(x => x.Value.Status != MessageReportStatus.Success))
        {
            WeakReferenceMessenger.Default.Send(new ErrorInViewMessage(nameof(InitDataFromSensor)));
            return;
        }

        foreach (var message in messageReport)
        {
            var commandType = message.Key;

            // Each entry is dispatched by comparing its key with the two commands built above; any
            // other key is ignored.
            if (commandType == maxStopTimeCommand)
            {
                // The caster's task result is read synchronously and only its Value is kept.
                SelectedMotionMaxStopTime = MessageReportWithDataCaster
                    .GetLoopMaxMotionStopTime(messageReport[maxStopTimeCommand]).Result.Value;
            }
            else if (commandType == directionCommand)
            {
                SelectedMotionDirectionType =
                    GetSelectedDirectionFromByte(MessageReportWithDataCaster
                        .GetLoopDirection(messageReport[directionCommand])
                        .Result.Value);
            }
        }

        await InitCommonDataFromSensor();
    }

    protected override async Task InitSettingsSections()
    {
        // The four commands are derived from the loop identity, so the same code serves whichever
        // loop is being edited.
        var directionTypeCommand = CommandTypeHelper.GetLoopDirection(LoopIdentification);
        var outputControlCommand = CommandTypeHelper.GetLoopOutputControl(LoopIdentification);
        var outputLogicCommand = CommandTypeHelper.GetLoopOutputLogic(LoopIdentification);
        var maxStopTimeCommand = CommandTypeHelper.GetLoopMaxStopTime(LoopIdentification);

        // Only the commands returned here get a row; each row below is built only if its command
        // is in this set.
        var commands = await CommandFilterHelper.GetEnabledCommands([
            directionTypeCommand,
            outputControlCommand,
            outputLogicCommand,
            maxStopTimeCommand
        ]);

        // Each conditional entry yields null when its command is disabled, and the Where filter
        // drops those nulls before spreading, so a disabled command leaves no row at all.
        DefaultSettingsSectionItems =
        [
            ..new List<ConfigurationListItem>
            {
                commands.Contains(directionTypeCommand)
                    ? new ConfigurationListItem
                    {
                        Parameter = new LoopConfigurationModel
                        {
                            DetectionType = LoopDetectionType.Motion,
                            SettingType = LoopSettingType.DirectionType
                        },
                        Text = AppResources.LOOP_CONFIG_DIRECTION_TYPE,
                        SideText = GetSectionTextFromValues(SelectedMotionDirectionType,
                            AvailableMotionDirectionTypesItems),
                        HelpText = AppResources.HELP_DIRECTIONALITY,
                        HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
                    }
                    : null
            }.Where(x => x != null)
        ];

        // Row order is fixed as max stop time, output control, output logic; for example, if only
        // max stop time and output logic are enabled, the advanced list has exactly those two
        // rows, in that order.
        AdvancedSettingsSectionItems =
        [
            ..new List<ConfigurationListItem>
            {
                commands.Contains(maxStopTimeCommand)
                    ? new ConfigurationListItem
                    {
                        Parameter = new LoopConfigurationModel
                        {
                            DetectionType = LoopDetectionType.Motion,
                            SettingType = LoopSettingType.MaximumStopTime
                        },
                        Text = AppResources.LOOP_CONFIG_MAXIMUM_STOP_TIME,
                        SideText = GetSectionTextFromValue(SelectedMotionMaxStopTime,
                            AvailableMotionMaxStopTimeItems),
                        HelpText = AppResources.HELP_MAX_STOP_TIME,
                        HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
                    }
                    : null,
                commands.Contains(outputControlCommand)
                    ? new ConfigurationListItem
                    {
                        Parameter = new LoopConfigurationModel
                        {
                            DetectionType = LoopDetectionType.Motion,
                            SettingType = LoopSettingType.OutputControl
                        },
                        Text = AppResources.LOOP_CONFIG_OUTPUT_CONTROL,
                        SideText = GetSectionTextFromValue(SelectedOutputControl, AvailableOutputControlItems),
                        HelpText = AppResources.HELP_OUTPUT_CONTROL,
                        HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
                    }
                    : null,
                commands.Contains(outputLogicCommand)
                    ? new ConfigurationListItem
                    {
                        Parameter = new LoopConfigurationModel
                        {
                            DetectionType = LoopDetectionType.Motion,
                            SettingType = LoopSettingType.OutputLogic
                        },
                        Text = AppResources.LOOP_CONFIG_OUTPUT_LOGIC,
                        SideText = GetSectionTextFromValue(SelectedOutputLogic, AvailableOutputLogicItems),
                        HelpText = AppResources.HELP_OUTPUT_LOGIC,
                        HelpOkButtonText = QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages.CommonResources.GENERAL_OK
                    }
                    : null
            }.Where(x => x != null)
        ];

        // Ensures the target-type selection is not empty before the view shows it, then hides the
        // delete icon whatever UpdateAllTargetTypeVisible chose.
        UpdateAllTargetTypeVisible();
        TargetTypeDeleteIconVisible = false;
    }

    /// <summary>
    /// Only motion rows of type DirectionType or MaximumStopTime open a page here;
    /// SelectedCommonSettingsAction still runs for every row, and it covers output control and
    /// output logic.
    /// </summary>
    protected override void SelectedSettingAction(ConfigurationListItem selectedSetting)
    {
        if (selectedSetting.Parameter is LoopConfigurationModel model &&
            model.DetectionType == LoopDetectionType.Motion)
        {
            switch (model.SettingType)
            {
                case LoopSettingType.DirectionType:
                    // Direction passes the list of selected values, while max stop time below
                    // passes a single value.
                    ShowDirectionTypePage(selectedSetting.Text, AvailableMotionDirectionTypesItems,
                        SelectedMotionDirectionType);
                    break;
                case LoopSettingType.MaximumStopTime:
                    ShowSettingSelectionPage(selectedSetting.Text, AvailableMotionMaxStopTimeItems,
                        SelectedMotionMaxStopTime);
                    break;
            }
        }

        SelectedCommonSettingsAction(selectedSetting);
    }

    /// <summary>
    /// Stores the picked values for the motion rows, refreshes the matching row's side text in
    /// either section, then always passes the change on to HandleCommonSettingsChanged.
    /// </summary>
    protected override void HandleSettingSelectionItemsChanged(
        List<ListPickerItemModel> selectedItems,
        ConfigurationListItem selectedSetting)
    {
        if (selectedSetting.Parameter is LoopConfigurationModel model &&
            model.DetectionType == LoopDetectionType.Motion)
        {
            switch (model.SettingType)
            {
                case LoopSettingType.DirectionType:
                    // Every picked item's Value is cast to int, so choosing two directions stores
                    // two entries.
                    SelectedMotionDirectionType = selectedItems.Select(x => (int)x.Value).ToList();
                    UpdateSectionSelectedText(AvailableMotionDirectionTypesItems, SelectedMotionDirectionType,
                        DefaultSettingsSectionItems, AdvancedSettingsSectionItems,
                        selectedSetting.Text);
                    break;
                case LoopSettingType.MaximumStopTime:
                    // Only the first picked item is used; an empty list would throw here.
                    SelectedMotionMaxStopTime = (LoopMaxActionTime)selectedItems[0].Value;
                    // The single value is wrapped in a one-element collection to fit the same
                    // text-update helper used for direction.
                    UpdateSectionSelectedText(AvailableMotionMaxStopTimeItems, [SelectedMotionMaxStopTime],
                        DefaultSettingsSectionItems, AdvancedSettingsSectionItems, selectedSetting.Text);
                    break;
            }
        }

        HandleCommonSettingsChanged(selectedItems, selectedSetting);
    }

    /// <summary>
    /// Writes max stop time, then direction, then target types; the first write without Success
    /// ends the save with false, and earlier writes are not undone here.
    /// </summary>
    protected override async Task<bool> SaveSettings()
    {
        var res = await CommandWriter.Write(
            LoopIdentification,
            LoopCommandType.LoopMotionMaxStopTime,
            SelectedMotionMaxStopTime);

        if (res.Status != MessageReportStatus.Success)
            return false;

        // The stored list of direction values is folded back into the single value the device
        // command takes.
        var directionVal = GetByteFromSelectedDirection(AvailableMotionDirectionTypesItems,
            SelectedMotionDirectionType);

        res = await CommandWriter.Write(
            LoopIdentification,
            LoopCommandType.LoopMotionDirection,
            directionVal);

        if (res.Status != MessageReportStatus.Success)
            return false;

        // Target types are written last, so a failure in the first two writes means no target type
        // is written.
        if (!await SaveTargetTypes())
            return false;

        return true;
    }

    #endregion

    #region methods

    private async Task InitTargetTypeData()
    {
        var loopId = LoopIdentification;

        // Requests one activation command per target type for this loop in a single call.
        var messageReport = await CommandFetcher.GetMultiData(CommandTypeHelper.GetTargetTypeCommands(loopId));

        // A null report leaves the selection as it was; failed entries are skipped one by one
        // below.
        if (messageReport == null)
            return;

        // Collects the target types that the sensor reports as enabled, to be matched against the
        // available list afterwards.
        var activatedTargets = new List<LoopTargetType>();

        foreach (var message in messageReport)
        {
            var commandType = message.Key;

            // The LP1, LP2 and LP3 variants map to the same target type, so one switch handles
            // whichever loop is read; an entry adds its type only if it succeeded and reads
            // Enable.
            switch (commandType)
            {
                case CommandType.LP1_CAN_Message_Type:
                case CommandType.LP2_CAN_Message_Type:
                case CommandType.LP3_CAN_Message_Type:
                    if (message.Value.Status == MessageReportStatus.Success &&
                        MessageReportWithDataCaster.GetLoopTargetType(message.Value).Result.Value == Activation.Enable)
                        activatedTargets.Add(LoopTargetType.HbusReq1);
                    break;

                case CommandType.LP1_CAN_Message_HBUS_Req2:
                case CommandType.LP2_CAN_Message_HBUS_Req2:
                case CommandType.LP3_CAN_Message_HBUS_Req2:
                    if (message.Value.Status == MessageReportStatus.Success &&
                        MessageReportWithDataCaster.GetLoopTargetType(message.Value).Result.Value == Activation.Enable)
                        activatedTargets.Add(LoopTargetType.HbusReq2);
                    break;

                case CommandType.LP1_CAN_Message_J1939:
                case CommandType.LP2_CAN_Message_J1939:
                case CommandType.LP3_CAN_Message_J1939:
                    if (message.Value.Status == MessageReportStatus.Success &&
                        MessageReportWithDataCaster.GetLoopTargetType(message.Value).Result.Value == Activation.Enable)
                        activatedTargets.Add(LoopTargetType.J1939);
                    break;

                case CommandType.LP1_CAN_Message_NMEA_Req:
                case CommandType.LP2_CAN_Message_NMEA_Req:
                case CommandType.LP3_CAN_Message_NMEA_Req:
                    if (message.Value.Status == MessageReportStatus.Success &&
                        MessageReportWithDataCaster.GetLoopTargetType(message.Value).Result.Value == Activation.Enable)
                        activatedTargets.Add(LoopTargetType.NmeaReq);
                    break;

                case CommandType.LP1_CAN_Message_NMEA_Req2:
                case CommandType.LP2_CAN_Message_NMEA_Req2:
                case CommandType.LP3_CAN_Message_NMEA_Req2:
                    if (message.Value.Status == MessageReportStatus.Success &&
                        MessageReportWithDataCaster.GetLoopTargetType(message.Value).Result.Value == Activation.Enable)
                        activatedTargets.Add(LoopTargetType.NmeaReq2);
                    break;
            }
        }

        // Selected items come from AvailableTargetTypes and keep its order, so an enabled type
        // absent from that list is not shown; items are added to whatever the collection already
        // holds.
        foreach (var selected in AvailableTargetTypes.Where(x => activatedTargets.Contains((LoopTargetType)x.Value)))
        {
            SelectedTargetTypes.Add(selected);
        }
    }

    /// <summary>
    /// Removes the first selected item whose Image matches; if none matches, nothing is removed and
    /// null is returned.
    /// </summary>
    public ListPickerItemModel DeleteSelectedTargetType(string imageSource)
    {
        var targetToDelete = SelectedTargetTypes.FirstOrDefault(x => ((ListPickerItemModel)x).Image == imageSource);
        SelectedTargetTypes.Remove(targetToDelete);

        // Removing the last item puts back the TARGET_TYPE_ALL placeholder and switches to the all
        // view; for example, deleting the sole J1939 entry leaves just the placeholder.
        if (SelectedTargetTypes.Count == 0)
        {
            SelectedTargetTypes.Add(new ListPickerItemModel
                { Name = AppResources.TARGET_TYPE_ALL, Value = LoopTargetType.All });
            UpdateAllTargetTypesVisibility(true);
        }

        return (ListPickerItemModel)targetToDelete;
    }

    /// <summary>
    /// Zero items gets the placeholder added and the all view; a single item whose Name equals the
    /// localized TARGET_TYPE_ALL text also means the all view; any other content shows the icon
    /// view.
    /// </summary>
    public void UpdateAllTargetTypeVisible()
    {
        var isAllVisible = false;

        switch (SelectedTargetTypes.Count)
        {
            case 0:
                SelectedTargetTypes.Add(new ListPickerItemModel
                    { Name = AppResources.TARGET_TYPE_ALL, Value = LoopTargetType.All });
                isAllVisible = true;
                break;
            // The check compares the display Name, not the Value, so it depends on the placeholder
            // using the same resource text.
            case 1 when ((ListPickerItemModel)SelectedTargetTypes[0]).Name == AppResources.TARGET_TYPE_ALL:
                isAllVisible = true;
                break;
        }

        UpdateAllTargetTypesVisibility(isAllVisible);
    }

    /// <summary>
    /// The all view shows the text and hides both icons; otherwise the icons show and the text is
    /// hidden.
    /// </summary>
    public void UpdateAllTargetTypesVisibility(bool isAllVisible)
    {
        TargetTypeIconVisible = !isAllVisible;
        TargetTypeTextVisible = isAllVisible;
        TargetTypeDeleteIconVisible = !isAllVisible;
    }

    public void UnsubscribeEventsFromTabChange()
    {
        // Drops every registration this instance holds on the default messenger for
        // List<ListPickerItemModel> messages.
        WeakReferenceMessenger.Default.Unregister<List<ListPickerItemModel>>(this);
    }

    private async Task<bool> SaveTargetTypes()
    {
        var allTargetsSelected = false;

        var selectedTargets = SelectedTargetTypes.Select(x => (LoopTargetType)((ListPickerItemModel)x).Value)
            .ToList();

        // An empty selection, or only the placeholder, means every target type is enabled.
        if (selectedTargets.Count == 0 ||
            (selectedTargets.Count == 1 && selectedTargets.Single() == LoopTargetType.All))
        {
            allTargetsSelected = true;
        }

        // The available types are fetched again here rather than read from AvailableTargetTypes.
        var availableTargetTypes = await EditLoopTabInitializer.GetAvailableTargetTypes(LoopIdentification);

        foreach (var targetType in availableTargetTypes)
        {
            // The All value has no command of its own and is skipped; each other type gets a
            // write, even when unchanged. For example, with selection [J1939] and available [All,
            // HbusReq1, J1939], HbusReq1 is written Disable and J1939 is written Enable.
            if (targetType != LoopTargetType.All)
            {
                var res = await CommandWriter.Write(LoopIdentification,
                    LoopCommandExtractor.GetLoopCommandFromTargetType(targetType),
                    allTargetsSelected || selectedTargets.Contains(targetType)
                        ? Activation.Enable
                        : Activation.Disable);

                if (res.Status != MessageReportStatus.Success)
                    return false;
            }
        }

        return true;
    }

    #endregion
}
