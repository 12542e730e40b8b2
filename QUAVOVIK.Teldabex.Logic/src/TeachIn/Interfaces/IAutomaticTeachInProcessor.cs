using System.Threading.Tasks;
using QUAVOVIK.Teldabex.Domain.TeachIn;

namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

/// <summary>
/// Operate on the automatic teachIn (without user interaction)
/// </summary>
public interface IAutomaticTeachInProcessor : ITeachInProcessorBase
{
    /// <summary>
    /// Start an automatic teachIn
    /// </summary>
    public Task<TeachInStepReport> StartTeachIn();
}
