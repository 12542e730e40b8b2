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
        DisabledInUserParameter = 11,

        /// <summary>
        /// Written value waits for the user's safety confirmation
        /// </summary>
        WaitingSafetyConfirmation = 3,

        /// <summary>
        /// Value refused before being sent
        /// </summary>
        ValueNotValid = 12,

        Ok = Success,
        OK = Success,
        SUCCESS = Success,
        Succeeded = Success,
        Successful = Success,
        MessageReportSuccess = Success,
        DataOk = Success,
        Done = Success,
        Complete = Success,
        Completed = Success,
        GoodCompletion = Success,
        CommandExecuted = Success,

        Failed = Error,
        Unsuccessful = Error,
        UnkownError = Error,
        Rejected = Error,
        UnknownCommand = Error,
        KO_NoAckFromSensor = Error,

        ErrorWithDynamicDumpResults = WaitingSafetyConfirmation
    }
}
