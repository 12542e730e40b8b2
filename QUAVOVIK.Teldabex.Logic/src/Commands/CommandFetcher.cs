/*
 * Reads command values from the device through the message communicator. Single values are read by
 * command info. Area targets come from a raw two-byte request and are parsed by TargetExtractor.
 * GetMultiData keeps only enabled commands and sends them all in one merged request. It matches
 * each response back to its command by index and sub-index, then converts it to a typed report
 * chosen at runtime.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Targets;

namespace QUAVOVIK.Teldabex.Logic.Commands;

public class CommandFetcher : MessageCommunicatorBase, ICommandFetcher
{
    public async Task<MessageReportWithData<T>> Get<T>(CommandType command) where T : IConvertible
    {
        return await SendGcidReadCommand<T>(AllCommands.GetCommandInfo(command));
    }

    public async Task<List<AreaTarget>?> GetAreaTargets()
    {
        var response = await SendCommand([0x93, 0x17], 1000);
        if (response.Status != MessageReportStatus.Success)
        {
            return null;
        }

        return TargetExtractor.ExtractAreaTargets(response.Result!.Value);
    }

    public async Task<Dictionary<CommandType, IMessageReportWithData>> GetMultiData(List<CommandType> commands)
    {
        // Commands dropped by the filter never reach the device and are absent from the result.
        var validCommands = await CommandFilterHelper.GetEnabledCommands(commands);
        var commandsInfos = validCommands.Select(AllCommands.GetCommandInfo).ToList();
        var getCommandsResponse = await SendMultiCommand(GetMergedCommandsRequest(commandsInfos));
        if (getCommandsResponse.Status != MessageReportStatus.Success)
        {
            // Callers must check for null, which signals that the merged request failed as a
            // whole.
            return null;
        }

        // The conversion method is generic over the value type, which is known only from each
        // command's ReadDataType. It is therefore looked up by name once and specialized per
        // command with MakeGenericMethod.
        var convertMethod = typeof(MessageCommunicatorBase).GetMethod("ConvertCommandResponse");
        if (convertMethod == null)
        {
            throw new Exception("Convert Method not found");
        }

        var responses = new Dictionary<CommandType, IMessageReportWithData>();
        foreach (var command in validCommands)
        {
            var commandInfo = AllCommands.GetCommandInfo(command);
            var commandResponse = getCommandsResponse.Result?.Value.FirstOrDefault(x =>
                x.Index == commandInfo.Index && x.SubIndex == commandInfo.SubIndex);
            if (commandResponse == null)
            {
                // A command with no matching response is skipped, so the dictionary can hold fewer
                // entries than were requested.
                continue;
            }

            var response = convertMethod.MakeGenericMethod(commandInfo.ReadDataType)
                .Invoke(this, new object[] { commandResponse });
            responses.Add(command, response as IMessageReportWithData);
        }

        return responses;
    }

    /// <summary>
    /// Each command contributes its index bytes in host order followed by one sub-index byte.
    /// Entries are concatenated with no separator or count, so their order matches commandsInfos.
    /// </summary>
    private static List<byte> GetMergedCommandsRequest(List<CommandInfo> commandsInfos)
    {
        var request = new List<byte>();
        foreach (var commandInfo in commandsInfos)
        {
            request.AddRange(BitConverter.GetBytes(commandInfo.Index));
            request.Add(commandInfo.SubIndex);
        }

        return request;
    }
}
