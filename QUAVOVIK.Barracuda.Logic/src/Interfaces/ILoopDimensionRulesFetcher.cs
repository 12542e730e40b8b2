/*
 * Declares a lookup of LoopLimitations for one loop under a given detection type.
 */
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface ILoopDimensionRulesFetcher
{
    Task<LoopLimitations> GetRules(LoopIdentification loopIdentification, LoopDetectionType detectionType);
}
