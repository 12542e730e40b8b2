/*
 * A contract that returns the lookup lists for countries, languages and unit systems.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface IOptionManager : IManagerBase
    {
        Task<CalvinixReportWithData<List<Country>>?> GetCountries();
        Task<CalvinixReportWithData<List<Language>>?> GetLanguages();
        Task<CalvinixReportWithData<List<UnitSystem>>?> GetSystemUnits();
    }
}
