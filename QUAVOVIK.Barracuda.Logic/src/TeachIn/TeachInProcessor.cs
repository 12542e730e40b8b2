/*
 * Drives area teach-in. StartTeachIn sends the teach-in command with TeachInType.Area, and two
 * option methods send the boom choice and the edge-masking choice. Each result becomes a
 * TeachInStepReport that succeeds only on a Success status.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Viewer;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Barracuda.Logic.TeachIn
{
    public class TeachInProcessor(ICommandFetcher commandFetcher, ICommandWriter commandWriter, IViewerDataFetcher viewerDataFetcher)
        : TeachInProcessorBase(commandFetcher, commandWriter, viewerDataFetcher), ITeachInProcessor
    {
        public async override Task<bool> CanStartTeachIn()
        {
            var status = await GetTeachInStatus();
            // Any status other than Available, including one that comes from a failed read, blocks
            // the start.
            return status == TeachInStatus.Available;
        }

        public async override Task<TeachInStepReport> StartTeachIn()
        {
            var report = await CommandWriter.Write(Domain.Command.CommandType.TeachIn, TeachInType.Area);
            return new TeachInStepReport()
            {
                Success = report.Status == MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> StartBoomTeachIn(bool needed)
        {
            // Convert.ToByte sends 1 for true and 0 for false.
            var report = await CommandWriter.Write(Domain.Command.CommandType.AskOrderBoom, Convert.ToByte(needed));
            
            return new TeachInStepReport()
            {
                Success = report.Status == MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }

        public async Task<TeachInStepReport> BypassAutomaticEdgeLearning(bool bypass)
        {
            // The flag is inverted: a bypass of true sends TeachInEdgeType.Disabled, and false
            // sends Enabled.
            var report = await CommandWriter.Write(Domain.Command.CommandType.AskMaskEdge, bypass ? TeachInEdgeType.Disabled : TeachInEdgeType.Enabled);
            return new TeachInStepReport()
            {
                Success = report.Status == MessageReportStatus.Success,
                ErrorMessage = report.ErrorMessage
            };
        }
    }
}
