/*
 * Byte-sized target state. None, Disabled and NoTarget are all aliases for Default (0).
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum ViewerTargetStatus : byte
{
    Default = 0,
    Classification = 1,
    StateMachine = 2,
    None = Default,
    Disabled = Default,
    NoTarget = Default,
    Lost = 3,
}
