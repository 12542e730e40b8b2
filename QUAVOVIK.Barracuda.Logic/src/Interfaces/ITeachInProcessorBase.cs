using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.TeachIn;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface ITeachInProcessorBase
{
    Task<bool> CanStartTeachIn();

    Task<TeachInStepReport> StartTeachIn();

    /// <summary>
    /// Continue the teach-in with the current step
    /// Should be used only when the sensor value has changed
    /// or when the client wants to trigger the teach-in process on the sensor
    /// </summary>
    Task<TeachInStepReport> ContinueTeachIn();

    Task<TeachInStepReport> AbortTeachIn();

    Task<TeachInStepReport> CancelTeachIn();

    Task<TeachInStepReport> RestartCurrentPart();

    Task<TeachInStatus?> GetTeachInStatus();

    Task<int> GetProgressBarCurrentValue();

    Task<bool> IsStatus(TeachInStatus expectedStatus);

    Task<TeachInStepReport> WaitStatus(TeachInStatus expectedStatus, int waitingTimeInMs = 5000, CancellationTokenSource? cancellationTokenSource = default);
}
