/*
 * Keeps a 3D viewer scene in step with device data read through the command fetcher. Fixed
 * features are drawn each time the scene is initialized: the sensor, radar box, beam, side
 * screens, safety zone and virtual buttons. Detected targets are polled about once a second and
 * drawn as black boxes. ViewerActionMessage broadcasts drive the work: a forced refresh rebuilds
 * the scene, and the acquisition flag either clears, redraws and starts polling or cancels
 * polling. StaticFeature lets UpdateShapeWidth edit drawn shapes in place, and _cachedRectangles
 * lets each poll touch only targets that appeared or vanished.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.MAUI.Viewer3D.Logic.Abstract;
using QUAVOVIK.MAUI.Viewer3D.Models;
using QUAVOVIK.Teldabex.Domain.Command.Detection;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Targets;
using CommunityToolkit.Mvvm.Messaging;
using MetroLog;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Numerics;
using static Microsoft.Maui.ApplicationModel.Permissions;


namespace QUAVOVIK.Teldabex.Logic.Viewer;

/// <summary>
/// Message handling is serialized by a one-permit semaphore. Scene drawing and the polling cycle
/// both run on the MAUI main thread, which is why the plain dictionaries are not locked.
/// </summary>
public class ViewerManager : IViewerManager, IDisposable
{
    private readonly ICommandFetcher _commandFetcher;
    private readonly I3DViewerService _viewerService;
    public I3DViewerService ViewerService => _viewerService;
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Set for the length of one message; a message that finds it true returns at once, and the
    /// finally block still clears it and releases the semaphore.
    /// </summary>
    public bool IsRefreshing { get; set; }
    private readonly MetroLog.ILogger _logger = LoggerFactory.GetLogger("ViewerManager");
    /// <summary>
    /// Maps the geometry key from ComputeUniqueRectangleId to the box drawn for it. It also holds
    /// the side-screen and safety boxes, which RemoveObsoleteTargetsAsync protects by Id. Emptied
    /// by ClearScene.
    /// </summary>
    private Dictionary<string, Rectangle3D> _cachedRectangles = new();
    /// <summary>
    /// Several keys share one instance: BeamFieldSize and BeamFieldShape hold the same Beam3D, both
    /// HorizontalSideScreen keys hold the left screen, and both VerticalSideScreen keys hold the
    /// right screen. Editing one key therefore changes what the other returns.
    /// </summary>
    public Dictionary<DoorDataType, Shape3D> StaticFeature = new();
    private readonly SemaphoreSlim _viewerLock = new SemaphoreSlim(1, 1);


    /// <summary>
    /// Constructor for the ViewerManager class.
    /// </summary>
    public ViewerManager()
    {
        _commandFetcher = DependencyResolver.Resolve<ICommandFetcher>();
        _viewerService = DependencyResolver.Resolve<I3DViewerService>();

        StaticFeature = new Dictionary<DoorDataType, Shape3D>();

        // The handler task is discarded so the messenger never waits. HandleViewerMessageAsync
        // catches and logs its own exceptions.
        WeakReferenceMessenger.Default.Register<ViewerActionMessage>(this, (r, message) => { _ = HandleViewerMessageAsync(message); });
    }
    /// <summary>
    /// Guards InitializeStaticSceneAsync against re-entry; it is only read and written inside
    /// main-thread callbacks.
    /// </summary>
    private bool _isInitializingScene = false;

    /// <summary>
    /// Waits for the semaphore, then optionally rebuilds the scene, then starts or stops target
    /// polling. Any exception is logged by message only.
    /// </summary>
    private async Task HandleViewerMessageAsync(ViewerActionMessage message)
    {
        try
        {
            await _viewerLock.WaitAsync();
            if (IsRefreshing) return;
            IsRefreshing = true;
            if (message.ForceRefresh)
            {
                // Scene rebuilding touches the WebView-backed viewer, so it is marshalled to the
                // main thread.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    _logger.Info("Refreshing ViewerManager");
                    await InitializeViewer(); // Ensure UI Updates
                });
            }

            if (message.ListenToTargetAcquisition)
            {
                // StartTargetAcquisitionAsync links a new source to this token and stores that
                // source in the same field.
                _cancellationTokenSource = new CancellationTokenSource();
                // Clearing first empties the target cache, so the static zones are cached afresh.
                // If ForceRefresh was also set, the scene is cleared and redrawn a second time
                // here.
                await ClearScene();
                await InitializeStaticSceneAsync();

                await StartTargetAcquisitionAsync(_cancellationTokenSource.Token);
            }
            else
            {
                // Reached for every message without the acquisition flag, including pure refresh
                // messages, so a refresh alone also stops polling.
                StopTargetAcquisition();
            }

        }
        catch (Exception exception)
        {
            _logger.Error(exception.Message);
        }
        finally
        {
            IsRefreshing = false;
            _viewerLock.Release();
        }
    }

    public async Task UpdateShapeWidth(DoorDataType type, double newValue)
    {
        // A type whose shape was never drawn is ignored. Types with no case below (Radar, Sensor,
        // virtual buttons) also do nothing.
        if (!StaticFeature.ContainsKey(type)) return;

        switch (type)
        {
            case DoorDataType.HorizontalSafetyZone:
            case DoorDataType.VerticalSafetyZone:
                await UpdateSafetyValue(type, newValue);
                break;

            case DoorDataType.HorizontalSideScreenLeft:
            case DoorDataType.HorizontalSideScreenRight:
            case DoorDataType.VerticalSideScreenLeft:
            case DoorDataType.VerticalSideScreenRight:
                await UpdateSideScreenValue(type, newValue);
                break;

            case DoorDataType.BeamFieldSize:
                // The same Beam3D sits under both beam keys, so writing it back to both keeps them
                // pointing at the edited instance.
                var beam = (Beam3D)StaticFeature[type];
                beam.FieldSize = newValue;
                await _viewerService.UpdateShapeAsync(beam);
                StaticFeature[DoorDataType.BeamFieldShape] = beam;
                StaticFeature[DoorDataType.BeamFieldSize] = beam;

                break;

            case DoorDataType.BeamFieldShape:
                var beamShape = (Beam3D)StaticFeature[type];
                beamShape.FieldShape = newValue;
                await _viewerService.UpdateShapeAsync(beamShape);
                StaticFeature[DoorDataType.BeamFieldShape] = beamShape;
                StaticFeature[DoorDataType.BeamFieldSize] = beamShape;
                break;

            case DoorDataType.BeamRadarDetection:
                await UpdateBeamRadarDetection(newValue);
                break;
        }
    }

    /// <summary>
    /// Returns as soon as the loop is scheduled; callers do not wait for polling to end. The loop
    /// re-reads _cancellationTokenSource on every pass, so it stops when whichever source the field
    /// then holds is cancelled.
    /// </summary>
    public async Task StartTargetAcquisitionAsync(CancellationToken cancellationToken)
    {
        _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        _ = Task.Run(async () =>
        {
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                try
                {
                    // The cycle and its 1000 ms delay both run inside the main-thread callback.
                    // Cancelling during the delay throws OperationCanceledException, which ends
                    // the loop.
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        await ProcessTargetCycleAsync();
                        await Task.Delay(1000, _cancellationTokenSource.Token);
                    });
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // After any other error the delay was skipped, so the next pass starts
                    // immediately.
                    _logger.Error("Error in target acquisition", ex);
                }
            }
        }, _cancellationTokenSource.Token);
    }

    public void StopTargetAcquisition()
    {
        // Null-safe when polling never started. The loop exits at its next check or out of the
        // pending delay.
        _cancellationTokenSource?.Cancel();
    }

    /// <summary>
    /// Initializes the viewer.
    /// </summary>
    public async Task InitializeViewer()
    {
        Console.WriteLine("Testing - InitializeViewer -- ViewerManager");
        // Clearing before drawing matters because AddShapeAsync adds new shapes rather than
        // replacing old ones.
        await ClearScene();
        await InitializeStaticSceneAsync();
    }

    /// <summary>
    /// Disposes of the ViewerManager instance.
    /// </summary>
    public void Dispose()
    {
        // Stops polling, then blocks on clearing the viewer before stopping its server.
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();

        _viewerService.ClearSceneAsync().Wait();
        _viewerService.StopServer();
    }

    /// <summary>
    /// Clears the scene.
    /// </summary>
    public async Task ClearScene()
    {
        await _viewerService.ClearSceneAsync();
        // Emptying the cache with the scene makes the next poll re-add every current target.
        _cachedRectangles.Clear();
    }
    public void SetWebView(WebView webView)
    {
        _viewerService.SetWebView(webView);
    }
    #region Static Elements

    /// <summary>
    /// Fetches the area targets once and shares them with the side-screen, safety and button
    /// drawers. Each drawer catches and logs its own errors, so one failure does not stop the rest.
    /// An exception from GetAreaTargets still propagates, and the finally block resets the guard.
    /// </summary>
    public async Task InitializeStaticSceneAsync()
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            // An overlapping call returns without drawing anything.
            if (_isInitializingScene) return;
            _isInitializingScene = true;
            try
            {
                var targets = await _commandFetcher.GetAreaTargets();
                await DrawSensorAsync();
                await DrawBeamAsync();
                await DrawSideSceen(targets);
                await DrawSafetyZone(targets);
                await DrawVirtualButtons(targets);
            }
            finally
            {
                _isInitializingScene = false;
            }
        });
    }

    #endregion
    #region Dynamic Elements

    /// <summary>
    /// First pushes a changed beam detection value to the beam. It then adds a box for each
    /// object-detection target not yet cached and removes cached boxes whose key was not seen this
    /// pass.
    /// </summary>
    private async Task ProcessTargetCycleAsync()
    {
        var radarDetection = await _commandFetcher.Get<RadarDetection>(CommandType.BeamDetection);
        if (radarDetection != null && radarDetection.Status == MessageReportStatus.Success)
            await UpdateBeamRadarDetection((int)radarDetection.Result.Value);

        List<AreaTarget> targets = await _commandFetcher.GetAreaTargets();

        // No targets, or none that are object detections, removes every cached box except those
        // matching a static feature.
        if (targets == null || targets.Any(x => x.IsObjectDetection()) == false)
        {
            await RemoveObsoleteTargetsAsync(new HashSet<string>());
            return;
        }

        var detectables = targets.Where(x => x.IsObjectDetection()).ToList();

        var currentIDs = new HashSet<string>();
        foreach (var target in detectables)
        {
            var id = ComputeUniqueRectangleId(target);
            currentIDs.Add(id);

            // An existing key means an identical box is already drawn, so it is left alone. A
            // moved or resized target gets a new key: a new box is added and the old key is
            // removed as obsolete.
            if (!_cachedRectangles.TryGetValue(id, out _))
            {
                var newRect = CreateTargetRectangle(target);
                await AddNewTargetAsync(newRect, target);
            }
        }

        await RemoveObsoleteTargetsAsync(currentIDs);
    }

    /// <summary>
    /// Builds the key from centre and extents using current-culture formatting. For example, centre
    /// (1.5, 0, 2) with extents 1, 2 and 0.5 gives "1.5,0,2,1,2,0.5". Targets with equal geometry
    /// share a key.
    /// </summary>
    private string ComputeUniqueRectangleId(AreaTarget target)
    {
        return $"{target.CenterX},{target.CenterY},{target.CenterZ},{target.MaxX - target.MinX},{target.MaxY - target.MinY},{target.MaxZ - target.MinZ}";
    }

    private async Task AddNewTargetAsync(Rectangle3D targetRect, AreaTarget target)
    {
        await _viewerService.AddShapeAsync(targetRect);
        // A second call with the same key overwrites the first entry; the earlier shape stays in
        // the viewer but leaves the cache.
        _cachedRectangles[ComputeUniqueRectangleId(target)] = targetRect;
    }

    private async Task RemoveObsoleteTargetsAsync(HashSet<string> currentIds)
    {
        // Set difference of cached keys minus this pass's keys. Cached {a, b} against current {b}
        // yields [a].
        var obsoleteIds = _cachedRectangles.Keys.Except(currentIds).ToList();

        foreach (var obsoleteId in obsoleteIds)
        {
            // Boxes whose Id belongs to a static feature are neither removed nor uncached, so side
            // screens and safety boxes survive every poll.
            if (_cachedRectangles.TryGetValue(obsoleteId, out var obsoleteRect) &&
                !StaticFeature.Values.Any(feature => feature.Id == obsoleteRect.Id))
            {
                await _viewerService.RemoveShapeAsync(obsoleteRect);
                _cachedRectangles.Remove(obsoleteId);
            }
        }
    }

    private string GetColorForDetectionType(object detectionZone)
    {
        // Anything that is not a DetectionZone, and any zone not listed, falls back to black.
        if (detectionZone is not DetectionZone zone) return "#000000";

        return zone switch
        {
            DetectionZone.Green1 or DetectionZone.Green2 => "#00FF00",
            DetectionZone.Red => "#FF0000",
            DetectionZone.Blue => "#1F325B",
            DetectionZone.BeamLimit => "#00C2FF",
            DetectionZone.ShutDown => "#DE0000",
            DetectionZone.UnderSpeed => "#F5C400",
            _ => "#000000"
        };
    }

    private async Task DrawSensorAsync()
    {
        try
        {
            // The raw distance is divided by 1000 for scene coordinates. A reading of 2500 puts
            // the radar box at y 2.5 and the sphere at (2500 − 2) / 1000 = 2.498, z 0.035.
            var distance = await _commandFetcher.Get<ushort>(CommandType.DistanceDisplacement);

            // A failed or missing reading draws neither shape and leaves their StaticFeature
            // entries as they were.
            if (distance == null || distance.Status != MessageReportStatus.Success) return;

            var radar = new Rectangle3D(0.2, 0.1, 0.1, new Vector3(0.0f, distance.Result.Value / 1000.0f, 0.00f), "#000000", 0.9);
            var sensor = new Sphere3D(0.05, new Vector3(0, (distance.Result.Value - 2) / 1000.0f, 0.035f), "#000000", 1d);

            StaticFeature[DoorDataType.Radar] = radar;
            StaticFeature[DoorDataType.Sensor] = sensor;

            await _viewerService.AddShapeAsync(radar);
            await _viewerService.AddShapeAsync(sensor);
        }
        catch (Exception ex)
        {
            _logger.Error("Error drawing sensor", ex);
        }
    }

    private async Task DrawSideSceen(List<AreaTarget> targets)
    {
        try
        {
            var left = targets?.FirstOrDefault(x => x.Status == AreaTargetStatus.Side_Screen_Safety_Left_Detection || x.Status == AreaTargetStatus.Side_Screen_Safety_Left_No_Detection);
            if (left == null) return;

            // Target axes are reordered into scene axes: Y to x, Z to y, X to z.
            var leftScreen = new Rectangle3D(left.Length, left.Height, left.Width, new Vector3(left.CenterY, left.CenterZ, left.CenterX), GetColorForDetectionType(DetectionZone.Green2), 0.4);

            // The left screen is what both horizontal side-screen keys edit.
            StaticFeature[DoorDataType.HorizontalSideScreenLeft] = leftScreen;
            StaticFeature[DoorDataType.HorizontalSideScreenRight] = leftScreen;

            await AddNewTargetAsync(leftScreen, left);


            var right = targets?.FirstOrDefault(x => x.Status == AreaTargetStatus.Side_Screen_Safety_Right_Detection || x.Status == AreaTargetStatus.Side_Screen_Safety_Right_No_Detection);
            // A missing right screen only skips the right side, but a missing left screen returns
            // before the right one is drawn.
            if (right == null) return;

            var rightScreen = new Rectangle3D(right.Length, right.Height, right.Width, new Vector3(right.CenterY, right.CenterZ, right.CenterX), GetColorForDetectionType(DetectionZone.Green2), 0.4);

            StaticFeature[DoorDataType.VerticalSideScreenLeft] = rightScreen;
            StaticFeature[DoorDataType.VerticalSideScreenRight] = rightScreen;

            await AddNewTargetAsync(rightScreen, right);
        }
        catch (Exception ex)
        {
            _logger.Error("Error drawing sidescreen zone", ex);
        }
    }

    /// <summary>
    /// Splits one safety target into two boxes that meet at scene x = 0. With MinY −1500 and MaxY
    /// 2000, the left box is 1.5 long and centred at −1.5 + 0.75 = −0.75, and the right box is 2.0
    /// long and centred at 1.0. Height, width and centre are used unscaled.
    /// </summary>
    private async Task DrawSafetyZone(List<AreaTarget> targets)
    {
        try
        {
            var safety = targets?.FirstOrDefault(x => x.Status == AreaTargetStatus.Safety_Detection || x.Status == AreaTargetStatus.Safety_No_Detection);
            if (safety == null) return;

            var horizontalSize = Math.Abs(safety.MinY) / 1000.0f;
            var verticalSize = safety.MaxY / 1000.0f;
            var leftPosition = new Vector3((safety.MinY / 1000.0f) + (horizontalSize / 2), safety.CenterZ, safety.CenterX);
            var rightPosition = new Vector3((verticalSize / 2), safety.CenterZ, safety.CenterX);

            var leftRect = new Rectangle3D(horizontalSize, safety.Height, safety.Width, leftPosition, GetColorForDetectionType(safety.Zone), 0.4);
            var rightRect = new Rectangle3D(verticalSize, safety.Height, safety.Width, rightPosition, GetColorForDetectionType(safety.Zone), 0.4);

            StaticFeature[DoorDataType.HorizontalSafetyZone] = leftRect;
            StaticFeature[DoorDataType.VerticalSafetyZone] = rightRect;

            // Both boxes share the safety target's key, so the cache keeps only the right box; the
            // left one is still drawn.
            await AddNewTargetAsync(leftRect, safety);
            await AddNewTargetAsync(rightRect, safety);
        }
        catch (Exception ex)
        {
            _logger.Error("Error drawing safety zone", ex);
        }
    }

    private async Task DrawBeamAsync()
    {
        try
        {
            var commandList = new List<CommandType>()
            {
                CommandType.BeamDetection,
                CommandType.FieldShape,
                CommandType.FieldSize,
                CommandType.DistanceDisplacement
            };

            var commands = await _commandFetcher.GetMultiData(commandList);

            // Every one of the four replies must succeed, otherwise no beam is drawn.
            if (commands != null && !commands.Any(x => x.Value.Status != MessageReportStatus.Success))
            {
                var distance = commands[CommandType.DistanceDisplacement].DataAs<ushort>().Result.Value/1000.0f;

                var position = new Vector3(0f,0f,0f);
                // The beam sits at the origin, with length from the distance divided by 1000 and
                // the other reply values cast to int.
                var beam = new Beam3D(distance, (int)commands[CommandType.FieldShape].DataAs<RFieldShape>().Result.Value, position, "#19B2FF",
                    (int)commands[CommandType.FieldSize].DataAs<RFieldSize>().Result.Value, 0.0, (int)commands[CommandType.BeamDetection].DataAs<RadarDetection>().Result.Value);
 
                StaticFeature[DoorDataType.BeamFieldSize] = beam;
                StaticFeature[DoorDataType.BeamFieldShape] = beam;

                await _viewerService.AddShapeAsync(beam);
            }
        }
        catch (Exception ex)
        {
            _logger.Error("Error drawing beam", ex);
        }
    }

    private async Task UpdateBeamRadarDetection(double radarDetection)
    {
        // Without a drawn beam nothing happens. An unchanged value returns early, so the
        // once-a-second poll only sends real changes to the viewer.
        if (!StaticFeature.TryGetValue(DoorDataType.BeamFieldSize, out var feature) || feature is not Beam3D beam) return;

        if (radarDetection == beam.RadarDetection) return;

        beam.RadarDetection = radarDetection;
        await _viewerService.UpdateShapeAsync(beam);
    }

    /// <summary>
    /// Target boxes use the same axis reordering as the static zones, in black at 0.8.
    /// </summary>
    private Rectangle3D CreateTargetRectangle(AreaTarget target)
    {
        return new Rectangle3D(
            target.Length,
            target.Height,
            target.Width,
            new Vector3(target.CenterY, target.CenterZ, target.CenterX),
            "#000000", 0.8);
    }

    /// <summary>
    /// Resizes a safety box so one edge stays at x = 0. A new length of 1.2 centres a vertical box
    /// at 0.6, spanning 0 to 1.2. A horizontal box is centred at −0.6, spanning −1.2 to 0. Only the
    /// two safety types reach here.
    /// </summary>
    private async Task UpdateSafetyValue(DoorDataType type, double newValue)
    {
        var safety = (Rectangle3D)StaticFeature[type];

        var multiplicationFactor = (float)(newValue / 2);

        var inverted = new List<DoorDataType>() { DoorDataType.HorizontalSafetyZone, DoorDataType.HorizontalSideScreenLeft, DoorDataType.HorizontalSideScreenRight };

        if (inverted.Contains(type))
            multiplicationFactor = -multiplicationFactor;

        safety.Position = new Vector3(multiplicationFactor, StaticFeature[type].Position.Y, StaticFeature[type].Position.Z);
        safety.Length = newValue;

        await _viewerService.UpdateShapeAsync(safety);
    }

    /// <summary>
    /// Moves one edge of a side-screen box to the new value and keeps the other, returning
    /// unchanged if the edges would cross. Horizontal (left) screens take the value as −newValue.
    /// The Left types move the inner edge and the Right types move the outer one.
    /// </summary>
    private async Task UpdateSideScreenValue(DoorDataType type, double newValue)
    {
        var safety = (Rectangle3D)StaticFeature[type];

        var length = (float)safety.Length;
        var actualX = safety.Position.X;

        bool isLeft = (type == DoorDataType.HorizontalSideScreenRight || type == DoorDataType.HorizontalSideScreenLeft);
        bool inverted = type == DoorDataType.HorizontalSideScreenLeft || type == DoorDataType.VerticalSideScreenLeft;

        float minorX;
        float majorX;
        float start;
        float end;

        if (isLeft)
        {
            majorX = actualX + length / 2;
            minorX = actualX - length / 2;

            var posiiton = (float)newValue * -1;

            start = inverted ? posiiton : majorX;
            end = inverted ? minorX : posiiton;

            if (start < end)
                return;
        }
        else
        {
            majorX = actualX - length / 2;
            minorX = actualX + length / 2;

            start = inverted ? (float)newValue : majorX;
            end = inverted ? minorX : (float)newValue;

            if (start > end)
                return;
        }

        // Example: a horizontal box centred at −1.0 with length 1.0 spans −1.5 to −0.5.
        // HorizontalSideScreenLeft with 1.0 gives start −1.0 and end −1.5. The new length is |1.0
        // − 1.5| = 0.5, centred at −1.25, spanning −1.5 to −1.0.
        var absMax = Math.Abs(Math.Abs(start) - Math.Abs(end));

        var realMaxPosition = (start + end) / 2;

        safety.Position = new Vector3(realMaxPosition, safety.Position.Y, safety.Position.Z);
        safety.Length = absMax;

        // Writing the box back to both keys of its pair keeps them on the same instance.
        if (type == DoorDataType.VerticalSideScreenLeft || type == DoorDataType.VerticalSideScreenRight)
        {
            StaticFeature[DoorDataType.VerticalSideScreenLeft] = safety;
            StaticFeature[DoorDataType.VerticalSideScreenRight] = safety;
        }
        else
        {
            StaticFeature[DoorDataType.HorizontalSideScreenLeft] = safety;
            StaticFeature[DoorDataType.HorizontalSideScreenRight] = safety;
        }


        await _viewerService.UpdateShapeAsync(safety);
    }

    private async Task DrawVirtualButtons(List<AreaTarget> targets)
    {
        try
        {
            // Picks the detection and no-detection targets of all four push buttons.
            var allButtons = targets?.Where(x => x.Status == AreaTargetStatus.Push_Button_1_Detection || x.Status == AreaTargetStatus.Push_Button_1_No_Detection ||
                                                 x.Status == AreaTargetStatus.Push_Button_2_Detection || x.Status == AreaTargetStatus.Push_Button_2_No_Detection ||
                                                 x.Status == AreaTargetStatus.Push_Button_3_Detection || x.Status == AreaTargetStatus.Push_Button_3_No_Detection ||
                                                 x.Status == AreaTargetStatus.Push_Button_4_Detection || x.Status == AreaTargetStatus.Push_Button_4_No_Detection).ToList();

            if (allButtons == null || !allButtons.Any()) return;

            foreach (var button in allButtons)
            {
                await CreateAndAddVirtualButton(button);
            }
        }
        catch (Exception ex)
        {
            _logger.Error("Error drawing safety zone", ex);
        }
    }

    private async Task CreateAndAddVirtualButton(AreaTarget button)
    {
        // Only push-button statuses arrive from DrawVirtualButtons, so one of the four named arms
        // matches.
        var doorDataType = button.Status switch
        {
            AreaTargetStatus.Push_Button_1_No_Detection or AreaTargetStatus.Push_Button_1_Detection => DoorDataType.VirtualButton1,
            AreaTargetStatus.Push_Button_2_No_Detection or AreaTargetStatus.Push_Button_2_Detection => DoorDataType.VirtualButton2,
            AreaTargetStatus.Push_Button_3_No_Detection or AreaTargetStatus.Push_Button_3_Detection => DoorDataType.VirtualButton3,
            AreaTargetStatus.Push_Button_4_No_Detection or AreaTargetStatus.Push_Button_4_Detection => DoorDataType.VirtualButton4,
            _ => default
        };

        if (doorDataType == DoorDataType.Unknown) return;

        // The circle's radius is half the target height. It is fully opaque while its button
        // reports a detection and 0.75 otherwise.
        var circle3D = new Circle3D(button.Height / 2.0f, 0.1, new Vector3(button.CenterY, button.CenterZ, button.CenterX), GetColorForDetectionType(button.Zone),
            button.Status == AreaTargetStatus.Push_Button_1_Detection || button.Status == AreaTargetStatus.Push_Button_2_Detection || button.Status == AreaTargetStatus.Push_Button_3_Detection || button.Status == AreaTargetStatus.Push_Button_4_Detection ? 1d : 0.75);

        // Buttons go into StaticFeature but not into the target cache, and UpdateShapeWidth has no
        // case for them.
        StaticFeature[doorDataType] = circle3D;
        await _viewerService.AddShapeAsync(circle3D);
    }

    #endregion
}
