/*
 * Declares a per-UserParameter store of dump data, which must be initialized first. Every getter
 * takes a force flag, which defaults to false.
 */
using QUAVOVIK.Barracuda.Domain.Dump;

namespace QUAVOVIK.Barracuda.Logic.Interfaces;

public interface IDumpDataCache
{
    Task<bool> Initialize();
    Task<DumpData> GetDumpData(UserParameter userParameter, bool force = false);
    Task<List<DumpData>> GetDumpData(List<UserParameter> userParameters, bool force = false);
    Task<bool> IsParamEnabled(UserParameter userParameter, bool force = false);
    Task<List<T>> GetValidEnumValuesFromDumpData<T>(UserParameter userParameter, bool force = false) where T : Enum;
}
