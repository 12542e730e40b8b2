namespace QUAVOVIK.Teldabex.Logic.TeachIn.Interfaces;

/// <summary>
/// Mainly operate on automatic processes (without user interaction)
/// MaxPanel for example
/// </summary>
public interface IDoorTeachInProcessor : ITeachInProcessorBase
{
    
}
