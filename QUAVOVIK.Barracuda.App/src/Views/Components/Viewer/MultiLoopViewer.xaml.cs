/*
 * Code-behind for a MAUI view that draws up to three loops on a graphics view through
 * MultiLoopDrawing, with each loop's visibility and colour taken from bindable properties. Most
 * property changes end in RefreshViewer, which pushes visibility, colour and the inactive-loop
 * flag to the drawing and redraws it. RefreshData first reloads loop data from the loop processor.
 * Messenger UpdateViewerMessage messages choose, by reason and origin page, between a reload, a
 * flip of the view, or a recompute of boom and yaw reference values. A switch runs a background
 * loop that polls area targets into the drawing until cancelled. An options popup updates drawing
 * options and, for admin users, sends the viewer target status through ICommandWriter.
 */
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.Settings;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.Common.SnackBar;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using MetroLog;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer;

public partial class MultiLoopViewer
{
    /// <summary>
    /// Makes the Loaded handler do its initial load only once, even if Loaded fires again.
    /// </summary>
    private bool _loaded;

    /// <summary>
    /// True while the target polling loop runs. Start returns early while it is set, and Stop or a
    /// failed loop clears it.
    /// </summary>
    private bool _targetAcquisitionStarted;
    private readonly ILoopTeachInProcessor _loopProcessor;
    private readonly ICommandFetcher _commandFetcher;
    /// <summary>
    /// A new source is created on each start. Cancelling it ends the polling loop, which then
    /// clears the targets.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;

    public MultiLoopViewer()
    {
        InitializeComponent();

        _loopProcessor = DependencyResolver.Resolve<ILoopTeachInProcessor>();
        _commandFetcher = DependencyResolver.Resolve<ICommandFetcher>();
        
        // The messenger holds this registration weakly. It is removed only when a message that
        // does not target this view asks for it through UnregisterIfNotTargeted.
        WeakReferenceMessenger.Default.Register<UpdateViewerMessage>(this, (_, message) => UpdateViewer(message));
        MultiLoopDrawing.Init();
        MultiLoopGraphView.Rotation = Preferences.Default.Get("viewer_options_flip_viewer", false) ? 0 : 180;

        // The colour info button needs both an admin session and a status other than Disabled.
        // HandleViewerTargetStatus recomputes this after a successful status write.
        InfoColorButton.IsVisible = AppSessionContext.AdminUser && AppSessionContext.ViewerTargetStatus is not ViewerTargetStatus.Disabled;
    }
    
    #region BindableProperty
    
    public static readonly BindableProperty OriginProperty = BindableProperty.Create(nameof(Origin), typeof(SourcePage), typeof(MultiLoopViewer), SourcePage.Unknown, BindingMode.OneWay);
    public SourcePage Origin
    {
        get => (SourcePage)GetValue(OriginProperty);
        set => SetValue(OriginProperty, value);
    }
    
    /// <summary>
    /// Visibility properties default to true. A change only redraws with the data already loaded
    /// and does not fetch loops again.
    /// </summary>
    public static readonly BindableProperty ShowLoop1Property = BindableProperty.Create(nameof(ShowLoop1), typeof(bool), typeof(MultiLoopViewer), true, BindingMode.OneWay, propertyChanged: LoopVisibilityChanged);
    public bool ShowLoop1
    {
        get => (bool)GetValue(ShowLoop1Property);
        set => SetValue(ShowLoop1Property, value);
    }
    
    public static readonly BindableProperty ShowLoop2Property = BindableProperty.Create(nameof(ShowLoop2), typeof(bool), typeof(MultiLoopViewer), true, BindingMode.OneWay, propertyChanged: LoopVisibilityChanged);
    public bool ShowLoop2
    {
        get => (bool)GetValue(ShowLoop2Property);
        set => SetValue(ShowLoop2Property, value);
    }
    
    public static readonly BindableProperty ShowLoop3Property = BindableProperty.Create(nameof(ShowLoop3), typeof(bool), typeof(MultiLoopViewer), true, BindingMode.OneWay, propertyChanged: LoopVisibilityChanged);
    public bool ShowLoop3
    {
        get => (bool)GetValue(ShowLoop3Property);
        set => SetValue(ShowLoop3Property, value);
    }

    /// <summary>
    /// Colour strings are parsed with Color.FromArgb on every redraw and reload, so they must stay
    /// in a form it accepts, such as the "#AARRGGBB" defaults.
    /// </summary>
    public static readonly BindableProperty Loop1ColorProperty = BindableProperty.Create(nameof(Loop1Color), typeof(string), typeof(MultiLoopViewer), "#660000FF", BindingMode.OneWay, propertyChanged: LoopColorChanged);
    public string Loop1Color
    {
        get => (string) GetValue(Loop1ColorProperty);
        set => SetValue(Loop1ColorProperty, value);
    }
    
    public static readonly BindableProperty Loop2ColorProperty = BindableProperty.Create(nameof(Loop2Color), typeof(string), typeof(MultiLoopViewer), "#66FF1919", BindingMode.OneWay, propertyChanged: LoopColorChanged);
    public string Loop2Color
    {
        get => (string) GetValue(Loop2ColorProperty);
        set => SetValue(Loop2ColorProperty, value);
    }
    
    public static readonly BindableProperty Loop3ColorProperty = BindableProperty.Create(nameof(Loop3Color), typeof(string), typeof(MultiLoopViewer), "#6632a852", BindingMode.OneWay, propertyChanged: LoopColorChanged);
    public string Loop3Color
    {
        get => (string) GetValue(Loop3ColorProperty);
        set => SetValue(Loop3ColorProperty, value);
    }
    
    /// <summary>
    /// Only a change to true starts a recompute of boom and yaw. Setting the flag to false does
    /// nothing.
    /// </summary>
    public static readonly BindableProperty AutomaticBoomReferenceProperty = BindableProperty.Create(nameof(AutomaticBoomReference), typeof(bool), typeof(MultiLoopViewer), default(bool), BindingMode.OneWay, propertyChanged: AutomaticReferenceValuesChanged);
    public bool AutomaticBoomReference
    {
        get => (bool)GetValue(AutomaticBoomReferenceProperty);
        set => SetValue(AutomaticBoomReferenceProperty, value);
    }
    
    public static readonly BindableProperty AutomaticYawAngleProperty = BindableProperty.Create(nameof(AutomaticYawAngle), typeof(bool), typeof(MultiLoopViewer), default(bool), BindingMode.OneWay, propertyChanged: AutomaticReferenceValuesChanged);
    public bool AutomaticYawAngle
    {
        get => (bool)GetValue(AutomaticYawAngleProperty);
        set => SetValue(AutomaticYawAngleProperty, value);
    }
    
    /// <summary>
    /// A change here only redraws. The value itself is not passed into the drawing by this code.
    /// </summary>
    public static readonly BindableProperty BoomReferenceInMetersProperty =
        BindableProperty.Create(nameof(BoomReferenceInMeters), typeof(float?), typeof(MultiLoopViewer), default(float?), BindingMode.TwoWay,
            propertyChanged: ReferenceValuesChanged);
    public float? BoomReferenceInMeters
    {
        get => (float?) GetValue(BoomReferenceInMetersProperty);
        set => SetValue(BoomReferenceInMetersProperty, value);
    }
    
    public static readonly BindableProperty YawAngleProperty = 
        BindableProperty.Create(nameof(YawAngle), typeof(short?), typeof(MultiLoopViewer), default(short?), BindingMode.TwoWay,
            propertyChanged: ReferenceValuesChanged);
    
    public short? YawAngle
    {
        get => (short?) GetValue(YawAngleProperty);
        set => SetValue(YawAngleProperty, value);
    }

    /// <summary>
    /// This plain property has no change callback, so a new value shows only on the next
    /// RefreshViewer.
    /// </summary>
    public bool DrawInactiveLoop { get; set; }

    /// <summary>
    /// Passed to the settings popup. It also gates the status write in HandleViewerTargetStatus.
    /// </summary>
    public static readonly BindableProperty ShowRealTimeTargetsSettingsProperty =
        BindableProperty.Create(nameof(ShowRealTimeTargetsSettings), typeof(bool), typeof(MultiLoopViewer), false,
            BindingMode.OneWay);
    public bool ShowRealTimeTargetsSettings
    {
        get => (bool) GetValue(ShowRealTimeTargetsSettingsProperty);
        set => SetValue(ShowRealTimeTargetsSettingsProperty, value);
    }
    
    public static readonly BindableProperty ShowWireProperty =
        BindableProperty.Create(nameof(ShowWire), typeof(bool), typeof(MultiLoopViewer), false,
            BindingMode.OneWay);
    public bool ShowWire
    {
        get => (bool) GetValue(ShowWireProperty);
        set => SetValue(ShowWireProperty, value);
    }

    #endregion BindableProperty

    #region BindableProperty Methods

    /// <summary>
    /// Applies current visibility and colours for all three loops and the inactive-loop flag, then
    /// invalidates the graph view. It reuses already loaded data and does not call the processor.
    /// </summary>
    public void RefreshViewer()
    {
        MultiLoopDrawing.UpdateLoopVisibility(LoopIdentification.One, ShowLoop1, Color.FromArgb(Loop1Color));
        MultiLoopDrawing.UpdateLoopVisibility(LoopIdentification.Two, ShowLoop2, Color.FromArgb(Loop2Color));
        MultiLoopDrawing.UpdateLoopVisibility(LoopIdentification.Three, ShowLoop3, Color.FromArgb(Loop3Color));
        MultiLoopDrawing.DrawInactiveLoop = DrawInactiveLoop;
        MultiLoopGraphView.Invalidate();
    }

    /// <summary>
    /// The first visible loop in order One, Two, Three picks the image. For example, with loop 1
    /// hidden and loop 2 shown the result is "cable_pink". With all hidden the previous image
    /// stays.
    /// </summary>
    private void UpdateCableImage()
    {
        if (ShowLoop1)
        {
            CableImage.Source = "cable_yellow";
        }
        else if (ShowLoop2)
        {
            CableImage.Source = "cable_pink";
        }
        else if (ShowLoop3)
        {
            CableImage.Source = "cable_green";
        }
    }
    
    #endregion BindableProperty Methods

    #region Events

    private void MultiLoopViewer_OnLoaded(object sender, EventArgs e)
    {
        if (_loaded)
        {
            return;
        }

        _loaded = true;
        // The first load passes false, so boom and yaw reference values are not recomputed here.
        RefreshData(false);
    }
    
    /// <summary>
    /// Runs for every UpdateViewerMessage this view receives while registered. The reason and
    /// origin page decide whether anything happens at all.
    /// </summary>
    private async void UpdateViewer(UpdateViewerMessage viewerMessage)
    {
        _logger.Info($"UpdateViewer - Origin [{Origin}] - Target [{viewerMessage.Value.LoopIdentification}] - Reason [{viewerMessage.Value.Reason}]");

        var shouldRefresh = true;
        switch (viewerMessage.Value.Reason)
        {
            // Loop updates are ignored unless the view sits on the EditLoopSettings page and the
            // message names a loop.
            case UpdateViewerReason.Loop when Origin is not SourcePage.EditLoopSettings || viewerMessage.Value.LoopIdentification is null:
                return;
            // A wire-option change re-reads the flip option, rotates the view and redraws, with no
            // data reload.
            case UpdateViewerReason.WireOption:
                MultiLoopDrawing.UpdateFlipOption();
                MultiLoopGraphView.Rotation = MultiLoopDrawing.GetViewerOptions().FlipViewer ? 0 : 180;
                RefreshViewer();
                return;
            // This guarded case must come before the plain ManualZero case. Because of that order,
            // a manual zero recomputes references only on the TeachIn page and is ignored
            // elsewhere.
            case UpdateViewerReason.ManualZero when Origin is not SourcePage.TeachIn:
                return;
            case UpdateViewerReason.ManualZero:
                await RefreshReferencesValues();
                return;
        }
        
        // shouldRefresh is always true at this point. A message naming a loop causes a reload only
        // if that loop is shown. For example, a message for loop Two with ShowLoop2 false stops
        // here.
        if (shouldRefresh && viewerMessage.Value.LoopIdentification is not null)
        {
            shouldRefresh = viewerMessage.Value.LoopIdentification switch
            {
                LoopIdentification.One => ShowLoop1,
                LoopIdentification.Two => ShowLoop2,
                LoopIdentification.Three => ShowLoop3,
                _ => shouldRefresh
            };
        }
        
        if (!shouldRefresh)
        {
            // Unregistering stops all later messages for this view, not just messages for this
            // loop.
            if (viewerMessage.Value.UnregisterIfNotTargeted)
            {
                WeakReferenceMessenger.Default.Unregister<UpdateViewerMessage>(this);
            }

            return;
        }
        
        _logger.Info($"UpdateViewer after checks - Origin [{Origin}] - Target [{viewerMessage.Value.LoopIdentification}] - Update data");
        // Uses the default argument, so reference values are recomputed after the reload.
        RefreshData();
    }

    /// <summary>
    /// Recomputes boom and yaw without fetching loops again. It then follows the same
    /// busy-indicator and ViewerReady sequence as RefreshData.
    /// </summary>
    private async Task RefreshReferencesValues()
    {
        BusyIndicator.IsBusy = true;
        await MultiLoopDrawing.SetBoomAndYawAngle();
        RefreshViewer();
        // The busy indicator stays on for another 250 ms after the redraw before it hides and
        // ViewerReady is raised.
        await Task.Delay(250);
        BusyIndicator.IsBusy = false;
        ViewerReady?.Invoke(this, MultiLoopDrawing.GetLoopData());
    }

    private async void RefreshData(bool refreshReferenceValues = true)
    {
        _logger.Info("Viewer - RefreshData -> Call sensor");
        BusyIndicator.IsBusy = true;

        // Cleared before fetching, so hiding all loops or getting an incomplete report leaves the
        // drawing empty rather than stale.
        MultiLoopDrawing.ClearLoopData();
        // With every loop hidden, the processor is not called, but the view still redraws and
        // raises ViewerReady.
        if ((ShowLoop1 || ShowLoop2 || ShowLoop3))
        {
            var loopDataReport = await _loopProcessor.GetLoopData();

            // Only a Complete report adds loops. Any other status ends with an empty drawing.
            if (loopDataReport.Status == GlobalReportStatus.Complete)
            {
                // Colour and visibility come from this view's properties. Identifications outside
                // the three known ones keep whatever the processor set.
                foreach (var loopData in loopDataReport.Loops)
                {
                    switch (loopData.Identification)
                    {
                        case LoopIdentification.One:
                            loopData.Color = Color.FromArgb(Loop1Color);
                            loopData.IsVisible = ShowLoop1;
                            break;
                        case LoopIdentification.Two:
                            loopData.Color = Color.FromArgb(Loop2Color);
                            loopData.IsVisible = ShowLoop2;
                            break;
                        case LoopIdentification.Three:
                            loopData.Color = Color.FromArgb(Loop3Color);
                            loopData.IsVisible = ShowLoop3;
                            break;
                    }
                }
                MultiLoopDrawing.AddLoopData(loopDataReport.Loops);
            }    
        }
        
        if (refreshReferenceValues)
        {
            await MultiLoopDrawing.SetBoomAndYawAngle();
        }
        
        RefreshViewer();
        UpdateCableImage();
        await Task.Delay(250);
        BusyIndicator.IsBusy = false;
        ViewerReady?.Invoke(this, MultiLoopDrawing.GetLoopData());
    }
    
    /// <summary>
    /// Each static change callback casts the bindable back to this view and only redraws.
    /// </summary>
    private static void LoopVisibilityChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((MultiLoopViewer) bindable).RefreshViewer();
    }
    
    private static void LoopColorChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((MultiLoopViewer) bindable).RefreshViewer();
    }
    
    private static void ReferenceValuesChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((MultiLoopViewer) bindable).RefreshViewer();
    }

    /// <summary>
    /// A false value is ignored. A true value awaits the boom and yaw recompute, then redraws.
    /// </summary>
    private static async void AutomaticReferenceValuesChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (!(bool) newvalue)
        {
            return;
        }

        await ((MultiLoopViewer)bindable).MultiLoopDrawing.SetBoomAndYawAngle();
        ((MultiLoopViewer) bindable).RefreshViewer();
    }

    /// <summary>
    /// Raised at the end of RefreshData and RefreshReferencesValues with the drawing's current loop
    /// data.
    /// </summary>
    public event EventHandler<List<LoopData>> ViewerReady;
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(MultiLoopViewer));

    /// <summary>
    /// Start and Stop change this switch themselves, so calling them from code comes back through
    /// this handler.
    /// </summary>
    private void Switch_OnToggled(object sender, ToggledEventArgs e)
    {
        if (e.Value)
        {
            StartTargetsAcquisition();
        }
        else
        {
            StopTargetsAcquisition();
        }
    }

    /// <summary>
    /// Called from code with the switch off, it only turns the switch on and returns. The Toggled
    /// event then calls back with IsToggled true, and that call starts the loop.
    /// </summary>
    public async void StartTargetsAcquisition()
    {
        if (_targetAcquisitionStarted)
        {
            return;
        }
        
        if (!TargetAcquisitionSwitch.IsToggled)
        {
            TargetAcquisitionSwitch.IsToggled = true;
            return;
        }

        _cancellationTokenSource = new CancellationTokenSource();
        var token = _cancellationTokenSource.Token;
        try
        {
            _logger.Info("Start target acquisition");
            _targetAcquisitionStarted = true;
            // StartNew with an async lambda returns a nested task. Unwrap makes the await last as
            // long as the polling loop and brings its exceptions to the catch.
            await Task.Factory.StartNew(async () =>
            {
                // Polls every 50 ms. An empty or null result keeps the previously drawn targets.
                while (!token.IsCancellationRequested)
                {
                    var targets = await _commandFetcher.GetAreaTargets();
                    if (targets is not null && targets.Any())
                    {
                        MultiLoopDrawing.SetTargets(targets);
                        // The loop runs off the UI thread, so redraws go through
                        // InvalidateGraphView.
                        InvalidateGraphView();
                    }

                    await Task.Delay(50);
                }

                // Reached after cancellation. It clears the targets so none remain on screen.
                ResetGraphView();
            }, token).Unwrap();
        }
        catch (Exception)
        {
            // When Stop cancelled the token it has already cleared the flag. Only a failure that
            // did not come from cancellation resets it here.
            if (!token.IsCancellationRequested)
            {
                _targetAcquisitionStarted = false;
            }

            ResetGraphView();
        }
    }

    /// <summary>
    /// With the switch on, it only turns the switch off. The Toggled callback then re-enters with
    /// the switch off and performs the cancel.
    /// </summary>
    public void StopTargetsAcquisition()
    {
        if (TargetAcquisitionSwitch.IsToggled)
        {
            TargetAcquisitionSwitch.IsToggled = false;
            return;
        }

        // Cancel runs even when the flag is false, so a cancel request is never skipped because of
        // the flag's state.
        _cancellationTokenSource?.Cancel();
        if (_targetAcquisitionStarted)
        {
            _targetAcquisitionStarted = false;
            _logger.Info("Target acquisition stopped");
        }
    }

    /// <summary>
    /// Delegates to StopTargetsAcquisition, so with the switch on, the actual cancellation happens
    /// in the resulting Toggled callback.
    /// </summary>
    public void Finished()
    {
        StopTargetsAcquisition();
    }

    /// <summary>
    /// Clears the drawn targets and broadcasts an empty LoopDetectionMessage so listeners also
    /// clear. It may run on a background thread.
    /// </summary>
    private void ResetGraphView()
    {
        MultiLoopDrawing.ResetTargets();
        InvalidateGraphView();

        WeakReferenceMessenger.Default.Send(new LoopDetectionMessage(new List<AreaTarget>()));
    }

    /// <summary>
    /// Redraws directly on the main thread and otherwise queues the redraw there.
    /// </summary>
    private void InvalidateGraphView()
    {
        if (MainThread.IsMainThread)
        {
            MultiLoopGraphView.Invalidate();
        }
        else
        {
            MainThread.BeginInvokeOnMainThread(() => { MultiLoopGraphView.Invalidate(); });
        }
    }

    #endregion Events

    #region Option Events

    private void OptionsButton_OnClicked(object sender, EventArgs e)
    {
        ShowOptionsPopup();
    }

    private void Viewer_OnTapped(object sender, TappedEventArgs e)
    {
        ShowOptionsPopup();
    }

    /// <summary>
    /// A null popup result means no settings came back, and nothing is changed.
    /// </summary>
    private async void ShowOptionsPopup()
    {
        var viewerSettings = await PopupGenerator.Show<ViewerSettings>(new ViewerSettingsPage(true, MultiLoopDrawing.GetViewerOptions(), ShowRealTimeTargetsSettings));
        if (viewerSettings is null)
        {
            return;
        }
        
        MultiLoopDrawing.UpdateViewerOptions(viewerSettings);
        // Uses the same flip-to-rotation mapping as the constructor.
        MultiLoopGraphView.Rotation = viewerSettings.FlipViewer ? 0 : 180;
        MultiLoopGraphView.Invalidate();
        // Runs after the local options are applied, so a failed status write does not undo them.
        await HandleViewerTargetStatus(viewerSettings.ViewerTargetStatus);
    }
    
    /// <summary>
    /// Does nothing for non-admin sessions or when the real-time target settings are not shown.
    /// </summary>
    private async Task HandleViewerTargetStatus(ViewerTargetStatus viewerTargetStatus)
    {
        if (!AppSessionContext.AdminUser || !ShowRealTimeTargetsSettings)
        {
            return;
        }

        var report = await DependencyResolver.Resolve<ICommandWriter>().Write(Domain.Command.CommandType.SetViewerTargetStatus, viewerTargetStatus);
        // If the write does not complete, an error snackbar is shown and the session status and
        // info button stay unchanged.
        if (report.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Complete)
        {
            SnackBarNotifier.Notify(SnackBarType.Error, "Cannot update viewer target status", 2);
            return;
        }
        
        // The session status changes only after the command has completed.
        AppSessionContext.ViewerTargetStatus = viewerTargetStatus;
        InfoColorButton.IsVisible = AppSessionContext.AdminUser && viewerTargetStatus is not ViewerTargetStatus.Disabled;
    }
    
    private async void InfoColorButton_OnClicked(object sender, EventArgs e)
    {
        // The popup's bool result is not used.
        await PopupGenerator.Show<bool>(new Views.Components.Viewer.DebugTool.ViewerTargetColorsPopup());
    }
    
    #endregion
    }
