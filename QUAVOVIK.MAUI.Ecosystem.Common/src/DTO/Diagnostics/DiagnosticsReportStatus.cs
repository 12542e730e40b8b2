/*
 * Lists the outcomes of sending a diagnostics report. Success is 0, so it is also the value of a
 * default instance.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Diagnostics
{
    internal enum DiagnosticsReportStatus
    {
        Success,
        UnableSendToSupport,
        UnableSendToCustomer,
        UnableSendAckToInstaller,
        SupportEmailInvalid,
        CustomerEmailInvalid,
        InstallerEmailInvalid,
        EventLogEmpty,
        ErrorSendingToSupport,
        ErrorSendingToCustomer,
        ErrorSendingToInstaller,
        EventLogProcessingError
    }
}
