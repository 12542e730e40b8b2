/*
 * Stands in for the dump fetcher with canned results. GetDump returns a successful report holding
 * a single SensorSensitivity entry with current value 13. GetCurrentDumpValue yields null, and
 * GetCurrentDumpValues returns that same single entry. No argument is read, so exclusions and
 * requested parameters never change the output.
 */
using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Dump.Logic.Mock
{
    public class DumpFetcherMock : IDumpFetcher
    {
        public Task<DumpReport> GetDump(List<UserParameter>? excludedUserParameters = null)
        {
            return Task.FromResult(new DumpReport
            {
                Success = true,
                Dump = new List<DumpData>
                {
                    new DumpData
                    {
                        // Fields not set keep their defaults: check type NoCheck, data type
                        // Unsigned8, and null limits, enabled values and preset.
                        UserParameter = UserParameter.SensorSensitivity,
                        ParamId = 1,
                        IsEnabled = true,
                        IsSafety = false,
                        IsPending = false,
                        CurrentValue = 13,
                    }
                }
            });
        }

        public Task<DumpData?> GetCurrentDumpValue(UserParameter userParameter)
        {
            // Callers get null for every parameter, so they must handle a missing entry.
            return Task.FromResult<DumpData?>(null);
        }

        public Task<List<DumpData>> GetCurrentDumpValues(List<UserParameter> userParameters)
        {
            // One entry comes back even for an empty or null list, because the list is never read.
            return Task.FromResult(new List<DumpData>
                                   {
                                       new DumpData
                                       {
                                           UserParameter = UserParameter.SensorSensitivity,
                                           ParamId = 1,
                                           IsEnabled = true,
                                           IsSafety = false,
                                           IsPending = false,
                                           CurrentValue = 13,
                                       }
                                   }
                                  );
        }
    }
}
