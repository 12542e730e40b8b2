/*
 * Unknown is 0 and the next four members take 1 to 4 implicitly, so inserting a member among them
 * shifts the later codes; Idle and Triggered are fixed at 0x10 and 0x11.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum CurtainPositionStatus : byte
{
    Unknown = 0x00,
    Ok,
    CurtainTooMuchInLT,         /* too close to LT */
    CurtainInFrontOfTheDoor,
    DoorNotSeen,
    Idle = 0x10,
    Triggered = 0x11,
}
