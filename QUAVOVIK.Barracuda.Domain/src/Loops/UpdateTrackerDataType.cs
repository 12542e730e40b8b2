/*
 * Tracker update scope: loops 1 to 3, or Others (4), which has three aliases.
 */
namespace QUAVOVIK.Barracuda.Domain.Loops;

public enum UpdateTrackerDataType
{
    Unknown = 0,
    Loop1 = 1,
    Loop2 = 2,
    Loop3 = 3,
    Others = 4,
    Other = Others,
    LoopEditing = Others,
    LoopDeviceTest = Others,
}
