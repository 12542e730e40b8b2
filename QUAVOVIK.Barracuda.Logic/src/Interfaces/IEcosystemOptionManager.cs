using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.Barracuda.Logic.Interfaces
{
    /// <summary>
    /// Option manager (countries, languages, units) talking to the ecosystem API
    /// </summary>
    public interface IEcosystemOptionManager : IOptionManager
    {
    }
}
