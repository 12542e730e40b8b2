/*
 * Report base that holds only a status; CalvinixReportWithData adds a payload.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;

public class CalvinixReport
{
    public CalvinixReportStatus Status { get; set; }
}
