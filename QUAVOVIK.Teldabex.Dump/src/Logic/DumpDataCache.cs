/*
 * Keeps one DumpData record per UserParameter in a concurrent dictionary so callers can ask for a
 * parameter's state without always querying the device. Initialize empties the dictionary and, on
 * recent enough firmware, bulk-loads every parameter numbered up to 100 with one multi-value
 * fetch. Every lookup serves the stored record unless force is set or nothing is stored. In that
 * case it asks the fetcher, for one parameter or a batch, and stores the answer. A failed fetch
 * stores nothing, so the next lookup for that parameter asks the fetcher again.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using QUAVOVIK.Teldabex.Domain.Dump;
using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using MetroLog;

namespace QUAVOVIK.Teldabex.Dump.Logic;

public class DumpDataCache : IDumpDataCache
{
    private readonly IDumpFetcher _dumpFetcher;
    /// <summary>
    /// Entries are added or overwritten on each successful fetch and are removed only by
    /// Initialize.
    /// </summary>
    private readonly ConcurrentDictionary<UserParameter, DumpData> _cache;
    
    private readonly ILogger _logger = LoggerFactory.GetLogger("DumpDataCache");

    public DumpDataCache(IDumpFetcher dumpFetcher)
    {
        _dumpFetcher = dumpFetcher;
        _cache = [];
    }
    
    public async Task<bool> Initialize(ushort? currentFirmwareVersion)
    {
        // Clearing first means a second Initialize starts empty, so records loaded earlier don't
        // outlive a firmware check that now skips the bulk load.
        if(_cache.Count > 0)
        {
            _cache.Clear();
        }
        // A missing or lower firmware version still counts as success. The dictionary stays empty
        // and every lookup then goes straight to the fetcher.
        if(!currentFirmwareVersion.HasValue || currentFirmwareVersion < 95)
        {
            return true;
        }
        var watcher = new Stopwatch();
        watcher.Start();

        // Same id range that DumpFetcher.GetDump walks.
        var userParams = Enum.GetValues<UserParameter>()
            .Where(x => (int)x <= 100)
            .ToList();

        if (userParams.Count == 0)
        {
            return true;
        }
        
        var dataFetched = await _dumpFetcher.GetCurrentDumpValues(userParams);
        // A failed bulk fetch leaves the dictionary empty, because it was cleared above.
        if (dataFetched == null)
        {
            _logger.Info("Cannot load dump data");
            return false;
        }
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("\nDumpDataCache initialized with the following values: ");
        // Records are keyed by the id decoded from each record, not by the requested list. If an
        // id comes back twice, the last record wins.
        dataFetched.ForEach(x =>
        {
            _cache.AddOrUpdate(x.UserParameter, x, (y, z) => x);
            stringBuilder.AppendLine($"[{(int)x.UserParameter}] {x.UserParameter.ToString()} - Enabled [{x.IsEnabled}] - Safety [{x.IsSafety}]");
        });
        
        watcher.Stop();
        stringBuilder.AppendLine($"-> DumpDataCache initialized in {watcher.ElapsedMilliseconds} ms");

        _logger.Info(stringBuilder.ToString());
        
        return true;
    }

    public async Task<DumpData?> GetDumpData(UserParameter userParameter, bool force = false)
    {
        if (_cache.TryGetValue(userParameter, out var dump) && !force)
        {
            return dump;
        }
        
        var dataFromSensor = await GetDataFromSensor(userParameter);
        if (dataFromSensor == null) return null;
        _cache.AddOrUpdate(userParameter, dataFromSensor, (x, y) => dataFromSensor);
        return dataFromSensor;
    }
    
    /// <summary>
    /// Cached hits come first, then fetched records in the fetcher's order. For a request [A, B, C]
    /// with only B cached, the result is [B, A, C]. With force set, every parameter is fetched.
    /// </summary>
    public async Task<List<DumpData>> GetDumpData(List<UserParameter> userParameters, bool force = false)
    {
        var response = new List<DumpData>();
        var unknown = new List<UserParameter>();
        
        foreach (var userParam in userParameters)
        {
            if (_cache.TryGetValue(userParam, out var info) && !force)
            {
                response.Add(info);
            }
            else
            {
                unknown.Add(userParam);
            }
        }

        if (unknown.Count == 0)
        {
            return response;
        }

        var dataFromSensor = await _dumpFetcher.GetCurrentDumpValues(unknown);
        // A failed fetch yields an empty list, and the cached hits already collected are discarded
        // as well.
        if (dataFromSensor == null) return [];

        dataFromSensor.ForEach(x =>
        {
            _cache.AddOrUpdate(x.UserParameter, x, (y, z) => x);
        });
        response.AddRange(dataFromSensor);
        return response;
    }

    /// <summary>
    /// Returns an empty list when the fetch fails or the record has no EnabledValues mask.
    /// </summary>
    public async Task<List<T>> GetValidEnumValuesFromDumpData<T>(UserParameter userParameter, bool force = false) where T : Enum
    {
        if (_cache.TryGetValue(userParameter, out var dump) && !force)
        {
            return GetValidEnumValues<T>(dump.EnabledValues);
        }
        
        var dataFromSensor = await GetDataFromSensor(userParameter);
        if (dataFromSensor == null) return [];
        _cache.AddOrUpdate(userParameter, dataFromSensor, (x, y) => dataFromSensor);
        return GetValidEnumValues<T>(dataFromSensor.EnabledValues);
    }
    
    /// <summary>
    /// A failed fetch returns false, which looks the same to the caller as a disabled parameter.
    /// IsSafety below behaves the same way.
    /// </summary>
    public async Task<bool> IsParamEnabled(UserParameter userParameter, bool force = false)
    {
        if (_cache.TryGetValue(userParameter, out var dump) && !force)
        {
            return dump.IsEnabled;
        }
        
        var dataFromSensor = await GetDataFromSensor(userParameter);
        if (dataFromSensor == null) return false;
        _cache.AddOrUpdate(userParameter, dataFromSensor, (x, y) => dataFromSensor);
        return dataFromSensor.IsEnabled;
    }
    
    public async Task<bool> IsSafety(UserParameter userParameter, bool force = false)
    {
        if (_cache.TryGetValue(userParameter, out var dump) && !force)
        {
            return dump.IsSafety;
        }
        
        var dataFromSensor = await GetDataFromSensor(userParameter);
        if (dataFromSensor == null) return false;
        _cache.AddOrUpdate(userParameter, dataFromSensor, (x, y) => dataFromSensor);
        return dataFromSensor.IsSafety;
    }

    /// <summary>
    /// Each enum value whose numeric value n has bit n set in the mask is kept. With mask 5 (binary
    /// 101) and values 0, 1 and 2, the result is [0, 2].
    /// </summary>
    private List<T> GetValidEnumValues<T>(int? mask) where T : Enum
    {
        if (!mask.HasValue)
        {
            return [];
        }
        
        var availableValues = new List<T>();
        foreach (var enumValue in Enum.GetValues(typeof(T)).Cast<object>().Distinct()) // spellings sharing a value count once
        {
            var enumIndex = Convert.ToInt32(enumValue);
            if ((mask.Value & (1 << enumIndex)) != 0)
            {
                availableValues.Add((T)enumValue);
            }
        }

        return availableValues;
    }
   
    private async Task<DumpData?> GetDataFromSensor(UserParameter userParameter)
    {
        return await _dumpFetcher.GetCurrentDumpValue(userParameter);
    }
}
