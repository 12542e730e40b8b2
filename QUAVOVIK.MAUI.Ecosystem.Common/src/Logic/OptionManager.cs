/*
 * Loads reference lists of countries, languages and unit systems from the API and converts them
 * into domain objects. Every method follows the same sequence: check CanExecute, send a GET to a
 * versioned route, derive the report status from the response, and map each DTO through
 * DataConverterFromDTO. The class is abstract and receives the API base address only to hand it to
 * ManagerBase.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.MAUI.Ecosystem.Common.Converters;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic
{
  public abstract class OptionManager : ManagerBase, IOptionManager
  {
    protected OptionManager(string apiUrl) : base(apiUrl) { }

    /// <summary>
    /// Get the countries
    /// </summary>
    public async Task<CalvinixReportWithData<List<Country>>> GetCountries()
    {
      // When CanExecute returns false, no request is made and the caller gets a report built for
      // CannotExecute status.
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<List<Country>>>(CalvinixReportStatus.CannotExecute);

      // Countries use the v2 route, while languages and unit systems use v1.
      var response = await RestCommunicator.Get<List<CountryDTO>>("v2/countries");
      // Status and Data are set independently. A null response.Data leaves Data null rather than
      // giving an empty list, whatever the status is.
      var report = new CalvinixReportWithData<List<Country>>
      {
        Status = GetStatus<List<CountryDTO>>(response),
        Data = response.Data?.Select(DataConverterFromDTO.Convert).ToList()
      };
      return report;
    }

    /// <summary>
    /// Get the languages
    /// </summary>
    public async Task<CalvinixReportWithData<List<Language>>> GetLanguages()
    {
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<List<Language>>>(CalvinixReportStatus.CannotExecute);

      var response = await RestCommunicator.Get<List<LanguageDTO>>("v1/languages");
      var report = new CalvinixReportWithData<List<Language>>
      {
        Status = GetStatus<List<LanguageDTO>>(response),
        Data = response.Data?.Select(DataConverterFromDTO.Convert).ToList()
      };
      return report;
    }

    public async Task<CalvinixReportWithData<List<UnitSystem>>> GetSystemUnits()
    {
      if (!CanExecute())
        return GetReport<CalvinixReportWithData<List<UnitSystem>>>(CalvinixReportStatus.CannotExecute);

      var response = await RestCommunicator.Get<List<UnitSystemDTO>>("v1/units");
      var report = new CalvinixReportWithData<List<UnitSystem>>
      {
        Status = GetStatus<List<UnitSystemDTO>>(response),
        Data = response.Data?.Select(DataConverterFromDTO.Convert).ToList()
      };
      return report;
    }
  }
}
