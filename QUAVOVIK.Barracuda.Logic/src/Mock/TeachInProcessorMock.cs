/*
 * Stands in for the general teach-in processor by answering every call immediately without a
 * device. Step calls report success, GetTeachInStatus always returns StepByStep, progress is a
 * constant 100, and IsStatus confirms any status. Nothing is stored, so calls can come in any
 * order.
 */
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.TeachIn.ProgressBarManagement;

namespace QUAVOVIK.Barracuda.Logic.Mock;

public class TeachInProcessorMock : ITeachInProcessor
{
    public Task<bool> CanStartTeachIn()
    {
        return Task.FromResult(true);
    }

    public Task<TeachInStepReport> StartTeachIn()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> ContinueTeachIn()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true  
        });
    }

    public Task<TeachInStepReport> AbortTeachIn()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> CancelTeachIn()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    public Task<TeachInStepReport> RestartCurrentPart()
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// Never null and never changes, so code that waits for a status change driven by this value
    /// will not see one.
    /// </summary>
    public Task<TeachInStatus?> GetTeachInStatus()
    {
        return Task.FromResult<TeachInStatus?>(TeachInStatus.StepByStep);
    }

    public Task<int> GetProgressBarCurrentValue()
    {
        return Task.FromResult(100);
    }

    /// <summary>
    /// Returns true even for statuses other than the StepByStep that GetTeachInStatus reports.
    /// </summary>
    public Task<bool> IsStatus(TeachInStatus expectedStatus)
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// Returns success without waiting; the timeout and cancellation source are not used.
    /// </summary>
    public Task<TeachInStepReport> WaitStatus(TeachInStatus expectedStatus, int waitingTimeInSeconds = 30, CancellationTokenSource? cancellationTokenSource = null)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// Succeeds whether needed is true or false, so both boom teach-in branches behave the same.
    /// </summary>
    public Task<TeachInStepReport> StartBoomTeachIn(bool needed)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// The bypass flag is ignored and the result is success either way.
    /// </summary>
    public Task<TeachInStepReport> BypassAutomaticEdgeLearning(bool bypass)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }

    /// <summary>
    /// Returns at once without polling for a status change, so blockingStatus and progressBarType
    /// have no effect.
    /// </summary>
    public Task<TeachInStepReport> WaitUntilDifferentStatusWithProgressBar(TeachInStatus blockingStatus, ProgressBarType progressBarType, CancellationTokenSource? cancellationTokenSource = null)
    {
        return Task.FromResult(new TeachInStepReport
        {
            Success = true
        });
    }
}
