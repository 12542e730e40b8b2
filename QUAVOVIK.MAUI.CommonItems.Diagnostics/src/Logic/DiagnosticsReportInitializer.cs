using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.CommonItems.Diagnostics.Logic
{
    public interface IDiagnosticsReportSender
    {
        /// <summary>
        /// Sends a diagnostic report with captured photos, notes, and parameters to a specified email address.
        /// </summary>
        Task<(bool IsSuccess, string ErrorMessage)> SendReport(Domain.DiagnosticDataParameters dataParameters, bool installerReport = false);
    }

    public interface IDiagnosticsReportInitializer
    {
        /// <summary>
        /// Retrieve the sensor name based on the communication type.
        /// </summary>
        Task<string> GetSensorName();

        /// <summary>
        /// Retrieve the TS's email based on the communication type.
        /// </summary>
        Task<string> GetTechnicalSupportMail();
    }
}
