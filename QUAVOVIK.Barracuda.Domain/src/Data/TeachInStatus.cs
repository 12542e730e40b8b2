/*
 * Byte codes for teach-in progress: common states 0x00–0x02, install steps 0x03–0x07, loop steps
 * 0x08–0x0C, boom steps 0x0D–0x0F, further states 0x10–0x13 and 0xFF for error. Every later name
 * reuses one of these values, so the enum holds 21 distinct codes.
 */
namespace QUAVOVIK.Barracuda.Domain.Data;

public enum TeachInStatus: byte
{
    #region Common

    Initial = 0x00,

    Installed = 0x01,

    Processing = 0x02,

    #endregion

    #region Install

    WaitingEnvironment = 0x03,

    LearningEnvironment = 0x04,

    EdgeWaitForPositioning = 0x05,

    EdgePositioning = 0x06,

    InstallSaving = 0x07,

    #endregion

    #region Loop

    LoopSelector = 0x08,

    LoopSelected = 0x09,

    LoopWaitForLearning = 0x0A,

    LoopLearning = 0x0B,

    LoopSaving = 0x0C,

    #endregion

    #region Boom

    BoomLearningWaiting = 0x0D,

    BoomDown = 0x0E,

    BoomUp = 0x0F,

    #endregion
    
    /// <summary>
    /// 0xFF is the top of the byte range, apart from the 0x00–0x13 run used by the other codes.
    /// </summary>
    Error = 0xFF,

    #region Spellings used by the teach-in view models

    /// <summary>
    /// Each alias is the same runtime value as its target, so a switch cannot label both, and
    /// ToString may print either name.
    /// </summary>
    Available = Initial,

    AppAuthentNoTeachTeachInLocked = Initial,

    None = Initial,

    Teachin_not_running = Initial,

    Done = Installed,

    InactiveTeachIn = Installed,

    ActiveTeachIn = Processing,

    Teachin_running = Processing,

    Teachin_in_learningEnv = WaitingEnvironment,

    Teachin_inprogress_learningEnv = LearningEnvironment,

    Teachin_inprogress_learning = EdgeWaitForPositioning,

    Teachin_inprogress_learning_edgePositioning = EdgePositioning,

    Teachin_waiting_user_confirm = InstallSaving,

    InactiveTeachInStop = LoopSelector,

    InactiveSelectedLoopStop = LoopSelected,

    ActiveTeachInLoopInPosition = LoopWaitForLearning,

    ActiveTeachInLoopQuiteDetectedExecuting = LoopLearning,

    ActiveTeachInLoopCompleteSuccessExecuted = LoopSaving,

    Teachin_inprogress_learning_barrierWanted_question = BoomLearningWaiting,

    Teachin_inprogress_learning_barrierWanted_closeConfirmation = BoomDown,

    Teachin_inprogress_learning_barrierWanted_openConfirmation = BoomUp,

    Teachin_error = Error,

    #endregion

    /// <summary>
    /// Declared after the aliases but numbered 0x10, right after BoomUp, so the codes continue
    /// without a gap up to 0x13.
    /// </summary>
    Unknown = 0x10,

    LearningReset = 0x11,

    DataOk = 0x12,

    StepByStep = 0x13,

    Teachin_unknown = Unknown,
}
