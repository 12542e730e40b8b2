namespace QUAVOVIK.Teldabex.Domain.TeachIn;

public enum ManualTeachInStep
{
    Unknown = 0,
    Init = 1,
    SafetyLeftWidth,
    OpeningLeftWidth,
    SafetyRightWidth,
    OpeningRightWidth,
    EnvironmentLearning
}
