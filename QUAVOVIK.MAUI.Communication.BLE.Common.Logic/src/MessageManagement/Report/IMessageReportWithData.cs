namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report
{
    /// <summary>
    /// Define the interface for a message response with data
    /// </summary>
    public interface IMessageReportWithData
    {
        /// <summary>
        /// Status of the command response
        /// </summary>
        MessageReportStatus Status { get; set; }
    }
}
