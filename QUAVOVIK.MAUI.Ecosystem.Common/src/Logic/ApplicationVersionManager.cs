/*
 * Asks the backend whether an application version is up to date. The request object builds its own
 * GET URI, and the ManagerBase communicator sends it. The generic GetReport then maps the returned
 * DTO to a domain ApplicationStoreReport and turns the HTTP outcome into a report status.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Converters;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic;

public abstract class ApplicationVersionManager : ManagerBase, IApplicationVersionManager
{
    protected ApplicationVersionManager(string apiUrl) : base(apiUrl)
    {
    }

    public async Task<CalvinixReportWithData<ApplicationStoreReport>> CheckAppVersion(ApplicationVersionCheckRequest applicationVersionCheckRequest)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<ApplicationStoreReport>>(CalvinixReportStatus.CannotExecute);
        }
        var result = await RestCommunicator.Get<ApplicationStoreReportDTO>(applicationVersionCheckRequest.ToUri("v2/checkAppVersion"));

        return GetReport<ApplicationStoreReportDTO, ApplicationStoreReport>(result);
    }
}
