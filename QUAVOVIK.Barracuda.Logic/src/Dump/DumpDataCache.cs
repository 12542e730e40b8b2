/*
 * Keeps a thread-safe, in-memory map from UserParameter to its latest DumpData. Initialize fills
 * it in bulk, and the lookup methods fill it one entry at a time through IDumpFetcher. Every
 * lookup returns the cached entry unless the entry is missing or force is true. In that case it
 * asks the fetcher and stores what comes back, overwriting any older entry. Initialize clears the
 * map first, so calling it again discards earlier reads.
 */
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.User;
using MetroLog;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace QUAVOVIK.Barracuda.Logic.Dump;

public class DumpDataCache : IDumpDataCache
{
    private readonly IDumpFetcher _dumpFetcher;
    /// <summary>
    /// One entry per parameter, replaced on every successful fetch by any of the methods below.
    /// </summary>
    private readonly ConcurrentDictionary<UserParameter, DumpData> _cache;
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(DumpDataCache));

    public DumpDataCache(IDumpFetcher dumpFetcher)
    {
        _dumpFetcher = dumpFetcher;
        _cache = new ConcurrentDictionary<UserParameter, DumpData>();
    }

    /// <summary>
    /// Returns false only when the bulk fetch returns null. On firmware below 42 it returns true
    /// with an empty cache, so later lookups fall back to per-parameter fetches.
    /// </summary>
    public async Task<bool> Initialize()
    {
        if(_cache.Count > 0)
        {
            _cache.Clear();
        }

        // Cant read param only for firmware up to 4.2
        if(AppSessionContext.CurrentFirmwareVersion < 42)
        {
            return true;
        }

        var watcher = new Stopwatch();
        watcher.Start();

        // Founctionnal dump, exclude IHM parameters
        var dumpableParameters = Enum.GetValues<UserParameter>().Where(x => (int)x <= 100).ToList();

        // Makes one bulk request for every UserParameter value up to 100. Entries are keyed by the
        // parameter carried in each returned record, not by position in the request.
        var dumps = await _dumpFetcher.GetCurrentDumpValues(dumpableParameters);
        if(dumps == null)
        {
            return false;
        }

        dumps.ForEach(x => _cache.AddOrUpdate(x.UserParameter, x, (_, _) => x));

        watcher.Stop();

        _logger.Info($"DumpDataCache initialized in {watcher.ElapsedMilliseconds} ms");

        return true;
    }


    /// <summary>
    /// force bypasses the cached entry, but the fresh result is still stored. A failed fetch
    /// returns null and leaves any older entry in place.
    /// </summary>
    public async Task<DumpData> GetDumpData(UserParameter userParameter, bool force = false)
    {
        if (_cache.TryGetValue(userParameter, out var cachedData) && !force)
        {
            return cachedData;
        }

        var dataFromSensor = await GetDataFromSensor(userParameter);
        if (dataFromSensor == null)
        {
            return null;
        }

        _cache.AddOrUpdate(userParameter, dataFromSensor, (_, _) => dataFromSensor);

        return dataFromSensor;
    }

    /// <summary>
    /// Cached hits come first in input order, followed by the fetched ones in the order the fetcher
    /// returns them, so the result order can differ from userParameters. Example: with A cached and
    /// B, C missing, the result is A, then B and C.
    /// </summary>
    public async Task<List<DumpData>> GetDumpData(List<UserParameter> userParameters, bool force = false)
    {
        var dumps = new List<DumpData>();
        var parameterNotDumped = new List<UserParameter>();
        foreach (var item in userParameters)
        {
            if(_cache.TryGetValue(item, out var cachedData) && !force)
            {
                dumps.Add(cachedData);
                continue;
            }

            parameterNotDumped.Add(item);
        }

        if(parameterNotDumped.Count == 0)
        {
            return dumps;
        }


        var dumpDatas = await _dumpFetcher.GetCurrentDumpValues(parameterNotDumped);

        // A failed bulk fetch returns an empty list, including for parameters already found in the
        // cache above.
        if (dumpDatas == null)
        {
            return [];
        }

        dumpDatas.ForEach(x => _cache.AddOrUpdate(x.UserParameter, x, (_, _) => x));

        dumps.AddRange(dumpDatas);

        return dumps;
    }

    /// <summary>
    /// Follows the same cache-or-fetch path as GetDumpData, then turns the EnabledValues bit mask
    /// into enum members. A failed fetch gives an empty list.
    /// </summary>
    public async Task<List<T>> GetValidEnumValuesFromDumpData<T>(UserParameter userParameter, bool force = false) where T : Enum
    {
        if (_cache.TryGetValue(userParameter, out var cachedData) && !force)
        {
            return GetValidEnumValues<T>(cachedData.EnabledValues);
        }

        var dataFromSensor = await GetDataFromSensor(userParameter);
        if (dataFromSensor == null)
        {
            return [];
        }

        _cache.AddOrUpdate(userParameter, dataFromSensor, (_, _) => dataFromSensor);

        return GetValidEnumValues<T>(dataFromSensor.EnabledValues);
    }

    /// <summary>
    /// Returns false both when the parameter is disabled and when it could not be fetched.
    /// </summary>
    public async Task<bool> IsParamEnabled(UserParameter userParameter, bool force = false)
    {
        if (_cache.TryGetValue(userParameter, out var cachedData) && !force)
        {
            return cachedData.IsEnabled;
        }

        var dataFromSensor = await GetDataFromSensor(userParameter);
        if (dataFromSensor == null)
        {
            return false;
        }

        _cache.AddOrUpdate(userParameter, dataFromSensor, (_, _) => dataFromSensor);

        return dataFromSensor.IsEnabled;
    }

    /// <summary>
    /// Each enum member's numeric value is a bit position in mask. Example: mask 10 (binary 1010)
    /// with members 0 to 3 yields members 1 and 3. A null mask gives an empty list.
    /// </summary>
    private List<T> GetValidEnumValues<T>(int? mask) where T : Enum
    {
        if (!mask.HasValue)
        {
            return [];
        }

        var validValues = new List<T>();
        // Distinct keeps enum members that share one numeric value from being added twice.
        foreach (T enumValue in Enum.GetValues(typeof(T)).Cast<T>().Distinct())
        {
            int bitPosition = Convert.ToInt32(enumValue);
            int bitValue = 1 << bitPosition;

            if ((mask & bitValue) != 0)
                validValues.Add(enumValue);
        }

        return validValues;
    }

    private async Task<DumpData> GetDataFromSensor(UserParameter userParameter)
    {
        return await _dumpFetcher.GetCurrentDumpValue(userParameter);
    }
}
