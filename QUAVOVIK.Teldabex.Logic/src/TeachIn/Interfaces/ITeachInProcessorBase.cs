using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.TeachIn;

namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

public interface ITeachInProcessorBase
{
    /// <summary>
    /// Start a teachIn
    /// </summary>
    Task<TeachInStepReport> StartTeachIn(TeachInType type);

    /// <summary>
    /// Abort a teachIn
    /// </summary>
    Task<TeachInStepReport> AbortTeachIn();

    /// <summary>
    /// Check if a teachIn is in progress
    /// </summary>
    Task<bool> TeachInAlreadyInProgress();

    /// <summary>
    /// Check teachin error and return the status if error
    /// </summary>
    Task<(bool teachInError, TeachInStatus? TeachInStatus)> TeachInInError();

    /// <summary>
    /// Retrieve the current status of the teachIn
    /// </summary>
    Task<TeachInStatus?> GetTeachInStatus();

    /// <summary>
    /// Method to wait for a specific teach in status
    /// </summary>
    Task<TeachInStepReport> WaitStatus(TeachInStatus expectedStatus, int timeoutInMs = 5000, CancellationTokenSource cancellationTokenSource = null);

    /// <summary>
    /// Method to while for a specific teach in status
    /// </summary>
    Task<TeachInStepReport> WhileStatus(TeachInStatus expectedStatus, int timeoutInMs = 5000, CancellationTokenSource cancellationTokenSource = null);
}
