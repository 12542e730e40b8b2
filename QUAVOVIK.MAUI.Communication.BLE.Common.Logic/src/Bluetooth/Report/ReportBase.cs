namespace QUAVOVIK.MAUI.Communication.BLE.Common.Logic.Bluetooth.Report
{
    /// <summary>
    /// Provides a base class for reports containing the basic state of an operation
    /// </summary>
    public class ReportBase
    {
        /// <summary>
        /// Define if the opration is a success or not
        /// </summary>
        public bool Success { get; set; } = false;

        /// <summary>
        /// Error message when operation not a success
        /// </summary>
        public string? ErrorMessage { get; set; }
    }
}
