/*
 * Loop setting codes. Distinct settings run 1 to 24 and again from 25. The names in between are
 * aliases, so converting a code back to a name may give any alias that shares its value.
 */
namespace QUAVOVIK.Barracuda.Domain.Command;

public enum LoopCommandType
{
    Unknown = 0,

    Activation = 1,

    Depth = 2,

    Width = 3,

    BoomOffset = 4,

    UseType = 5,

    DetectionType = 6,

    OutputControl = 7,

    MaxPresenceTime = 8,

    MinPresenceTime = 9,

    Immunity = 10,

    HoldTime = 11,

    OutputLogic = 12,

    OffsetY = 13,

    /// <summary>
    /// The five target commands, 14 to 18, follow the same order as LoopTargetType's Pedestrian to
    /// Moto, which are 1 to 5.
    /// </summary>
    TargetPedestrian = 14,

    TargetCar = 15,

    TargetBike = 16,

    TargetTruck = 17,

    TargetMoto = 18,

    Direction = 19,

    DirectionTrigger = 20,

    ProtectiveSensitivity = 21,

    MaxProtectionTime = 22,

    MaxStopTime = 23,

    ParkMode = 24,

    /// <summary>
    /// From here to ParkMode's alias, every name reuses an existing value. For example,
    /// Write_Loop_Type equals DetectionType, 6.
    /// </summary>
    Action_Loop_Control = Activation,

    Write_Loop_Type = DetectionType,

    Write_Loop_OutputControl = OutputControl,

    MaxAutomaticPresenceTime = MaxPresenceTime,

    Write_Loop_Hold_Time = HoldTime,

    Write_Loop_OutputLogic = OutputLogic,

    LoopOutputLogic = OutputLogic,

    YOffsetInCm = OffsetY,

    TargetType_Pedestrian = TargetPedestrian,

    TargetType_Car = TargetCar,

    TargetType_Bike = TargetBike,

    TargetType_Truck = TargetTruck,

    TargetType_Moto = TargetMoto,

    LoopMotionDirection = Direction,

    MaxProtectiveTime = MaxProtectionTime,

    MaxAutomaticStopTime = MaxStopTime,

    LoopMotionMaxStopTime = MaxStopTime,

    Write_Loop_ParkMode = ParkMode,

    /// <summary>
    /// New codes start again here at 25, right after ParkMode, 24.
    /// </summary>
    LoopPresenceThreshold = 25,

    LoopMotionThreshold = 26,

    LoopProtectionThreshold = 27,

    LoopSensitivity = 28,

    WiredSensitivity = 29,
}
