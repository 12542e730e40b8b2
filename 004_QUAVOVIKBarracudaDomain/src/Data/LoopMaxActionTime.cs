namespace QUAVOVIK.Barracuda.Domain.Data;

public enum LoopMaxActionTime : byte
{
    Off = 0,
    FiveSeconds = 1,
    ThirtySeconds = 2,
    OneMinute = 3,
    FiveMinutes = 4,
    TenMinutes = 5,
    ThirtyMinutes = 6,
    OneHour = 7,
    TwoHours = 8,
    Infinity = 9
}
