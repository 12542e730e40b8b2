/*
 * Unknown is 0 and Init is 1, then five steps count up implicitly to 6; the upper-case names and
 * EnableManualAccess are aliases of those steps.
 */
namespace QUAVOVIK.Teldabex.Domain.TeachIn;

public enum ManualTeachInStep
{
    Unknown = 0,
    Init = 1,
    SafetyLeftWidth,
    OpeningLeftWidth,
    SafetyRightWidth,
    OpeningRightWidth,
    EnvironmentLearning,
    START = Init,
    LEARNING = EnvironmentLearning,
    MOVE_LEFT_SAFETY_CLOSING = SafetyLeftWidth,
    MOVE_LEFT_SAFETY_OPENING = OpeningLeftWidth,
    MOVE_RIGHT_SAFETY_CLOSING = SafetyRightWidth,
    MOVE_RIGHT_SAFETY_OPENING = OpeningRightWidth,
    EnableManualAccess = Init,
    /// <summary>
    /// These explicit values coincide with steps above: 3 is OpeningLeftWidth, 4 SafetyRightWidth,
    /// 5 OpeningRightWidth and 6 EnvironmentLearning, so a switch cannot list both names of a pair
    /// as separate case labels.
    /// </summary>
    CloseMinWidth = 3,
    CloseMaxWidth = 4,
    LearnOptical = 5,
    LearnConductive = 6,
}
