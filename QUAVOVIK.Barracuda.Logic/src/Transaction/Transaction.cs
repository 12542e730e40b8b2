/*
 * Applies a group of device commands in order through ICommandWriter and, if one fails, writes
 * back the old values of those already applied. Callers queue commands with AddCommand and then
 * call Execute. Each write goes through ProcessUpdate, which retries once. _processedCommands
 * records the successful writes so that ProcessRollback knows what to restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using MetroLog;

namespace QUAVOVIK.Barracuda.Logic.Transaction;

public class Transaction
{
    private readonly ILogger _logger = LoggerFactory.GetLogger("Transaction");
    private readonly ICommandWriter _commandWriter;
    private readonly List<TransactionCommand> _transactionCommands;
    private readonly List<TransactionCommand> _processedCommands;

    public Transaction()
    {
        _commandWriter = DependencyResolver.Resolve<ICommandWriter>();
        _transactionCommands = [];
        _processedCommands = [];
    }

    /// <summary>
    /// Commands are merged by Type: a second command of the same type replaces both OldValue and
    /// NewValue of the queued one, so rollback then restores the later OldValue.
    /// </summary>
    public void AddCommand(TransactionCommand command)
    {
        var sameTypeCommand = _transactionCommands.FirstOrDefault(x => x.Type == command.Type);
        if (sameTypeCommand != null)
        {
            sameTypeCommand.OldValue = command.OldValue;
            sameTypeCommand.NewValue = command.NewValue;
        }
        else
        {
            _transactionCommands.Add(command);
        }
    }

    public async Task<bool> Execute()
    {
        // An empty transaction counts as success without touching the device.
        if (!_transactionCommands.Any())
            return true;

        try
        {
            foreach (var command in _transactionCommands)
            {
                if (await ProcessUpdate(command.Type, command.NewValue))
                {
                    _processedCommands.Add(command);
                }
                else
                {
                    // Execute returns false whatever the rollback outcome. The queued commands are
                    // kept, since _transactionCommands is cleared only after full success, so
                    // Execute can be called again.
                    await ProcessRollback();
                    return false;
                }
            }
        }
        catch (Exception e)
        {
            _logger.Error("Error when try to process transaction", e);
            await ProcessRollback();
            return false;
        }
        finally
        {
            // Runs after the rollback in either failure path, so ProcessRollback still sees the
            // applied commands.
            _processedCommands.Clear();
        }

        _transactionCommands.Clear();
        return true;
    }

    /// <summary>
    /// Makes at most two writes. If the first fails it waits 5 seconds, and if the second fails it
    /// returns false with no further wait. An exception from Write is not caught here and reaches
    /// the caller's catch.
    /// </summary>
    private async Task<bool> ProcessUpdate(CommandType commandType, object dataToWrite)
    {
        var tryCount = 0;

        do
        {
            var result = await _commandWriter.Write(commandType, dataToWrite);
            if (result.Status == MessageReportStatus.Success)
            {
                return true;
            }

            tryCount++;
            if (tryCount < 2)
            {
                _logger.Debug($"Error when SendCommand [{commandType}], will retry in 5 seconds.");
                await Task.Delay(TimeSpan.FromSeconds(5));
            }
        } while (tryCount < 2);

        return false;
    }

    private async Task<bool> ProcessRollback()
    {
        if (!_processedCommands.Any())
            return true;

        _logger.Info($"Starting rollback process. [{_processedCommands.Count}] commands need to be rollback.");

        try
        {
            // Restores in the order the commands were applied, not in reverse, and stops at the
            // first restore that fails, leaving later ones unrestored.
            foreach (var processedCommand in _processedCommands)
            {
                var result = await ProcessUpdate(processedCommand.Type, processedCommand.OldValue);
                if (!result)
                {
                    return false;
                }
            }
        }
        catch (Exception e)
        {
            _logger.Error("Error when try to rollback transaction", e);
            return false;
        }
        finally
        {
            _processedCommands.Clear();
        }

        return true;
    }
}

/// <summary>
/// Type is the key that AddCommand merges on. OldValue is written during rollback and NewValue
/// during Execute.
/// </summary>
public class TransactionCommand
{
    public CommandType Type { get; set; }
    public object? OldValue { get; set; }
    public object? NewValue { get; set; }
}
