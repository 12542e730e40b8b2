namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum TeachInStatus : byte
{
    Pending = 0,
    InProgress,
    Success,
    LeftThreshold,
    LeftWall,
    RightThreshold,
    RightWall,
    ErrorTilt,
    ErrorRoll,
    ErrorYaw,
    ErrorHeight,
    ErrorMotor,
    ErrorLimit,
    ErrorDoor,
    ErrorTimeout,
    ErrorCurtain,
    WarningCurtain,
    WarningNoDoor,
    WarningPeer,
    Error = 255
}
