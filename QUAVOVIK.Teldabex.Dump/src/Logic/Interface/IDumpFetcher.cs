/*
 * Reads dump entries, either as a full dump that can skip listed parameters or as current values
 * for one or several parameters.
 */
using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Dump.Logic.Interface
{
    public interface IDumpFetcher
    {
        Task<DumpReport> GetDump(List<UserParameter> excludedUserParameters = null);
        Task<DumpData> GetCurrentDumpValue(UserParameter userParameter);
        Task<List<DumpData>> GetCurrentDumpValues(List<UserParameter> userParameters);
    }
}
