/*
 * Declares reads of the sensor dump, either the whole dump with optional exclusions or the current
 * values of chosen parameters.
 */
using QUAVOVIK.Barracuda.Domain.Dump;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface IDumpFetcher
{
    Task<DumpReport> GetDump(List<UserParameter>? excludedUserParameters = default);

    Task<DumpData> GetCurrentDumpValue(UserParameter userParameter);

    Task<List<DumpData>> GetCurrentDumpValues(List<UserParameter> userParameters);
}
