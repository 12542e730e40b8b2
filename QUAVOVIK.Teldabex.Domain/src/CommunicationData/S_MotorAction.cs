/*
 * Motor commands coded 0x00 to 0x06, each with a tilt-named alias, plus ManualOpen at 0x10.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum S_MotorAction : byte
{
    EnterTiltMode = 0x00,
    LeaveTiltMode = 0x01,
    MotorStepPlus = 0x02,
    MotorStepMinus = 0x03,
    MotorContinuousPlus = 0x04,
    MotorContinuousMinus = 0x05,
    MotorStopContinuous = 0x06,
    /// <summary>
    /// Paired names share codes, so TiltUpStep and MotorStepPlus are both 0x02.
    /// </summary>
    AngleStart = EnterTiltMode,
    TiltAngleStop = LeaveTiltMode,
    TiltUpStep = MotorStepPlus,
    TiltDownStep = MotorStepMinus,
    TiltUpContinuously = MotorContinuousPlus,
    TiltDownContinuously = MotorContinuousMinus,
    Stop = MotorStopContinuous,
    ManualOpen = 0x10,
}
