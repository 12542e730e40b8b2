using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.Barracuda.Diagnostics.Logic
{
    /// <summary>
    /// Diagnostics report manager talking to the ecosystem API
    /// </summary>
    public interface IEcosystemDiagnosticsReporter : IDiagnosticsManager
    {
    }
}
