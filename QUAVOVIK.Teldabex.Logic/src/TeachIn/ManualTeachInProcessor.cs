/*
 * Turns each manual teach-in step into a single command and its value, writes it through the
 * inherited CommandWriter, and maps the outcome to a TeachInStepReport. EnableManualAccess sends
 * the manual teach-in type. The two width steps and the two detector learning steps send the
 * caller's width.
 */
using System.Threading.Tasks;
using QUAVOVIK.Teldabex.Domain.Commands;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.TeachIn;
using QUAVOVIK.Teldabex.Logic.Interfaces;
using QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

namespace QUAVOVIK.Teldabex.Logic.TeachIn;

public class ManualTeachInProcessor(ICommandFetcher commandFetcher, ICommandWriter commandWriter) :
    TeachInProcessorBase(commandFetcher, commandWriter), IManualTeachInProcessor
{
    /// <summary>
    /// Method to call for each step of the manual access and width learning
    /// Retrieve current step and call the associated method or command
    /// </summary>
    public async Task<TeachInStepReport> ProcessTeachInStep(ManualTeachInStep step, short? width = default)
    {
        (CommandType, object) command;

        switch (step)
        {
            case ManualTeachInStep.EnableManualAccess:
                {
                    command = (CommandType.TeachInControl, TeachInType.Manual);
                    break;
                }

            case ManualTeachInStep.CloseMinWidth:
                {
                    command = (CommandType.MinWidth, width);
                    break;
                }

            case ManualTeachInStep.CloseMaxWidth:
                {
                    command = (CommandType.MaxWidth, width);
                    break;
                }

            case ManualTeachInStep.LearnOptical:
                {
                    command = (CommandType.LearnDetectorLight, width);
                    break;
                }

            case ManualTeachInStep.LearnConductive:
                {
                    command = (CommandType.LearnDetectorConductive, width);
                    break;
                }

            // An unknown step returns a failed report, and nothing is written.
            default:
                return new TeachInStepReport
                {
                    Success = false,
                    ErrorMessage = $"Invalid step [{step}]"
                };
        }

        // Item2 is an object, so this tests for a null reference. Only a missing width is
        // rejected, even for the learning steps. A width of 0 is boxed, is not null, and gets
        // written.
        if (command.Item2 == default)
        {
            return new TeachInStepReport
            {
                Success = false,
                ErrorMessage = "Invalid valueToWrite -> NULL value",
            };
        }
    
        // The command type and value come as the pair chosen in the switch above.
        var writeReport = await CommandWriter.Write(command.Item1, command.Item2);

        // The step succeeds only when the write status is Success. The writer's error message is
        // passed on unchanged.
        return new TeachInStepReport
        {
            Success = writeReport.Status == MAUI.Communication.BLE.Common.Logic.MessageManagement.Report.MessageReportStatus.Success,
            ErrorMessage = writeReport.ErrorMessage,
        };
    }
}
