/*
 * Drives teach-in for four virtual opening buttons. Starting or deleting a button writes an action
 * through one control-mode command, and each button's status is read with its own status command.
 * WaitStatus and WhileStatus poll GetStatus until a status appears or goes away. A stopwatch
 * timeout and a cancellation source bound each poll loop, and results come back as reports rather
 * than exceptions. A button value outside Button_1 to Button_4 makes the switch expressions throw.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

namespace QUAVOVIK.Teldabex.Logic.TeachIn;

public class VirtualOpeningButtonTeachInProcessor(
    ICommandFetcher commandFetcher,
    ICommandWriter commandWriter) : IVirtualOpeningButtonTeachInProcessor
{
    private readonly ICommandFetcher _commandFetcher = commandFetcher;
    private readonly ICommandWriter _commandWriter = commandWriter;

    public async Task<TeachInStepReport> StartTeachIn(VirtualButtonIdentification button)
    {
        // Each button maps to its own "new" action, and ProcessAction sends it.
        var action = button switch
        {
            VirtualButtonIdentification.Button_1 => VirtualPushButtonAction.NewVirtualPushButton_1,
            VirtualButtonIdentification.Button_2 => VirtualPushButtonAction.NewVirtualPushButton_2,
            VirtualButtonIdentification.Button_3 => VirtualPushButtonAction.NewVirtualPushButton_3,
            VirtualButtonIdentification.Button_4 => VirtualPushButtonAction.NewVirtualPushButton_4,
        };

        return await ProcessAction(action);
    }

    public async Task<TeachInStepReport> DeleteButton(VirtualButtonIdentification button)
    {
        var action = button switch
        {
            VirtualButtonIdentification.Button_1 => VirtualPushButtonAction.DeleteVirtualPushButton_1,
            VirtualButtonIdentification.Button_2 => VirtualPushButtonAction.DeleteVirtualPushButton_2,
            VirtualButtonIdentification.Button_3 => VirtualPushButtonAction.DeleteVirtualPushButton_3,
            VirtualButtonIdentification.Button_4 => VirtualPushButtonAction.DeleteVirtualPushButton_4,
        };

        return await ProcessAction(action);
    }

    /// <summary>
    /// Start and delete share this command type and differ only in the action value. Success means
    /// the write status is Success.
    /// </summary>
    private async Task<TeachInStepReport> ProcessAction(VirtualPushButtonAction action)
    {
        var writeReport = await _commandWriter.Write(CommandType.VirtualPushButtonControlMode, action);

        return new TeachInStepReport
        {
            Success = writeReport.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
            ErrorMessage = writeReport.ErrorMessage,
        };
    }

    public async Task<VirtualOpeningButtonStatus?> GetStatus(VirtualButtonIdentification button)
    {
        // Each button has its own status command.
        var commandType = button switch
        {
            VirtualButtonIdentification.Button_1 => CommandType.VirtualPushButtonStatus_1,
            VirtualButtonIdentification.Button_2 => CommandType.VirtualPushButtonStatus_2,
            VirtualButtonIdentification.Button_3 => CommandType.VirtualPushButtonStatus_3,
            VirtualButtonIdentification.Button_4 => CommandType.VirtualPushButtonStatus_4,
        };

        var responseStatus = await _commandFetcher.Get<VirtualOpeningButtonStatus>(commandType);

        // On a non-success read the method returns null. Null never equals a concrete status, so
        // the polling loops treat it as "status not reached" or "status changed".
        if (responseStatus.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
        {
            return responseStatus.Result!.Value;
        }

        return default;
    }

    /// <summary>
    /// The abort is written to ConfigurationOut and is not tied to any button.
    /// </summary>
    public async Task<TeachInStepReport> AbortTeachIn()
    {
        var writeReport = await _commandWriter.Write(CommandType.ConfigurationOut, TeachInCommandType.Abort);

        return new TeachInStepReport
        {
            Success = writeReport.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
            ErrorMessage = writeReport.ErrorMessage,
        };
    }

    public async Task<TeachInStepReport> WaitStatus(VirtualButtonIdentification button, VirtualOpeningButtonStatus expectedStatus, int timeoutInMs = 5000, CancellationTokenSource cancellationTokenSource = null)
    {
        var report = new TeachInStepReport();
        // With no source given, a new one cancels itself after timeoutInMs, so it expires with the
        // stopwatch check. A caller's source is used as given, and the stopwatch still bounds the
        // loop.
        cancellationTokenSource ??= new CancellationTokenSource(timeoutInMs);

        try
        {
            var watcher = new Stopwatch();
            watcher.Start();

            bool statusReached;

            do
            {
                // A failed read gives null, which counts as not reached, and polling goes on.
                statusReached = (await GetStatus(button)) == expectedStatus;

                if (statusReached)
                {
                    break;
                }

                // The status is checked before the timeout, so a match on the last poll still
                // succeeds. With the default 5000 ms and 200 ms delays, there are at most about 25
                // polls, plus the time each read takes.
                if (watcher.ElapsedMilliseconds > timeoutInMs)
                {
                    throw new TimeoutException();
                }

                // This catches cancellation by the caller's source, or by the default source when
                // both timers run out together.
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    throw new TaskCanceledException();
                }

                await Task.Delay(200);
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

    /// <summary>
    /// Returns success once the read status differs from trackedStatus. A failed read gives null,
    /// which also differs, so it ends the wait with success.
    /// </summary>
    public async Task<TeachInStepReport> WhileStatus(VirtualButtonIdentification button, VirtualOpeningButtonStatus trackedStatus, int timeoutInMs = 5000, CancellationTokenSource cancellationTokenSource = null)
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
                stillTracked = (await GetStatus(button)) == trackedStatus;

                if (!stillTracked)
                {
                    break;
                }

                // The timeout here means the tracked status was still present the whole time.
                if (watcher.ElapsedMilliseconds > timeoutInMs)
                {
                    throw new TimeoutException();
                }

                if (cancellationTokenSource.IsCancellationRequested)
                {
                    throw new TaskCanceledException();
                }

                // This loop polls at 150 ms, faster than the 200 ms in WaitStatus, so a change in
                // the tracked status is caught sooner.
                await Task.Delay(150);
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
