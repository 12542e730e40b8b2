/*
 * Only two distinct byte codes: Confirmation aliases Confirm, and Cancel and False both alias
 * Abort.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum SafetyCommandAction : byte
{
    Confirm = 1,
    Abort = 2,
    Confirmation = Confirm,
    Cancel = Abort,
    False = Abort,
}
