/*
 * Writes one command's value, passed as object, and returns the resulting report.
 */
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.Teldabex.Domain.Commands;

namespace QUAVOVIK.Teldabex.Logic.Interfaces;

public interface ICommandWriter
{
    Task<MessageReport> Write(CommandType commandType, object value);
}
