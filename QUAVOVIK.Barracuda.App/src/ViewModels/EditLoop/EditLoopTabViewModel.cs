/*
 * Backs the edit tab for one loop. InitializeLoop binds the tab to a loop, and InitializeData then
 * reads the detection types, activation and detection type from the sensor into the bindable
 * properties. Choosing a different detection type broadcasts a LoopModificationMessage, Apply
 * broadcasts a SaveUpdatedLoopMessage, and Edit opens the viewer edit page. UpdateLoopActivation
 * writes activation to the device and then refreshes the viewers and passage tracking. The
 * constructor registers for UpdatedLoopDetectionTypeMessage on the default messenger to refresh
 * the color, and Dispose unregisters it.
 */
using System.Collections.ObjectModel;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.ViewModels.EditLoop.Message;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Loops;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Loops;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using CommunityToolkit.Mvvm.Messaging;
using MvvmHelpers.Commands;
using Command = MvvmHelpers.Commands.Command;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop;

using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;

public class EditLoopTabViewModel : BleCommonBaseViewModel, IDisposable
{
    private LoopIdentification _loopIdentification;
    /// <summary>
    /// Set only from the sensor read in InitializeDataFromSensor. UpdateLoopActivation does not
    /// change it, so GetLoopEnabledInitialStatus keeps returning the value fetched at
    /// initialization.
    /// </summary>
    private Activation _loopEnabledInitialStatus;
    private bool _isLoopEnabled;
    private ListPickerItemModel? _selectedDetectionType;
    private bool _loop1VisibleInViewer;
    private bool _loop2VisibleInViewer;
    private bool _loop3VisibleInViewer;
    private string _loopColor;
    private ObservableCollection<ListPickerItemModel> _detectionTypeList;
    private bool _isScrollToEndVisible;

    private bool _applyButtonEnabled;

    public EditLoopTabViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        EditCommand = new Command(Edit);
        ApplyCommand = new Command(Apply);
        
        // The handler receives messages for every loop and filters them by _loopIdentification, so
        // InitializeLoop must run before any relevant message arrives.
        WeakReferenceMessenger.Default.Register<UpdatedLoopDetectionTypeMessage>(this, LoopDetectionUpdatedAction);
    }

    public bool IsLoopEnabled
    {
        get => _isLoopEnabled;
        set => SetProperty(ref _isLoopEnabled, value);
    }

    public ListPickerItemModel? SelectedDetectionType
    {
        get => _selectedDetectionType;
        set
        {
            // A modification message goes out only when both the old and new items are non-null
            // and their values differ. The first assignment during initialization, when the field
            // is still null, therefore does not report an update in progress.
            if (_selectedDetectionType != null && value != null)
            {
                if (_selectedDetectionType?.Value != value.Value)
                {
                    WeakReferenceMessenger.Default.Send(new LoopModificationMessage()
                    {
                        LoopIdentification = _loopIdentification,
                        UpdateInProgress = true
                    });
                }
            }
            SetProperty(ref _selectedDetectionType, value);
        }
    }

    public bool Loop1VisibleInViewer
    {
        get => _loop1VisibleInViewer;
        set => SetProperty(ref _loop1VisibleInViewer, value);
    }
    
    public bool Loop2VisibleInViewer
    {
        get => _loop2VisibleInViewer;
        set => SetProperty(ref _loop2VisibleInViewer, value);
    }
    
    public bool Loop3VisibleInViewer
    {
        get => _loop3VisibleInViewer;
        set => SetProperty(ref _loop3VisibleInViewer, value);
    }
    
    public string LoopColor
    {
        get => _loopColor;
        set => SetProperty(ref _loopColor, value);
    }

    public ObservableCollection<ListPickerItemModel> DetectionTypeList
    {
        get => _detectionTypeList;
        set => SetProperty(ref _detectionTypeList, value);
    }

    public bool IsScrollToEndVisible
    {
        get => _isScrollToEndVisible;
        set => SetProperty(ref _isScrollToEndVisible, value);
    }

    public bool ApplyButtonEnabled
    {
        get => _applyButtonEnabled;
        set => SetProperty(ref _applyButtonEnabled, value);
    }
    
    public Command EditCommand { get; set; }
    public Command ApplyCommand { get; set; }

    /// <summary>
    /// Please call this method before calling <code>InitializeData()</code>.
    /// </summary>
    public void InitializeLoop(LoopIdentification identification)
    {
        _loopIdentification = identification;
        // For Loop1, Loop2 or Loop3, exactly one of the three flags becomes true. Any other
        // identification leaves all three false.
        Loop1VisibleInViewer = identification == LoopIdentification.Loop1;
        Loop2VisibleInViewer = identification == LoopIdentification.Loop2;
        Loop3VisibleInViewer = identification == LoopIdentification.Loop3;
    }

    /// <summary>
    /// <br>Some fields are necessary to use this method correctly. Please call <code>InitializeLoop()</code> beforehand.</br>
    /// </summary>
    public async Task<bool> InitializeData()
    {
        // Returns false when the sensor read fails. In that case an error snackbar has already
        // been shown.
        return await InitializeDataFromSensor();
    }

    public async Task<bool> UpdateLoopActivation(Activation status)
    {
        // On any status other than Success, an error is shown and false is returned before the
        // viewers or the tracker are touched.
        var report = await CommandWriter.Write(_loopIdentification, LoopCommandType.Activation, status);
        if (report.Status != MessageReportStatus.Success)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return false;
        }
        
        // Runs only after a successful write, so the viewers and the tracker reflect the device
        // state. The tracker gets IsEnabled true only for Activation.True.
        MultiLoopViewerUpdater.UpdateViewersData(UpdateViewerDataReason.UserAction);
        LoopPassageControlTracker.UpdateTrackingData(new PassageControlTrackerData
        {
            Loop = _loopIdentification,
            IsEnabled = status == Activation.True
        });

        return true;
    }

    public Activation GetLoopEnabledInitialStatus()
    {
        return _loopEnabledInitialStatus;
    }

    public void Dispose()
    {
        WeakReferenceMessenger.Default.Unregister<UpdatedLoopDetectionTypeMessage>(this);
    }

    async Task<bool> InitializeDataFromSensor()
    {
        // Assigned before the sensor read, so the list stays filled even if the read below fails.
        DetectionTypeList = await EditLoopTabInitializerFactory
            .GetTabInitializer()
            .GetDetectionTypes(_loopIdentification);

        Dictionary<CommandType, IMessageReportWithData> reports = await CommandFetcher.GetMultiData(new List<CommandType>(2)
        {
            CommandTypeHelper.GetLoopActivation(_loopIdentification), CommandTypeHelper.GetLoopDetectionType(_loopIdentification)
        });
        
        // A null dictionary, or any single non-success report, aborts initialization. The
        // selection, color and enabled state keep their previous values.
        if (reports == null || reports.Any(x => x.Value.Status != MessageReportStatus.Success))
        {
            SnackBarNotifier.Notify(SnackBarType.Error, CommonResources.GENERAL_OPERATION_FAILED);
            return false;
        }
        
        MessageReportWithData<Activation> loopActivationReport = MessageReportWithDataCaster.GetLoopActivation(reports[CommandTypeHelper.GetLoopActivation(_loopIdentification)]);
        MessageReportWithData<LoopDetectionType> detectionTypeReport = MessageReportWithDataCaster.GetLoopDetectionType(reports[CommandTypeHelper.GetLoopDetectionType(_loopIdentification)]);
        
        _loopEnabledInitialStatus = loopActivationReport.Result.Value;
        IsLoopEnabled = _loopEnabledInitialStatus == Activation.True;
        // Single throws if no item, or more than one item, in DetectionTypeList matches the
        // detection type read from the sensor.
        SelectedDetectionType = DetectionTypeList.Single(x => (LoopDetectionType) x.Value == detectionTypeReport.Result.Value);
        // LoopDetectionUpdatedAction passes the same "66" argument, so the color computed here and
        // on later updates is built the same way.
        LoopColor = LoopColorExtractor.GetStringColorFromDetectionType(detectionTypeReport.Result.Value, "66");
        return true;
    }

    private void Edit()
    {
        // SelectedDetectionType is dereferenced without a check, so this needs a successful
        // InitializeData first. For Loop2, the title becomes the LOOP_2_NAME resource, then " - ",
        // then the edit-dimensions resource.
        GoToPage("ViewerEditLoopPage", new Dictionary<string, object>()
        {
            { "Parameters", new ViewerEditLoopPageParameters()
                {
                    PageTitle = GetLoopName() + " - " + AppResources.VIEWER_PAGE_EDIT_DIMENSIONS,
                    PageTitleIcon = DetectionTypeDataExtractor.GetIcon((LoopDetectionType) SelectedDetectionType.Value, false),
                    Loop = _loopIdentification,
                    LoopDetectionType = (LoopDetectionType) SelectedDetectionType.Value,
                    LoopColor = LoopColor
                }
            }
        }, true);
    }
    
    private void Apply()
    {
        // The button is disabled before the save message is sent. This class never sets it back to
        // true, so re-enabling it is left to whoever sets the public property.
        ApplyButtonEnabled = false;
        WeakReferenceMessenger.Default.Send(
            new SaveUpdatedLoopMessage(
                new SaveUpdatedLoopMessageParameters()
                {
                    LoopIdentification = _loopIdentification,
                    DetectionType = (LoopDetectionType)SelectedDetectionType.Value,
                }));
    }

    private void LoopDetectionUpdatedAction(object? recipient, UpdatedLoopDetectionTypeMessage message)
    {
        // Updates for other loops are ignored, so several tabs can share the default messenger.
        if (message.Value.Loop != _loopIdentification)
        {
            return;
        }

        LoopColor = LoopColorExtractor.GetStringColorFromDetectionType(message.Value.DetectionType, "66");
    }
    
    private string GetLoopName()
    {
        string loopName;
        switch (_loopIdentification)
        {
            case LoopIdentification.Loop1:
                loopName = AppResources.LOOP_1_NAME;
                break;
            case LoopIdentification.Loop2:
                loopName = AppResources.LOOP_2_NAME;
                break;
            case LoopIdentification.Loop3:
                loopName = AppResources.LOOP_3_NAME;
                break;
            // Any identification outside the three known loops yields the literal "Unknown" in the
            // page title.
            default:
                loopName = "Unknown";
                break;
        }

        return loopName;
    }
}
