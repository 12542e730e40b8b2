/*
 * Unknown is 0 and the next four members count up to 4; the last three names are aliases of 1 to
 * 3, and the enum keeps the default int base type.
 */
namespace QUAVOVIK.Teldabex.Domain.Data.Settings;

public enum AdditionalSettingType
{
    Unknown = 0x00,
    KitModeOnly,
    AuxOutputCondition,
    BellHoldTime,
    RadarSecondFieldSize,
    AdditionalFunction = KitModeOnly,
    AdditionalFunctionSettings = AuxOutputCondition,
    DoorBellHoldtime = BellHoldTime,
}
