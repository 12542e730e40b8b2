/*
 * Mirrors the base teach-in pattern without inheriting it: each call targets one virtual opening
 * button, which can be taught in, deleted, queried for status or waited on. AbortTeachIn takes no
 * button.
 */
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Domain.Data;
using QUAVOVIK.Teldabex.Domain.TeachIn;

namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

public interface IVirtualOpeningButtonTeachInProcessor
{
    Task<TeachInStepReport> StartTeachIn(VirtualButtonIdentification button);
    Task<TeachInStepReport> DeleteButton(VirtualButtonIdentification button);
    Task<VirtualOpeningButtonStatus?> GetStatus(VirtualButtonIdentification button);
    Task<TeachInStepReport> AbortTeachIn();
    /// <summary>
    /// The timeout defaults to 5000 ms per call and the cancellation source is optional;
    /// WhileStatus below shares both defaults.
    /// </summary>
    Task<TeachInStepReport> WaitStatus(VirtualButtonIdentification button, VirtualOpeningButtonStatus expectedStatus, int timeoutInMs = 5000, CancellationTokenSource? cancellationTokenSource = null);
    Task<TeachInStepReport> WhileStatus(VirtualButtonIdentification button, VirtualOpeningButtonStatus trackedStatus, int timeoutInMs = 5000, CancellationTokenSource? cancellationTokenSource = null);
}
