/*
 * Controls a teach-in run: check whether one is active or in error, start or abort it, and read or
 * wait on its status.
 */
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.TeachIn;

namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

public interface ITeachInProcessorBase
{
    Task<bool> TeachInAlreadyInProgress();
    Task<(bool hasError, TeachInStatus? TeachInStatus)> TeachInInError();

    Task<TeachInStepReport> StartTeachIn(TeachInType type);
    Task<TeachInStepReport> AbortTeachIn();
    Task<TeachInStatus?> GetTeachInStatus();

    /// <summary>
    /// Waits until the expected status appears; the timeout defaults to 5000 ms and a cancellation
    /// source is optional.
    /// </summary>
    Task<TeachInStepReport> WaitStatus(TeachInStatus expectedStatus, int timeoutInMs = 5000,
        CancellationTokenSource? cancellationTokenSource = null);

    /// <summary>
    /// Counterpart of WaitStatus: it waits while the tracked status persists, with the same
    /// defaults.
    /// </summary>
    Task<TeachInStepReport> WhileStatus(TeachInStatus trackedStatus, int timeoutInMs = 5000,
        CancellationTokenSource? cancellationTokenSource = null);
}
