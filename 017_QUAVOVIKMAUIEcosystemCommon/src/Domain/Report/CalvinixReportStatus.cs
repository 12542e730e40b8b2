namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report
{
    public enum CalvinixReportStatus
    {
        Unknown,
        Success,
        AcceptedButNotCompleted,
        Timeout = 10,
        Unauthorized = 11,
        NotAllowed = 12,
        InvalidParameters = 13,
        NotFound = 14,
        AlreadyExists = 15,
        CannotExecute = 98,
        UnknownError = 99,
        InternalServerError = 100
    }
}
