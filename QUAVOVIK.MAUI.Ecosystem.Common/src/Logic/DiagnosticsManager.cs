/*
 * Sends a diagnostics report to the backend as multipart form data built by DiagnosticsConverter.
 * The response is typed as a list of per-report statuses, but only the HTTP outcome becomes the
 * returned report's status, and the list is dropped.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Converters;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic;

public abstract class DiagnosticsManager : ManagerBase, IDiagnosticsManager
{
    public DiagnosticsManager(string apiUrl) : base(apiUrl)
    {
    }

    public async Task<CalvinixReport> SendReport(DiagnosticsReport report)
    {
        // A guard failure returns before the form data is built.
        if (!CanExecute())
        {
            return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);
        }

        var restResponse =
            await RestCommunicator.PostFormData<List<DiagnosticsReportStatus>>("v2/application/report/send",
                DiagnosticsConverter.GetFormData(report));

        return new CalvinixReport
        {
            Status = GetStatus(restResponse)
        };
    }
}
