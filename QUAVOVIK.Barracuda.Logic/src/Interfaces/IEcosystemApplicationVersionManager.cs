using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.Barracuda.Logic.Interfaces
{
    /// <summary>
    /// Application version manager talking to the ecosystem API
    /// </summary>
    public interface IEcosystemApplicationVersionManager : IApplicationVersionManager
    {
    }
}
