/*
 * Base for classes that talk to the device through the MessageManager singleton and get back
 * MessageReport objects instead of exceptions. Raw-byte helpers send a payload, optionally with a
 * byte sequence the reply must contain, and return the decoded reply payload. GCID helpers send
 * read or write requests by index and sub-index and convert the reply data to a requested type.
 * Each helper catches exceptions, including timeouts raised by RequestResponse, and reports them
 * as Error with the exception message.
 */
using System;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.Communication.Protocol.Command;
using QUAVOVIK.Communication.Protocol.Gcid;
using QUAVOVIK.MAUI.Tools.Utilities.Helpers;

namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;

public abstract class MessageCommunicatorBase
{
    /// <summary>
    /// Uses only the filter MessageManager builds itself: "-00-" plus the payload's hex text. Null
    /// or empty payloads are rejected before anything is sent.
    /// </summary>
    protected async Task<MessageReportWithData<byte[]>> SendCommand(byte[] request, int timeoutInMs = 5000)
    {
        MessageReportWithData<byte[]> report = new MessageReportWithData<byte[]>();

        if (request == null || !request.Any())
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = "Data is missing";
            return report;
        }

        try
        {
            byte[] response = await MessageManager.Instance.Send(request, timeoutInMs);
            report.Result = new MessageResult<byte[]> { Value = response };
            report.Status = MessageReportStatus.Success;
        }
        catch (Exception e)
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = $"Unexpected error : {e.Message}";
        }

        return report;
    }

    protected async Task<MessageReportWithData<byte[]>> SendDumpCommand(byte[] dumpRequest, byte userParamId, int timeoutInMs = 5000, byte? version = 1)
    {
        MessageReportWithData<byte[]> report = new MessageReportWithData<byte[]>();

        if (dumpRequest == null || !dumpRequest.Any())
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = "Data is missing";
            return report;
        }

        try
        {
            List<byte> requestToSend = new List<byte>();
            requestToSend.AddRange(dumpRequest);
            requestToSend.Add(userParamId);

            // The sent request has only the parameter id after the dump bytes, but the reply
            // filter puts the version byte between them. Example: dumpRequest {0x10,0x20},
            // userParamId 0x05 and version 1 send 10-20-05 and wait for a frame containing
            // 10-20-01-05. Version null makes the filter 10-20-05.
            List<byte> expectedCommand = new List<byte>();
            expectedCommand.AddRange(dumpRequest);
            if (version != null)
            {
                expectedCommand.Add(version.Value);
            }

            expectedCommand.Add(userParamId);

            byte[] response = await MessageManager.Instance.Send(requestToSend.ToArray(), expectedCommand.ToArray(), timeoutInMs);
            report.Result = new MessageResult<byte[]> { Value = response };
            report.Status = MessageReportStatus.Success;
        }
        catch (Exception e)
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = $"Unexpected error : {e.Message}";
        }

        return report;
    }

    /// <summary>
    /// Sends the dump bytes followed by every id in userParamIds, then waits for a reply containing
    /// the dump bytes followed by 0x01. A null userParamIds makes AddRange throw, which is caught
    /// and reported as Error.
    /// </summary>
    protected async Task<MessageReportWithData<byte[]>> SendMultiDumpCommand(byte[] dumpRequest, List<byte> userParamIds, int timeoutInMs = 5000)
    {
        MessageReportWithData<byte[]> report = new MessageReportWithData<byte[]>();

        if (dumpRequest == null || !dumpRequest.Any())
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = "Data is missing";
            return report;
        }

        try
        {
            List<byte> requestToSend = new List<byte>();
            requestToSend.AddRange(dumpRequest);
            requestToSend.AddRange(userParamIds);

            List<byte> expectedCommand = new List<byte>();
            expectedCommand.AddRange(dumpRequest);
            expectedCommand.Add(0x1);

            byte[] response = await MessageManager.Instance.Send(requestToSend.ToArray(), expectedCommand.ToArray(), timeoutInMs);
            report.Result = new MessageResult<byte[]> { Value = response };
            report.Status = MessageReportStatus.Success;
        }
        catch (Exception e)
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = $"Unexpected error : {e.Message}";
        }

        return report;
    }

    /// <summary>
    /// The request holds GCID commands already serialized as bytes. The reply is decoded by
    /// GcidDecoder.DecodeOD into a list of CommandResponse. No timeout is passed, so the 5000 ms
    /// default of MessageManager.Send applies.
    /// </summary>
    protected async Task<MessageReportWithData<List<CommandResponse>>> SendMultiCommand(List<byte> request)
    {
        MessageReportWithData<List<CommandResponse>> report = new MessageReportWithData<List<CommandResponse>>();

        if (request == null || !request.Any())
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = "Commands are missing";
            return report;
        }

        List<byte> expectedCommand = new List<byte> { 0x43, 0x00, 0x05, 0x00 };
        // The four-byte prefix is inserted into the caller's own list and also serves as the reply
        // filter, so after the call the passed list starts with 43-00-05-00.
        request.InsertRange(0, expectedCommand);
        try
        {
            byte[] response = await MessageManager.Instance.Send(request.ToArray(), expectedCommand.ToArray());
            List<CommandResponse> commandResponses = new GcidDecoder().DecodeOD(response);
            report.Result = new MessageResult<List<CommandResponse>> { Value = commandResponses };
            report.Status = MessageReportStatus.Success;
        }
        catch (Exception e)
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = $"Unexpected error : {e.Message}";
        }

        return report;
    }

    /// <summary>
    /// Treats an already received response, such as one entry from SendMultiCommand, the same way
    /// SendGcidReadCommand treats its reply. A null commandResponse throws inside the try and comes
    /// back as an Error report.
    /// </summary>
    public MessageReportWithData<TDataType> ConvertCommandResponse<TDataType>(CommandResponse commandResponse) where TDataType : IConvertible
    {
        MessageReportWithData<TDataType> report = new MessageReportWithData<TDataType>();

        try
        {
            if (commandResponse.Type is GcidCommandType.Abort or GcidCommandType.ErrorHandshake)
            {
                report.Status = MessageReportStatus.Error;
                report.ErrorMessage = $"Aborted action : {ExtractAbortReason(commandResponse.Data)}";
                return report;
            }

            report.Result = new MessageResult<TDataType> { Value = DataTypeConverter.Convert<TDataType>(commandResponse.Data) };
            report.Status = MessageReportStatus.Success;
        }
        catch (Exception e)
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = $"Unexpected error : {e.Message}";
        }

        return report;
    }

    protected async Task<MessageReportWithData<TDataType>> SendGcidReadCommand<TDataType>(CommandInfo commandInfo) where TDataType : IConvertible
    {
        MessageReportWithData<TDataType> report = new MessageReportWithData<TDataType>();

        try
        {
            // Read requests carry no data. SendWithGcid takes no timeout, so the 5000 ms default
            // applies. Abort and ErrorHandshake replies both become errors.
            CommandResponse response = await MessageManager.Instance.SendWithGcid(new CommandRequest { Type = GcidCommandType.Read, Index = commandInfo.Index, SubIndex = commandInfo.SubIndex, Data = null });
            if (response.Type is GcidCommandType.Abort or GcidCommandType.ErrorHandshake)
            {
                report.Status = MessageReportStatus.Error;
                report.ErrorMessage = $"Aborted action : {ExtractAbortReason(response.Data)}";
                return report;
            }

            report.Result = new MessageResult<TDataType> { Value = DataTypeConverter.Convert<TDataType>(response.Data) };
            report.Status = MessageReportStatus.Success;
        }
        catch (Exception e)
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = $"Unexpected error : {e.Message}";
        }

        return report;
    }

    /// <summary>
    /// Public, unlike the other senders, so any holder of an instance can call it. Null or empty
    /// data is rejected before sending.
    /// </summary>
    public async Task<MessageReport> SendGcidWriteCommand(CommandInfo commandInfo, byte[] dataToWrite)
    {
        MessageReport report = new MessageReport();

        if (dataToWrite == null || !dataToWrite.Any())
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = "Data is missing";
            return report;
        }

        try
        {
            CommandResponse response = await MessageManager.Instance.SendWithGcid(new CommandRequest { Type = GcidCommandType.Write, Index = commandInfo.Index, SubIndex = commandInfo.SubIndex, Data = dataToWrite });
            // Only an Abort reply becomes an error here; any other reply type, ErrorHandshake
            // included, is reported as Success.
            if (response.Type is GcidCommandType.Abort)
            {
                report.Status = MessageReportStatus.Error;
                report.ErrorMessage = $"Aborted action : {ExtractAbortReason(response.Data)}";
                return report;
            }

            report.Status = MessageReportStatus.Success;
        }
        catch (Exception e)
        {
            report.Status = MessageReportStatus.Error;
            report.ErrorMessage = $"Unexpected error : {e.Message}";
        }

        return report;
    }

    /// <summary>
    /// Missing or empty data gives AbortReason.Unknown. Otherwise the bytes are converted to an int
    /// by DataTypeConverter and cast to the enum, so a code with no named member prints as its
    /// number in the message.
    /// </summary>
    private AbortReason ExtractAbortReason(byte[] data)
    {
        if (data is null || data.Length is 0)
        {
            return AbortReason.Unknown;
        }

        int code = DataTypeConverter.Convert<int>(data);
        return (AbortReason)code;
    }
}
