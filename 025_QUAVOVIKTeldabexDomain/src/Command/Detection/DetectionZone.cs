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
}
