/*
 * Teach-in commands coded 1 to 4; Confirm equals ValidateWarning, and 0 is not a member.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum TeachInCommandType : byte
{
    Abort = 1,
    ValidateWarning = 2,
    Confirm = ValidateWarning,
    DeleteData = 3,
    END = 4,
}
