namespace QUAVOVIK.Barracuda.Domain.Data;

public enum AreaTargetStatus : byte
{
    Disable = 0,
    Loop1_NoDetection = 1,
    Loop1_Detection = 2,
    Loop2_NoDetection = 3,
    Loop2_Detection = 4,
    Loop3_NoDetection = 5,
    Loop3_Detection = 6,
    Object_NoType = 7,
    Object_Type0 = 8,
    Object_Type1 = 9,
    Object_Type2 = 10,
    Object_Type3 = 11,
    Object_Type4 = 12,
    Debug = 13,
    TargetStateMachine_Init = 16,
    TargetStateMachine_Track = 17,
    TargetStateMachine_Lost = 18,
    TargetStateMachine_Ghost = 19,
    TargetStateMachine_Unknown = 20,
}
