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
    
    Error = 0xFF
}
