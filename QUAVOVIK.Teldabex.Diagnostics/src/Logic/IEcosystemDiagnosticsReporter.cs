/*
 * Declares no members of its own, so implementers supply only what IDiagnosticsManager requires.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.Teldabex.Diagnostics.Logic;

public interface IEcosystemDiagnosticsReporter : IDiagnosticsManager
{
}
