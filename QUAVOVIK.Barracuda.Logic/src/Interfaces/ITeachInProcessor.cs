/*
 * Adds a boom teach-in start and an option to bypass automatic edge learning to the base teach-in
 * steps.
 */
using QUAVOVIK.Barracuda.Domain.TeachIn;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface ITeachInProcessor : ITeachInProcessorBase
{
    Task<TeachInStepReport> StartBoomTeachIn(bool needed);

    Task<TeachInStepReport> BypassAutomaticEdgeLearning(bool bypass);
}
