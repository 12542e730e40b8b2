/*
 * Extends CalvinixReport with a payload of any type T.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;

public class CalvinixReportWithData<T> : CalvinixReport
{
    public T Data { get; set; }
}
