using System.Threading;
using System.Threading.Tasks;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.TeachIn;

namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

public interface IVirtualOpeningButtonTeachInProcessor
{
    /// <summary>
    /// Start the learn procedure for the given virtual button
    /// </summary>
    public Task<TeachInStepReport> StartTeachIn(VirtualButtonIdentification button);
    
    /// <summary>
    /// Delete the teach in of the given virtual button
    /// </summary>
    public Task<TeachInStepReport> DeleteButton(VirtualButtonIdentification button);
    
    /// <summary>
    /// Fetch the virtual button status from the ORSC
    /// </summary>
    public Task<VirtualOpeningButtonStatus?> GetStatus(VirtualButtonIdentification button);
    
    /// <summary>
    /// Stop the currently running teachIn and reinitialize it
    /// </summary>
    public Task<TeachInStepReport> AbortTeachIn();
    
    /// <summary>
    /// Wait for a given expected status
    /// </summary>
    public Task<TeachInStepReport> WaitStatus(VirtualButtonIdentification button, VirtualOpeningButtonStatus expectedStatus, int timeoutInMs = 5000, CancellationTokenSource cancellationTokenSource = null);
    
    /// <summary>
    /// Wait (while) for a given expected status
    /// </summary>
    public Task<TeachInStepReport> WhileStatus(VirtualButtonIdentification button, VirtualOpeningButtonStatus trackedStatus, int timeoutInMs = 5000, CancellationTokenSource cancellationTokenSource = null);
}
