/*
 * Fetches support zone information from the API, either the single zone for one ISO country code
 * or a list of zones that can be filtered by code. Both methods check CanExecute before sending a
 * GET. They then pair a status derived from the response with data mapped through
 * SupportZoneConverter.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Converters;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic
{
  public abstract class SupportZoneManager(string apiUrl) : ManagerBase(apiUrl), ISupportZoneManager
  {
    public async Task<CalvinixReportWithData<SupportZoneInfo>> GetSupportZoneInfo(string countryCodeIso)
    {
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<SupportZoneInfo>>(CalvinixReportStatus.CannotExecute);

      // The DTO is requested as nullable and response.Data is handed to the converter as it is, so
      // the converter receives null whenever response.Data is null.
      var response = await RestCommunicator.Get<SupportZoneInfoDTO?>($"v2/support/zone?isocode={countryCodeIso}");
      var report = new CalvinixReportWithData<SupportZoneInfo>
      {
        Status = GetStatus<SupportZoneInfoDTO?>(response),
        Data = SupportZoneConverter.Convert(response.Data)
      };
      return report;
    }

    public async Task<CalvinixReportWithData<List<SupportZoneInfo>>> GetSupportZones(string? countryCodeIso = null)
    {
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<List<SupportZoneInfo>>>(CalvinixReportStatus.CannotExecute);

      // A null, empty or whitespace code leaves out the filter; for example, "FR" yields
      // v2/support/zones?isocode=FR.
      var url = string.IsNullOrWhiteSpace(countryCodeIso) ? "v2/support/zones" : $"v2/support/zones?isocode={countryCodeIso}";
      var response = await RestCommunicator.Get<List<SupportZoneInfoDTO>>(url);
      var report = new CalvinixReportWithData<List<SupportZoneInfo>>
      {
        Status = GetStatus<List<SupportZoneInfoDTO>>(response),
        Data = response.Data?.Select(SupportZoneConverter.Convert).ToList()
      };
      return report;
    }
  }
}
