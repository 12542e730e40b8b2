using System.Threading.Tasks;
using QUAVOVIK.Teldabex.Domain.TeachIn;

namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

/// <summary>
/// Operate on manual process (with user interaction) :
/// Manual access
/// </summary>
public interface IManualTeachInProcessor : ITeachInProcessorBase
{
    /// <summary>
    /// Method to call for each step of the manual access and width learning
    /// </summary>
    public Task<TeachInStepReport> ProcessTeachInStep(ManualTeachInStep step, short? width = default);
}
