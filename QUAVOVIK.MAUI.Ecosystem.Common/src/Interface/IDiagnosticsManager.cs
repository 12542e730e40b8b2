/*
 * A contract for sending a diagnostics report. It does not extend IManagerBase, so it has no
 * SetUserToken.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Notification;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Diagnostics;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface IDiagnosticsManager
    {
        Task<CalvinixReport?> SendReport(DiagnosticsReport report);
    }
}
