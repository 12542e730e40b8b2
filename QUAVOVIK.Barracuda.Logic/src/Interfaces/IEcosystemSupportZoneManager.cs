using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.Barracuda.Logic.Interfaces
{
    /// <summary>
    /// Support zone manager talking to the ecosystem API
    /// </summary>
    public interface IEcosystemSupportZoneManager : ISupportZoneManager
    {
    }
}
