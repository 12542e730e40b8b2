/*
 * Serves command reads from MockDatabase instead of a device, with every report marked successful.
 * GetMultiData finds the generic Get by reflection, closes it over each command's ReadDataType
 * taken from AllCommands, awaits the returned task and collects the reports keyed by command.
 * GetAreaTargets returns three fixed area boxes.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.Targets;
using Microsoft.CSharp;

namespace QUAVOVIK.Teldabex.Logic.Mock;

public class CommandFetcherMock : ICommandFetcher
{
    public Task<MessageReportWithData<T>> Get<T>(CommandType command) where T : IConvertible
    {
        var report = new MessageReportWithData<T>();
        report.Status = MessageReportStatus.Success;
        report.Result = new MessageResult<T>()
        {
            Value = MockDatabase.GetData<T>(command),
        };
        return Task.FromResult(report);
    }

    public async Task<Dictionary<CommandType, IMessageReportWithData>> GetMultiData(List<CommandType> commands)
    {
        // Looks up the public instance method named Get; a second public overload named Get would
        // make this lookup ambiguous and throw.
        var method = typeof(CommandFetcherMock).GetMethod("Get", BindingFlags.Instance | BindingFlags.Public);
        if (method == null)
        {
            throw new Exception("Convert Method not found");
        }

        Dictionary<CommandType, IMessageReportWithData> result = new();
        
        foreach (var command in commands)
        {
            var commandInfo = AllCommands.GetCommandInfo(command);
            // Commands with no registered info are skipped, so the dictionary can hold fewer
            // entries than the input list.
            if (commandInfo == null) continue;

            var genericMethod = method.MakeGenericMethod(commandInfo.ReadDataType);

            // The closed Get returns a Task of a type known only at run time, so dynamic is used
            // to await it and then read its Result as the non-generic report.
            dynamic taskResult = genericMethod.Invoke(this, [command]);
            await taskResult;
            IMessageReportWithData messageReport = taskResult.Result;
            // Add throws if the same command appears twice in the input list.
            result.Add(command, messageReport);
        }

        return result;
    }

    public Task<List<AreaTarget>> GetAreaTargets()
    {
        // Each box is a min/max range per axis; area 3 spans Y from -600 to 760, which are area
        // 1's MaxY and area 2's MinY, so the three boxes adjoin along Y.
        List<AreaTarget> areas = new List<AreaTarget>()
        {
            new AreaTarget()
            {
                // Area 1 (XZZ)
                MaxX = 165,
                MinX = -61,
                MaxY = -600,
                MinY = -1380,
                MaxZ = 1297,
                MinZ = 53,
                Status = AreaTargetStatus.Side_Screen_Safety_Left_No_Detection,
            },
            new AreaTarget()
            {
                // Area 2 (YZZ)
                MaxX = 165,
                MinX = -61,
                MaxY = 1405,
                MinY = 760,
                MaxZ = 1297,
                MinZ = 53,
                Status = AreaTargetStatus.Side_Screen_Safety_Right_No_Detection,
            },
            new AreaTarget()
            {
                // Area 3 (XYZZ)
                MaxX = 165,
                MinX = -394,
                MaxY = 760,
                MinY = -600,
                MaxZ = 1297,
                MinZ = 53,
                Status = AreaTargetStatus.Safety_No_Detection, 
            },
        };
        return Task.FromResult(areas);
    }
}
