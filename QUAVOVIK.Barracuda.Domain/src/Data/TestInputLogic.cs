/*
 * Byte-sized input polarity: low 0 or high 1, with Activation at 16.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum TestInputLogic : byte
{
    ActiveLow = 0,

    ActiveHigh = 1,

    Low = ActiveLow,

    High = ActiveHigh,

    Activation = 16,
}
