/*
 * Provides the teach-in operations shared by processors, built on the command layer. They read the
 * TeachInStatus command, write TeachInControl to start or ConfigurationOut to abort, and poll
 * until a status appears or goes away. The two status lists sort a reading into in progress or
 * error. The polling methods never throw: timeout, cancellation and any other exception end up in
 * the returned TeachInStepReport.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

namespace QUAVOVIK.Teldabex.Logic.TeachIn;

public abstract class TeachInProcessorBase(ICommandFetcher commandFetcher, ICommandWriter commandWriter)
    : ITeachInProcessorBase
{
    protected readonly ICommandFetcher CommandFetcher = commandFetcher;
    protected readonly ICommandWriter CommandWriter = commandWriter;

    /// <summary>
    /// These lists are protected and not readonly, so a derived processor can replace or extend
    /// them; a status in neither list counts as neither running nor failed.
    /// </summary>
    protected List<TeachInStatus> InProgressStatuses =
    [
        TeachInStatus.InitializingManualAccess,
        TeachInStatus.InitializingDetectionWidth,
        TeachInStatus.Learn,
        TeachInStatus.InitializingIntelli,
        TeachInStatus.LearnedAnalysis
    ];

    /// <summary>
    /// Abort is in this list, so an aborted teach-in reads as an error in TeachInInError.
    /// </summary>
    protected List<TeachInStatus> ErrorStatuses =
    [
        TeachInStatus.InitializeManualAccessFailFatal,
        TeachInStatus.InitializeDetectionWidthFailFatal,
        TeachInStatus.InitializeLightDetectorFailFatal,
        TeachInStatus.InitializeConductiveDetectorFailFatal,
        TeachInStatus.InitializeIntelliFailFatal,
        TeachInStatus.LearnFail,
        TeachInStatus.InitializeMinWidthLearnFail,
        TeachInStatus.InitializeMaxWidthLearnFail,
        TeachInStatus.InitializeObjectLearnFail,
        TeachInStatus.Abort
    ];

    public async Task<bool> TeachInAlreadyInProgress()
    {
        var responseStatus = await CommandFetcher.Get<TeachInStatus>(CommandType.TeachInStatus);

        // A failed read counts as in progress, so an unreadable sensor is treated as busy rather
        // than idle.
        if (responseStatus.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
        {
            return true;
        }

        return InProgressStatuses.Contains(responseStatus.Result!.Value);
    }

    public async Task<(bool teachInError, TeachInStatus? TeachInStatus)> TeachInInError()
    {
        var responseStatus = await CommandFetcher.Get<TeachInStatus>(CommandType.TeachInStatus);

        if (responseStatus.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
        {
            // A failed read reports an error with a null status, which tells it apart from an
            // error status actually read from the sensor.
            return (true, default);
        }

        if (ErrorStatuses.Contains(responseStatus.Result!.Value))
        {
            return (true, responseStatus.Result!.Value);
        }

        return (false, default);
    }

    public async Task<TeachInStepReport> StartTeachIn(TeachInType type)
    {
        // CommandWriter encodes the TeachInType value: as 4 bytes if it is an int-based enum, as
        // one byte if it is any other enum.
        var writeReport = await CommandWriter.Write(CommandType.TeachInControl, type);

        return new TeachInStepReport
        {
            Success = writeReport.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
            ErrorMessage = writeReport.ErrorMessage,
        };
    }

    public async Task<TeachInStepReport> AbortTeachIn()
    {
        var writeReport = await CommandWriter.Write(CommandType.ConfigurationOut, TeachInCommandType.Abort);

        return new TeachInStepReport
        {
            Success = writeReport.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
            ErrorMessage = writeReport.ErrorMessage,
        };
    }

    public async Task<TeachInStatus?> GetTeachInStatus()
    {
        var responseStatus = await CommandFetcher.Get<TeachInStatus>(CommandType.TeachInStatus);

        if (responseStatus.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
        {
            return responseStatus.Result!.Value;
        }

        // A failed read gives null, so the polling loops see it as a mismatch rather than as an
        // exception.
        return default;
    }

    public async Task<TeachInStepReport> WaitStatus(TeachInStatus expectedStatus, int timeoutInMs = 5000, CancellationTokenSource cancellationTokenSource = null)
    {
        var report = new TeachInStepReport();
        // The source created here cancels after the same timeoutInMs that the stopwatch checks, so
        // an expired wait may be reported as a timeout or as a cancellation, depending on which
        // check trips first.
        cancellationTokenSource ??= new CancellationTokenSource(timeoutInMs);

        try
        {
            var watcher = new Stopwatch();
            watcher.Start();

            bool statusReached;

            do
            {
                // The status is read before any time check, so a status that is already reached
                // gives success at once, even with timeoutInMs 0.
                statusReached = (await GetTeachInStatus()) == expectedStatus;

                if (statusReached)
                {
                    break;
                }

                // Time is checked only between reads, so a wait can run past timeoutInMs by up to
                // one read plus one delay.
                if (watcher.ElapsedMilliseconds > timeoutInMs)
                {
                    throw new TimeoutException();
                }

                if (cancellationTokenSource.IsCancellationRequested)
                {
                    throw new TaskCanceledException();
                }

                // Task.Delay gets no token, so a cancellation is seen only after the current delay
                // ends, up to 150 ms late.
                await Task.Delay(150);
            }
            while (!statusReached);

            report.Success = true;
        }
        catch (TaskCanceledException)
        {
            report.Success = false;
            report.ErrorMessage = "Task cancelled";
        }
        catch (TimeoutException)
        {
            report.Success = false;
            report.ErrorMessage = "A timeout occurred";
        }
        catch (Exception ex)
        {
            report.Success = false;
            report.ErrorMessage = ex.Message;
        }

        return report;
    }

    public async Task<TeachInStepReport> WhileStatus(TeachInStatus trackedStatus, int timeoutInMs = 5000, CancellationTokenSource cancellationTokenSource = null)
    {
        var report = new TeachInStepReport();
        cancellationTokenSource ??= new CancellationTokenSource(timeoutInMs);

        try
        {
            var watcher = new Stopwatch();
            watcher.Start();

            bool stillTracked;

            do
            {
                // A failed read gives null, which differs from trackedStatus, so it ends the loop
                // and is reported as success.
                stillTracked = (await GetTeachInStatus()) == trackedStatus;

                if (!stillTracked)
                {
                    break;
                }

                if (watcher.ElapsedMilliseconds > timeoutInMs)
                {
                    throw new TimeoutException();
                }

                if (cancellationTokenSource.IsCancellationRequested)
                {
                    throw new TaskCanceledException();
                }

                // Polls every 200 ms, compared with 150 ms in WaitStatus.
                await Task.Delay(200);
            }
            while (stillTracked);

            report.Success = true;
        }
        catch (TaskCanceledException)
        {
            report.Success = false;
            report.ErrorMessage = "Task cancelled";
        }
        catch (TimeoutException)
        {
            report.Success = false;
            report.ErrorMessage = "A timeout occurred";
        }
        catch (Exception ex)
        {
            report.Success = false;
            report.ErrorMessage = ex.Message;
        }

        return report;
    }
}
