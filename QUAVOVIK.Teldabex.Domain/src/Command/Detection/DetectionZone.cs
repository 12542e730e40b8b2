/*
 * Byte-sized detection zone codes from 0x00 to 0x0E; the second group of names reuses the first
 * eight values, so codes 0x00 to 0x07 each answer to two names.
 */
namespace QUAVOVIK.Teldabex.Domain.Command.Detection;

public enum DetectionZone : byte
{
    Unknown = 0x00,
    Safety = 0x01,
    SideScreenSafetyLeft = 0x02,
    SideScreenSafetyRight = 0x03,
    PushButton1 = 0x04,
    PushButton2 = 0x05,
    PushButton3 = 0x06,
    PushButton4 = 0x07,
    /// <summary>
    /// With two names per value, ToString may return either one, so compare zones by value rather
    /// than by name.
    /// </summary>
    None = Unknown,
    FrontSafety = Safety,
    LeftSideSafety = SideScreenSafetyLeft,
    RightSideSafety = SideScreenSafetyRight,
    VirtualSafety1 = PushButton1,
    VirtualSafety2 = PushButton2,
    VirtualSafety3 = PushButton3,
    VirtualSafety4 = PushButton4,
    /// <summary>
    /// New codes continue from 0x08, after the aliased range.
    /// </summary>
    Green1 = 0x08,
    Green2 = 0x09,
    Red = 0x0A,
    Blue = 0x0B,
    BeamLimit = 0x0C,
    ShutDown = 0x0D,
    UnderSpeed = 0x0E,
}
