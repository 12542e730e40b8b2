/*
 * Shared base for teach-in processors. Derived classes decide how a teach-in starts and whether it
 * may start. This class sends the resume, abort and cancel commands through ICommandWriter and
 * reads status and progress through ICommandFetcher. Each command result becomes a
 * TeachInStepReport: Success is true when the message status is Success, and ErrorMessage is
 * copied across. WaitStatus polls the status until it matches, times out or is cancelled.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using System.Diagnostics;

namespace QUAVOVIK.Barracuda.Logic.TeachIn
{
    public abstract class TeachInProcessorBase : ITeachInProcessorBase
    {
        protected readonly ICommandFetcher CommandFetcher;
        protected readonly ICommandWriter CommandWriter;
        protected readonly IViewerDataFetcher ViewerDataFetcher;

        protected TeachInProcessorBase(ICommandFetcher commandFetcher, ICommandWriter commandWriter, IViewerDataFetcher viewerDataFetcher)
        {
            CommandFetcher = commandFetcher;
            CommandWriter = commandWriter;
            ViewerDataFetcher = viewerDataFetcher;
        }

        public abstract Task<bool> CanStartTeachIn();

        public async Task<TeachInStepReport> ContinueTeachIn()
        {
            var report = await CommandWriter.UpdateTeachInCommand(TeachInCommand.Resume);
            return new TeachInStepReport()
            {
                Success = report.Status == MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> AbortTeachIn()
        {
            var report = await CommandWriter.UpdateTeachInCommand(TeachInCommand.Abort);
            return new TeachInStepReport()
            {
                Success = report.Status == MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> CancelTeachIn()
        {
            var report = await CommandWriter.UpdateTeachInCommand(TeachInCommand.Cancel);
            return new TeachInStepReport()
            {
                Success = report.Status == MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        /// <summary>
        /// Sends TeachInCommand.Cancel, the same command that CancelTeachIn sends.
        /// </summary>
        public async Task<TeachInStepReport> RestartCurrentPart()
        {
            var report = await CommandWriter.UpdateTeachInCommand(TeachInCommand.Cancel);
            return new TeachInStepReport()
            {
                Success = report.Status == MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public abstract Task<TeachInStepReport> StartTeachIn();

        /// <summary>
        /// Returns null whenever the read does not succeed, so callers cannot tell a failed read
        /// from an absent status.
        /// </summary>
        public async Task<TeachInStatus?> GetTeachInStatus()
        {
            var commandReport = await CommandFetcher.GetTeachInStatus();
            if (commandReport.Status is MessageReportStatus.Success)
                return commandReport.Result!.Value;

            return null;
        }

        /// <summary>
        /// LearningReset counts as a match for any expected status, so waiters also stop on a
        /// reset. A null status from a failed read never matches.
        /// </summary>
        public async Task<bool> IsStatus(TeachInStatus expectedStatus)
        {
            var status = await GetTeachInStatus();
            return status == expectedStatus || status == TeachInStatus.LearningReset;
        }

        /// <summary>
        /// Polls every 100 ms. The loop ends on a match, when the stopwatch passes waitingTimeInMs,
        /// or when the token source is cancelled. When no source is given, one is created that
        /// cancels after the same time, and a supplied source does not lift the stopwatch limit.
        /// Errors from the status read go into the report's ErrorMessage and are not rethrown.
        /// </summary>
        public async Task<TeachInStepReport> WaitStatus(TeachInStatus expectedStatus, int waitingTimeInMs = 5000, CancellationTokenSource? cancellationTokenSource = null)
        {
            var report = new TeachInStepReport();
            cancellationTokenSource ??= new CancellationTokenSource(waitingTimeInMs);

            try
            {
                var watcher = new Stopwatch();
                watcher.Start();
                bool found;
                do
                {
                    found = await IsStatus(expectedStatus);
                    if (found)
                        break;
                    
                    // The status is checked before both limits, so a match found on the last poll
                    // still counts as success.
                    if (watcher.ElapsedMilliseconds > waitingTimeInMs)
                        throw new TimeoutException();

                    if (cancellationTokenSource.IsCancellationRequested)
                        throw new TaskCanceledException();

                    // The delay is not tied to the token, so a cancellation is noticed only on the
                    // next pass.
                    await Task.Delay(100);

                } while (!found);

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
        
        public async Task<int> GetProgressBarCurrentValue()
        {
            var commandReport = await CommandFetcher.GetTeachInProgressBar();

            // Throws only for UnknownCommand or a null result. Other failed statuses that still
            // carry a result return that value.
            if (commandReport.Status == MessageReportStatus.UnknownCommand || commandReport.Result == null)
                throw new Exception();

            return Convert.ToInt32(commandReport.Result!.Value);
        }
    }
}
