namespace QUAVOVIK.Teldabex.Domain.Data;

public enum DoorDataType
{
    Unknown = 0x00,
    SafetyLeft = 1,
    SafetyRight,
    SideScreenLeftStart,
    SideScreenLeftEnd,
    SideScreenRightStart,
    SideScreenRightEnd,
    Sensor,
    RadarBeam,
    FieldSize,
    FieldShape,
    VirtualPushButton1,
    VirtualPushButton2,
    VirtualPushButton3,
    VirtualPushButton4,
    SensorSphere
}
