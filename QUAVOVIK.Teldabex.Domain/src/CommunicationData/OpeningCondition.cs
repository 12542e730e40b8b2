/*
 * Opening rules coded 0x01 to 0x07, plus MotorStop at 0x10; the upper-case VOB names are aliases,
 * so VobOnly and VOBOnly are both 0x03.
 */
namespace QUAVOVIK.Teldabex.Domain.CommunicationData;

public enum OpeningCondition : byte
{
    MotionOrVob = 0x01,
    MotionOnly = 0x02,
    VobOnly = 0x03,
    MotionOrVobOrSafety = 0x04,
    MotionOrVobOrPresence = 0x05,
    MotionAndSafety = 0x06,
    MotionAndPresence = 0x07,
    /// <summary>
    /// Because these aliases share values, a switch can use only one name of each pair as a case
    /// label.
    /// </summary>
    MotionOrVOB = MotionOrVob,
    VOBOnly = VobOnly,
    MotionOrVOBOrSafety = MotionOrVobOrSafety,
    MotionOrVOBOrPresence = MotionOrVobOrPresence,
    MotorStop = 0x10,
}
