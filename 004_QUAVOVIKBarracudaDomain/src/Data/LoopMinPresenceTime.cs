namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopMinPresenceTime : byte
{
    ZeroSeconds = 0,
    OneSecond = 1,
    TwoSeconds = 2,
    ThreeSeconds = 3,
    FourSeconds = 4,
    FiveSeconds = 5,
    SixSeconds = 6,
    SevenSeconds = 7,
    EightSeconds = 8,
    Stop = 9
}
