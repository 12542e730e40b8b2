/*
 * Gives derived classes two boot-mode helpers that return report objects. One asks the device to
 * enter its boot loader through a one-byte GCID write. The other sends a boot-loader request
 * through BootLoaderMessageManager and turns the reply, or any exception, into a report.
 */
using System;
using QUAVOVIK.Communication.Protocol.BootLoader.Message;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.BootMode;

public abstract class BootMessageCommunicatorBase
{
    protected async Task<MessageReport> StartBootLoaderMode(ushort index = 0x581B, byte subIndex = 1, byte value = 13)
    {
        InternalMessageCommunicator messageCommunicator = new();
        return await messageCommunicator.SendGcidWriteCommand(new CommandInfo(index, subIndex, typeof(byte)), [value]);
    }

    protected async Task<MessageReportWithData<BootLoaderResponseMessage>> SendBootLoaderCommand(BootLoaderRequestMessage message, int timeoutInMs = 5000)
    {
        MessageReportWithData<BootLoaderResponseMessage> report = new();

        try
        {
            BootLoaderResponseMessage response = await BootLoaderMessageManager.Instance.Send(message, timeoutInMs);

            // A null response is an error, and a null message also yields one. AbortTransfer
            // replies pass whatever their status; every other command needs Success. For a null
            // response the error message ends in an empty status text.
            if (response is null || (response.Command != BootLoaderCommand.AbortTransfer && response.GetStatus() != BootLoaderResponseStatus.Success))
            {
                report.Status = MessageReportStatus.Error;
                report.ErrorMessage = $"Aborted action : {response?.GetStatus()}";
                return report;
            }

            report.Result = new MessageResult<BootLoaderResponseMessage> { Value = response };
            report.Status = MessageReportStatus.Success;
        }
        catch (Exception e)
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = $"Unexpected error : {e.Message}";
        }

        return report;
    }
}
