namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report
{
    /// <summary>
    /// Status of a message report
    /// </summary>
    public enum MessageReportStatus
    {
        /// <summary>
        /// Status is unknow, not updated
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Report success
        /// </summary>
        Success = 1,

        /// <summary>
        /// Report is waiting for a confirmation of receveid message
        /// </summary>
        WaitingConfirmation = 2,

        /// <summary>
        /// Report have an error
        /// </summary>
        Error = 10,

        /// <summary>
        /// Sub System is disabled in USER_PARAMETERS
        /// </summary>
        DisabledInUserParameter = 11
    }
}
