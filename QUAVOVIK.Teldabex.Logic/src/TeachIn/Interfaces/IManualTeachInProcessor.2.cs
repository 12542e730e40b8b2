/*
 * Adds manual teach-in steps, each with an optional width, to the base teach-in contract.
 */
using QUAVOVIK.Teldabex.Domain.TeachIn;

namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

public interface IManualTeachInProcessor : ITeachInProcessorBase
{
    Task<TeachInStepReport> ProcessTeachInStep(ManualTeachInStep step, short? width = null);
}
