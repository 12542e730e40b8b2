/*
 * Status codes for server reports. Unknown is 0, Success is 1, then the codes jump to 10–17 and
 * 98–100. The aliases map many outside spellings onto those values.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report
{
    public enum CalvinixReportStatus
    {
        Unknown,
        Success,
        AcceptedButNotCompleted,
        /// <summary>
        /// Explicit numbers fix the wire values, so existing members must not be renumbered.
        /// </summary>
        Timeout = 10,
        Unauthorized = 11,
        NotAllowed = 12,
        InvalidParameters = 13,
        NotFound = 14,
        AlreadyExists = 15,
        CannotExecute = 98,
        UnknownError = 99,
        InternalServerError = 100,
        /// <summary>
        /// Although it is declared after InternalServerError, Redirection takes 16, between
        /// AlreadyExists (15) and CannotExecute (98).
        /// </summary>
        Redirection = 16,
        Precondition_Failed = 17,

        // Names the callers use for the values above
        Ok = Success,
        OK = Success,
        SUCCESS = Success,
        Succeeded = Success,
        Successful = Success,
        Created = Success,
        RequestSuccess = Success,
        SUCCEEDED_TOTALLY = Success,
        /// <summary>
        /// NO_CONTENT shares 0 with Unknown, so an empty response cannot be told apart from an
        /// unset status.
        /// </summary>
        NO_CONTENT = Unknown,
        NO_INTERNET = CannotExecute,
        ConnectionConstraint = CannotExecute,
        EmailAlreadyUsed = AlreadyExists,
        FailedByDuplicatedEmail = AlreadyExists,
        InvalidHandshakeCode = InvalidParameters,
        DbSchemaConstraint = InvalidParameters,
        Exception = InternalServerError
    }
}
