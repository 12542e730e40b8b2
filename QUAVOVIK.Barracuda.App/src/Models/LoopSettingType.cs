/*
 * Loop setting kinds numbered from Unknown at zero through ParkMode at 9.
 */
namespace QUAVOVIK.Barracuda.App.Models;

public enum LoopSettingType
{
    Unknown = 0,
    DirectionType,
    ProtectiveSensitivity,
    MaximumStopTime,
    MinPresenceTime,
    MaxPresenceTime,
    MaxProtectionTime,
    OutputControl,
    OutputLogic,
    ParkMode
}
