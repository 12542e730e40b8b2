/*
 * A contract that returns support zone contact details for one country, or for all countries.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface ISupportZoneManager : IManagerBase
    {
        Task<CalvinixReportWithData<SupportZoneInfo?>?> GetSupportZoneInfo(string countryCodeIso);
        /// <summary>
        /// A null country code is allowed here. The list itself may also come back null.
        /// </summary>
        Task<CalvinixReportWithData<List<SupportZoneInfo>?>?> GetSupportZones(string? countryCodeIso = null);
    }
}
