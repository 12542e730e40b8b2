/*
 * Stores written values in MockDatabase, the same store CommandFetcherMock reads from, and always
 * reports success without any device involved.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Logic.Interfaces;

namespace QUAVOVIK.Teldabex.Logic.Mock;

public class CommandWriterMock : ICommandWriter
{
    public Task<MessageReport> Write(CommandType type, object value)
    {
        MockDatabase.UpdateData(type, value);
        return Task.FromResult(new MessageReport()
        {
            Status = MessageReportStatus.Success,
        });
    }
}
