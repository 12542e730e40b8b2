/*
 * Caches the loop targets and two reference values (boom reference length and yaw angle) read
 * through ICommandFetcher. Getters fetch on demand or when forced. An UpdateViewerDataMessage
 * refreshes the cache and then broadcasts an UpdateViewerMessage. One semaphore serializes getters
 * and message-driven refreshes. A generation counter, bumped by CleanDataFromSensor, stops a fetch
 * that began before a clean from storing its now-stale result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Clean;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using MetroLog;

namespace QUAVOVIK.Barracuda.Logic.Viewer;

public class ViewerDataFetcher : IViewerDataFetcher, ISensorCleanable
{
    private readonly ILogger _logger = LoggerFactory.GetLogger("ViewerDataFetcher");
    /// <summary>
    /// A count of 1 makes this a non-reentrant lock, so the private Refresh methods run only while
    /// a caller holds it and must never acquire it themselves.
    /// </summary>
    private readonly SemaphoreSlim _semaphore = new(initialCount: 1);

    private List<AreaTarget>? _loops;
    private ushort? _boomReferenceInMm;
    private short? _yawAngle;
    /// <summary>
    /// Refreshes capture this before awaiting the sensor and discard their result if it changed in
    /// the meantime.
    /// </summary>
    private int _sensorGeneration;

    public ViewerDataFetcher()
    {
        SensorDataCleaner.Register(this);

        // The messenger handler returns void, so the Task from UpdateDataFromSensor is dropped and
        // Send returns before the refresh finishes.
        WeakReferenceMessenger.Default.Register<UpdateViewerDataMessage>(
            this,
            (_, message) => UpdateDataFromSensor(message));
    }

    public async Task<List<AreaTarget>?> GetLoopData(bool force = false)
    {
        try
        {
            await _semaphore.WaitAsync();

            // A failed fetch leaves _loops null, so the caller gets null and the next call fetches
            // again.
            if (_loops == null || force)
            {
                await RefreshLoopsData();
            }

            // A shallow copy, so callers cannot add or remove entries in the cache.
            return _loops?.ToList();
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public async Task<(ushort? BoomReferenceInMm, short? YawAngle)> GetReferenceValues(bool force = false)
    {
        try
        {
            await _semaphore.WaitAsync();

            // Both values are refetched when either is missing. For example, if the yaw angle
            // failed to parse and is null, every call fetches both values again.
            if ((_boomReferenceInMm == null || _yawAngle == null) || force)
            {
                await RefreshReferenceValues();
            }

            return (_boomReferenceInMm, _yawAngle);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public void CleanDataFromSensor()
    {
        // Incremented before clearing without taking the semaphore, so an in-flight refresh that
        // read the old generation sees the mismatch and does not repopulate the cache.
        Interlocked.Increment(ref _sensorGeneration);
        _loops = null;
        _boomReferenceInMm = null;
        _yawAngle = null;
    }

    private async Task UpdateDataFromSensor(UpdateViewerDataMessage message)
    {
        try
        {
            await _semaphore.WaitAsync();

            // RefreshReferenceValues sends only ReferenceValuesUpdated and returns early. The
            // other reasons, and any unmatched reason (which refreshes nothing), reach the
            // DataUpdated broadcast. Both sends happen while the lock is held.
            switch (message.Value.Reason)
            {
                case UpdateViewerDataReason.RefreshAll:
                    await RefreshLoopsData();
                    await RefreshReferenceValues();
                    break;
                case UpdateViewerDataReason.RefreshLoops:
                    await RefreshLoopsData();
                    break;
                case UpdateViewerDataReason.RefreshReferenceValues:
                    await RefreshReferenceValues();
                    WeakReferenceMessenger.Default.Send(new UpdateViewerMessage(new UpdateViewerMessageParameters
                    {
                        Reason = UpdateViewerReason.ReferenceValuesUpdated
                    }));
                    return;
            }

            WeakReferenceMessenger.Default.Send(new UpdateViewerMessage(new UpdateViewerMessageParameters
            {
                Reason = UpdateViewerReason.DataUpdated,
                LoopIdentification = message.Value.LoopIdentification
            }));
        }
        finally
        {
            _semaphore.Release();
        }
    }

    private async Task RefreshLoopsData()
    {
        try
        {
            var generation = Volatile.Read(ref _sensorGeneration);
            var loops = await DependencyResolver.Resolve<ICommandFetcher>().GetAreaTargets();
            if (generation == Volatile.Read(ref _sensorGeneration))
            {
                _loops = loops;
            }
        }
        catch (Exception e)
        {
            // Cleared so that the next GetLoopData call fetches again rather than serving old
            // data.
            _loops = null;
            _logger.Error("Error when try to refresh loops data : " + e.Message);
        }
    }

    private async Task RefreshReferenceValues()
    {
        try
        {
            var generation = Volatile.Read(ref _sensorGeneration);
            var values = await DependencyResolver.Resolve<ICommandFetcher>().GetMultiData([
                CommandType.BoomUpdateT0Length,
                CommandType.SensorSetZeroSensor]);
            // A null result keeps the previous values, including null, in which case
            // GetReferenceValues will retry.
            if (values == null)
            {
                _logger.Error("Error when try to refresh reference values : MultiData return NULL");
                return;
            }

            if (generation != Volatile.Read(ref _sensorGeneration))
            {
                return;
            }

            var boomLength = MessageReportWithDataCaster.GetBoomLength(values[CommandType.BoomUpdateT0Length]);
            // Each value is set independently, so a failed decode nulls only that value, and the
            // other value is kept.
            _boomReferenceInMm = boomLength.Status == MessageReportStatus.Success ? boomLength.Result.Value : null;
            var yawAngle = MessageReportWithDataCaster.GetYawAngle(values[CommandType.SensorSetZeroSensor]);
            _yawAngle = yawAngle.Status == MessageReportStatus.Success ? yawAngle.Result.Value : null;
        }
        catch (Exception e)
        {
            _logger.Error("Error when try to refresh reference values : " + e.Message);
        }
    }
}
