/*
 * Negative is 1 and Positive is 2; 0 is not a member.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum PulsePolarity : byte
{
    Negative = 0x01,
    Positive = 0x02
}
