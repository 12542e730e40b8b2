/*
 * Turns the loop teach-in steps into device commands and reads loop settings back, building on the
 * shared teach-in base. Each step method sends one command through CommandWriter and returns a
 * TeachInStepReport. Success is true only for a Success status, and the error message is passed
 * through. Loop details come from two sources: per-loop queries through CommandFetcher for a
 * single loop, or the viewer's loop data combined with each loop's detection type for all loops. A
 * one-slot semaphore makes concurrent calls to the parameterless GetLoopData run one at a time.
 */
using QUAVOVIK.Barracuda.Domain;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Viewer;
using MetroLog;
using System.Diagnostics;

namespace QUAVOVIK.Barracuda.Logic.TeachIn
{
    public class LoopTeachInProcessor(
        ICommandFetcher commandFetcher,
        ICommandWriter commandWriter,
        IViewerDataFetcher viewerDataFetcher)
        : TeachInProcessorBase(commandFetcher, commandWriter, viewerDataFetcher), ILoopTeachInProcessor
    {
        private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(LoopTeachInProcessor));
        /// <summary>
        /// An initial count of one makes this a mutex for the parameterless GetLoopData.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new(1);

        /// <summary>
        /// A failed read counts as inactive, not as an error.
        /// </summary>
        public async Task<bool> IsActive(LoopIdentification selectedLoop)
        {
            var activationReport = await CommandFetcher.GetLoopActivation(selectedLoop);
            return activationReport.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success &&
                   activationReport.Result!.Value == Activation.Enabled;
        }

        public override async Task<bool> CanStartTeachIn()
        {
            // Only TeachInStatus.Available allows a start. Every other status returns false.
            var status = await GetTeachInStatus();
            return status == TeachInStatus.Available;
        }

        public override async Task<TeachInStepReport> StartTeachIn()
        {
            // Sends the same teach-in command as the area processor, but with TeachInType.Loop.
            var report = await CommandWriter.Write(CommandType.TeachIn, TeachInType.Loop);
            return new TeachInStepReport()
            {
                Success = report.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> SelectLoop(LoopIdentification selectedLoop)
        {
            var report = await CommandWriter.SelectLoopForTeachIn(selectedLoop);
            return new TeachInStepReport()
            {
                Success = report.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> SelectLoopType(TeachInLoopType loopType)
        {
            var report = await CommandWriter.SelectLoopTypeForTeachIn(loopType);
            
            return new TeachInStepReport()
            {
                Success = report.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> UpdateDepth(LoopIdentification selectedLoop, ushort depth)
        {
            var report = await CommandWriter.Write(selectedLoop, LoopCommandType.Depth, depth);
            
            return new TeachInStepReport()
            {
                Success = report.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> UpdateWidth(LoopIdentification selectedLoop, ushort width)
        {
            var report = await CommandWriter.Write(selectedLoop, LoopCommandType.Width, width);
            
            return new TeachInStepReport()
            {
                Success = report.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> UpdateBoomOffset(LoopIdentification selectedLoop, short offset)
        {
            var report = await CommandWriter.Write(selectedLoop, LoopCommandType.BoomOffset, offset);
            
            return new TeachInStepReport()
            {
                Success = report.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }
        
        public async Task<TeachInStepReport> UpdateYOffset(LoopIdentification selectedLoop, short offset)
        {
            var report = await CommandWriter.Write(selectedLoop, LoopCommandType.YOffsetInCm, offset);
            
            return new TeachInStepReport()
            {
                Success = report.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }
        
        public async Task<LoopData?> GetLoopData(LoopIdentification selectedLoop, Color loopColor)
        {
            var watcher = new Stopwatch();
            watcher.Start();

            // The six queries run one after another, so the stopwatch measures their total time.
            var depthReport = await CommandFetcher.GetLoopDepth(selectedLoop);
            var widthReport = await CommandFetcher.GetLoopWidth(selectedLoop);
            var xOffsetReport = await CommandFetcher.GetLoopBoomOffset(selectedLoop);
            var yOffsetReport = await CommandFetcher.GetLoopOffsetY(selectedLoop);
            var detectionTypeReport = await CommandFetcher.GetLoopDetectionType(selectedLoop);
            var isActive = await IsActive(selectedLoop);

            watcher.Stop();
            _logger.Debug($"\nGet loop data from sensor in [{watcher.Elapsed}]");

            // If any of the five value reads fails, the method returns null. The activation read
            // is not in this list, because IsActive has already turned a failure into false.
            if (new[] { depthReport.Status, widthReport.Status, xOffsetReport.Status, yOffsetReport.Status, detectionTypeReport.Status }.Any(x => x != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success))
                return null;

            // Each raw value is divided by 1000f, so a depth read as 2500 becomes 2.5.
            return new LoopData
            {
                Identification = selectedLoop,
                DetectionType = detectionTypeReport.Result!.Value,
                IsActive = isActive,
                Color = loopColor,
                Depth = depthReport!.Result!.Value / 1000f,
                Width = widthReport!.Result!.Value / 1000f,
                XOffset = xOffsetReport!.Result!.Value / 1000f,
                YOffset = yOffsetReport!.Result!.Value / 1000f
            };
        }

        public async Task<LoopDataReport> GetLoopData()
        {
            // The wait comes before the try, so the finally releases only a slot this call holds.
            // The early return inside the try still releases it.
            await _semaphore.WaitAsync();
            var report = new LoopDataReport() {  Status = GlobalReportStatus.Ok };
            try
            {
                var watcher = new Stopwatch();
                watcher.Start();

                var rawAreaData = await ViewerDataFetcher.GetLoopData(false);
                // Entries without a loop identifier are dropped, so the ! on x.Loop further down
                // never meets null.
                var loopData = rawAreaData?.Where(x => x.Loop != null).ToList();
                // Only a null result from the viewer counts as failure. An empty list passes, and
                // every readable loop is then reported inactive.
                if (loopData == null)
                    return new LoopDataReport() {  Status = GlobalReportStatus.UnableToRetrieve };

                // Distinct removes duplicate enum values, so each loop is queried once.
                foreach (LoopIdentification targetedLoop in Enum.GetValues<LoopIdentification>().Distinct())
                {
                    if (targetedLoop == LoopIdentification.NotSpecified) continue;

                    // A loop whose detection type cannot be read is left out of the report, not
                    // added with default values.
                    var loopTypeReport = await CommandFetcher.GetLoopDetectionType(targetedLoop);
                    if (loopTypeReport == null ||
                        loopTypeReport.Status != MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success)
                        continue;

                    // SingleOrDefault throws if the viewer returns two entries for the same loop.
                    // The finally still releases the semaphore.
                    var detectedLoop = loopData.SingleOrDefault(x => x.Loop!.Value == targetedLoop);

                    // A loop the device reports but the viewer does not show is listed as
                    // inactive, with no dimensions or offsets.
                    if (detectedLoop == null)
                    {
                        report.Loops.Add(new LoopData()
                        {
                            Identification = targetedLoop,
                            DetectionType = loopTypeReport!.Result!.Value,
                            IsActive = false,
                        });
                    }
                    else
                    {
                        // Values are taken from the viewer as they are, without the division by
                        // 1000 used in the single-loop overload. Depth is set from Width, and
                        // Width from Height.
                        report.Loops.Add(new LoopData()
                        {
                            Identification = targetedLoop,
                            DetectionType = loopTypeReport!.Result!.Value,
                            IsActive = true,
                            Depth = detectedLoop.Width,
                            Width = detectedLoop.Height,
                            XOffset = detectedLoop.PositionX,
                            YOffset = detectedLoop.PositionY
                        });
                    }
                }

                // The stopwatch is still running here, so Elapsed is the time so far.
                _logger.Debug($"\nGet AREA from sensor in [{watcher.Elapsed}]");

            }
            finally
            {
                _semaphore.Release();
            }
            
            return report;

        }
    }
}
