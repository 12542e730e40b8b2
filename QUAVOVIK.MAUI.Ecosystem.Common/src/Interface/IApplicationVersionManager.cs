/*
 * A contract for checking the installed app version. The report's data carries store information.
 * Callers must also handle a null report.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface IApplicationVersionManager : IManagerBase
    {
        Task<CalvinixReportWithData<ApplicationStoreReport>?> CheckAppVersion(ApplicationVersionCheckRequest applicationVersionCheckRequest);
    }
}
