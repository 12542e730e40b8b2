/*
 * Disabled is 0, and InProgress, Success and Action take 1 to 3 implicitly; the aliases follow a
 * different order, e.g. PositionLearningValidated is Success (2), and two extra states sit at 0x10
 * and 0x11.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum VirtualOpeningButtonStatus : byte
{
    Disabled = 0x00,
    InProgress,
    Success,
    Action,
    VirtualOpeningButtonLearning = InProgress,
    WaitingPositionLearningValidation = Action,
    PositionLearningValidated = Success,
    Permanent = 0x10,
    WaitingForExit = 0x11,
}
