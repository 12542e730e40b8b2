/*
 * Declares writes to the sensor, each returning a MessageReport. There are generic writes keyed by
 * CommandType, or by a loop plus LoopCommandType, that take an untyped value. There are also
 * dedicated teach-in commands.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface ICommandWriter
{
    Task<MessageReport> Write(CommandType type, object value);

    Task<MessageReport> Write(LoopIdentification loop, LoopCommandType command, object value);

    Task<MessageReport> UpdateTeachInStatus(byte status);
    Task<MessageReport> UpdateTeachInCommand(TeachInCommand command);
    Task<MessageReport> SelectLoopForTeachIn(LoopIdentification selectedLoop);
    Task<MessageReport> SelectLoopTypeForTeachIn(TeachInLoopType loopType);
    Task<MessageReport> ConfirmationCommand(bool confirm);
}
