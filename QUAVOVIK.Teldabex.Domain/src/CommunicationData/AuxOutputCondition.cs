/*
 * Auxiliary output conditions coded 0x00 to 0x09, plus 0x10 and 0x11; BellButton is only another
 * name for Bell.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum AuxOutputCondition : byte
{
    Off = 0x00,
    Bell = 0x01,
    Presence = 0x02,
    PresenceCenter = 0x03,
    PresenceSides = 0x04,
    PushButtons = 0x05,
    Motion = 0x06,
    SecondaryOpening = 0x07,
    Away = 0x08,
    Out = 0x09,
    BellButton = Bell,
    /// <summary>
    /// Bytes 0x0A to 0x0F have no member here, so Enum.IsDefined returns false for them.
    /// </summary>
    BellButtonAndVehicleDetection = 0x10,
    Movement_Or_Error = 0x11,
}
