/*
 * Unknown is 0 and the eight other members take 1 to 8 implicitly, so reordering or inserting
 * members changes their values.
 */
namespace QUAVOVIK.Teldabex.Domain.Data.Settings;

public enum OpeningSettingType
{
    Unknown = 0x00,
    OpeningCondition,
    RadarDirection,
    RadarHoldTime,
    OutputLogic,
    OutputControl,
    RadarDoorFilter,
    CurrentOutputPower,
    RadarImmunity,
}
