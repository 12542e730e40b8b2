/*
 * Works out the size and position limits for a loop: width, depth, X and Y offsets, and global
 * width and depth bounds. Motion, presence and unlisted detection types use per-loop parameters
 * read from the dump cache. Protection combines the boom noise level with a batch of protection
 * commands. Computed metric limits are kept in a dictionary so later requests skip the fetch, and
 * CleanDataFromSensor empties it. GetRules converts a fresh copy of the result to the default unit
 * system each time, so cached entries stay metric.
 */
using QUAVOVIK.Barracuda.Domain.Command;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.Barracuda.Logic.Clean;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.Units;
using QUAVOVIK.MAUI.Communication.BLE.Common.Logic.MessageManagement.Report;
using MetroLog;

namespace QUAVOVIK.Barracuda.Logic.Loops
{
  public class LoopDimensionRulesFetcher : ILoopDimensionRulesFetcher, ISensorCleanable
  {
    /// <summary>
    /// Prefix for per-loop cache keys; the loop identification is appended after a dash.
    /// </summary>
    private const string DefaultLimitationsKey = "DefaultLimitations";
    private readonly ICommandFetcher _commandFetcher;
    private readonly IDumpDataCache _dumpDataCache;
    /// <summary>
    /// Holds metric, unconverted limits, keyed by "Protection" or by the DefaultLimitations key for
    /// each loop; filled lazily and emptied by CleanDataFromSensor.
    /// </summary>
    private readonly Dictionary<string, LoopLimitations> _rules;
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(LoopDimensionRulesFetcher));

    public LoopDimensionRulesFetcher(ICommandFetcher commandFetcher, IDumpDataCache dumpDataCache)
    {
      _commandFetcher = commandFetcher;
      _dumpDataCache = dumpDataCache;
      _rules = new Dictionary<string, LoopLimitations>();
      // Registering here lets the sensor data cleaner call CleanDataFromSensor, so limits cached
      // for one sensor are not reused after its data is cleaned.
      SensorDataCleaner.Register(this);
    }

    public async Task<LoopLimitations> GetRules(LoopIdentification loopIdentification, LoopDetectionType detectionType)
    {
      // Any detection type other than the three listed gets the per-loop default limits.
      // Protection ignores the loop identification, so every loop shares one protection entry.
      LoopLimitations limitations = detectionType switch
      {
        LoopDetectionType.Motion => await GetMotionRules(loopIdentification),
        LoopDetectionType.Presence => await GetPresenceRules(loopIdentification),
        LoopDetectionType.Protection => await GetProtectionRules(),
        _ => await GetDefaultLimitations(loopIdentification)
      };

      // Conversion builds a new object rather than changing the cached one, so repeated calls
      // never convert an already converted value.
      return ApplyMeasurementUnits(limitations);
    }

    public void CleanDataFromSensor()
    {
      _rules.Clear();
    }

    private async Task<LoopLimitations> GetMotionRules(LoopIdentification loopIdentification)
    {
      var dimensions = await GetDefaultLimitations(loopIdentification);
      _logger.Info($"Motion loop limits\n{dimensions}");
      return dimensions;
    }

    private async Task<LoopLimitations> GetPresenceRules(LoopIdentification loopIdentification)
    {
      var dimensions = await GetDefaultLimitations(loopIdentification);
      _logger.Info($"Presence loop limits\n{dimensions}");
      return dimensions;
    }

    private async Task<LoopLimitations> GetProtectionRules()
    {
      // The cache is checked first; only a successful command fetch is stored, so a cached entry
      // is never the fallback set below.
      if (_rules.TryGetValue(LoopDetectionType.Protection.ToString(), out var limitations))
        return limitations;

      var noiseLevel = await GetBoomDataFromDump();

      var protectionCommands = new List<CommandType>
      {
        CommandType.LoopProtectionMinWidth,
        CommandType.LoopProtectionMinDepth,
        CommandType.LoopProtectionMaxDepth,
        CommandType.LoopProtectionMinXOffset,
        CommandType.LoopProtectionMaxXOffset,
        CommandType.LoopProtectionYOffset
      };

      var protectionData = await _commandFetcher.GetMultiData(protectionCommands);

      // One non-success report among the six commands is enough to reject the whole batch.
      var protectionFailed = protectionData.Any(x => x.Value.Status is not MessageReportStatus.Success);

      // A missing noise-level minimum or a failed command returns hard-coded metric limits without
      // caching them, so the next call fetches again.
      if (noiseLevel?.MinValue == null || protectionFailed)
        return new LoopLimitations
        {
          GlobalMinWidthAllowed = 1500,
          GlobalMaxWidthAllowed = 7000,
          GlobalMinDepthAllowed = 250,
          GlobalMaxDepthAllowed = 1000,
          MinWidth = 1500,
          MaxWidth = 7000,
          MinDepth = 1000,
          MaxDepth = 2000,
          MinXOffset = -1000,
          MaxXOffset = -250,
          MinYOffset = 0,
          MaxYOffset = 0
        };

      // MinWidth comes from the boom noise level minimum. Both Y offset bounds read the same
      // LoopProtectionYOffset report, so the allowed Y range is a single value.
      limitations = new LoopLimitations
      {
        MinWidth = noiseLevel.MinValue!.Value,
        MaxWidth = MessageReportWithDataCaster.GetBoomLength(protectionData[CommandType.LoopProtectionMinWidth]).Result!.Value,
        MinDepth = MessageReportWithDataCaster.GetProtectionMinDepth(protectionData[CommandType.LoopProtectionMinDepth]).Result!.Value,
        MaxDepth = MessageReportWithDataCaster.GetProtectionMaxDepth(protectionData[CommandType.LoopProtectionMaxDepth]).Result!.Value,
        MinXOffset = MessageReportWithDataCaster.GetProtectionMinXOffset(protectionData[CommandType.LoopProtectionMinXOffset]).Result!.Value,
        MaxXOffset = MessageReportWithDataCaster.GetProtectionMaxXOffset(protectionData[CommandType.LoopProtectionMaxXOffset]).Result!.Value,
        MinYOffset = MessageReportWithDataCaster.GetProtectionYOffset(protectionData[CommandType.LoopProtectionYOffset]).Result!.Value,
        MaxYOffset = MessageReportWithDataCaster.GetProtectionYOffset(protectionData[CommandType.LoopProtectionYOffset]).Result!.Value
      };

      limitations.GlobalMinWidthAllowed = limitations.MinWidth;
      limitations.GlobalMaxWidthAllowed = MessageReportWithDataCaster.GetBoomLength(protectionData[CommandType.LoopProtectionMinWidth]).Result!.Value;
      // Global depth bounds are the X offset bounds negated and swapped. For example, MinXOffset
      // -1000 and MaxXOffset -250 give GlobalMinDepthAllowed 250 and GlobalMaxDepthAllowed 1000,
      // the same pair the fallback uses.
      limitations.GlobalMinDepthAllowed = -limitations.MaxXOffset;
      limitations.GlobalMaxDepthAllowed = -limitations.MinXOffset;

      _logger.Info($"Protection loop limits\n{limitations}");
      // Dictionary.Add throws on a duplicate key, so this line depends on the TryGetValue check
      // above having missed.
      _rules.Add(LoopDetectionType.Protection.ToString(), limitations);

      return _rules[LoopDetectionType.Protection.ToString()];
    }

    private async Task<LoopLimitations> GetDefaultLimitations(LoopIdentification loopIdentification)
    {
      // With the enum's ToString this gives keys such as "DefaultLimitations-Loop1", one cache
      // entry per loop.
      var cacheKey = DefaultLimitationsKey + "-" + loopIdentification;

      if (_rules.TryGetValue(cacheKey, out var limitations))
        return limitations;

      // The three dump reads are awaited one after another, not in parallel.
      var dimensions = await GetDimensionsFromDump(loopIdentification);
      var offsets = await GetOffsetsFromDump(loopIdentification);
      var noiseLevel = await GetBoomDataFromDump();

      // Each dump value that is missing falls back to its own constant, so a partly filled dump
      // still gives a complete set. Height feeds depth.
      limitations = new LoopLimitations
      {
        MinDepth = dimensions.height?.MinValue ?? 1000,
        MaxDepth = dimensions.height?.MaxValue ?? 7000,

        MinWidth = dimensions.width?.MinValue ?? 1500,
        MaxWidth = dimensions.width?.MaxValue ?? 7000,

        MinXOffset = offsets.x?.MinValue ?? -7000,
        MaxXOffset = offsets.x?.MaxValue ?? 4000,

        MinYOffset = offsets.y?.MinValue ?? 0,
        MaxYOffset = offsets.y?.MaxValue ?? 7000
      };

      // Global width bounds come from the boom noise level dump, not from the loop's own width
      // parameter.
      limitations.GlobalMinWidthAllowed = noiseLevel?.MinValue ?? 1500;
      limitations.GlobalMaxWidthAllowed = noiseLevel?.MaxValue ?? 7000;
      // Same negate-and-swap as for protection. With the fallback offsets -7000 and 4000, this
      // gives GlobalMinDepthAllowed -4000 and GlobalMaxDepthAllowed 7000.
      limitations.GlobalMinDepthAllowed = -limitations.MaxXOffset;
      limitations.GlobalMaxDepthAllowed = -limitations.MinXOffset;

      _rules.Add(cacheKey, limitations);

      return _rules[cacheKey];
    }

    /// <summary>
    /// Shared by protection and default limits; its minimum and maximum set the global width
    /// bounds.
    /// </summary>
    private async Task<DumpData?> GetBoomDataFromDump()
    {
      return await _dumpDataCache.GetDumpData(UserParameter.BoomNoiseLevel);
    }

    /// <summary>
    /// Returns height first, then width. A loop identification outside Loop1 to Loop3 has no switch
    /// arm, so the switch expression throws SwitchExpressionException.
    /// </summary>
    private async Task<(DumpData? height, DumpData? width)> GetDimensionsFromDump(LoopIdentification loopIdentification)
    {
      var width = await _dumpDataCache.GetDumpData(loopIdentification switch
      {
        LoopIdentification.Loop1 => UserParameter.Loop_1_DimensionWidth,
        LoopIdentification.Loop2 => UserParameter.Loop_2_DimensionWidth,
        LoopIdentification.Loop3 => UserParameter.Loop_3_DimensionWidth
      });

      var dimensions = await _dumpDataCache.GetDumpData(loopIdentification switch
      {
        LoopIdentification.Loop1 => UserParameter.Loop_1_DimensionHeight,
        LoopIdentification.Loop2 => UserParameter.Loop_2_DimensionHeight,
        LoopIdentification.Loop3 => UserParameter.Loop_3_DimensionHeight
      });

      return (dimensions, width);
    }

    /// <summary>
    /// X comes from the loop's earth offset parameter and Y from its tool offset parameter. Each
    /// may be null when the cache has no value, and callers then use their fallback constants.
    /// </summary>
    private async Task<(DumpData? x, DumpData? y)> GetOffsetsFromDump(LoopIdentification loopIdentification)
    {
      var xOffsetDump = await _dumpDataCache.GetDumpData(loopIdentification switch
      {
        LoopIdentification.Loop1 => UserParameter.Loop_1_EarthOffsetX,
        LoopIdentification.Loop2 => UserParameter.Loop_2_EarthOffsetX,
        LoopIdentification.Loop3 => UserParameter.Loop_3_EarthOffsetX
      });

      var yOffsetDump = await _dumpDataCache.GetDumpData(loopIdentification switch
      {
        LoopIdentification.Loop1 => UserParameter.Loop_1_ToolOffsetY,
        LoopIdentification.Loop2 => UserParameter.Loop_2_ToolOffsetY,
        LoopIdentification.Loop3 => UserParameter.Loop_3_ToolOffsetY
      });

      return (xOffsetDump, yOffsetDump);
    }

    /// <summary>
    /// Each field is converted from metric to UnitsSystem.Default through decimal. The four global
    /// bounds are cast back to float and the other fields to double.
    /// </summary>
    private LoopLimitations ApplyMeasurementUnits(LoopLimitations rawLimitations)
    {
      return new LoopLimitations
      {
        GlobalMinWidthAllowed = (float)(float)UnitsConverter.Convert((decimal)rawLimitations.GlobalMinWidthAllowed, UnitsSystem.Metric, UnitsSystem.Default, true),
        GlobalMaxWidthAllowed = (float)(float)UnitsConverter.Convert((decimal)rawLimitations.GlobalMaxWidthAllowed, UnitsSystem.Metric, UnitsSystem.Default, true),

        GlobalMinDepthAllowed = (float)(float)UnitsConverter.Convert((decimal)rawLimitations.GlobalMinDepthAllowed, UnitsSystem.Metric, UnitsSystem.Default, true),
        GlobalMaxDepthAllowed = (float)(float)UnitsConverter.Convert((decimal)rawLimitations.GlobalMaxDepthAllowed, UnitsSystem.Metric, UnitsSystem.Default, true),

        MinDepth = (double)UnitsConverter.Convert((decimal)rawLimitations.MinDepth, UnitsSystem.Metric, UnitsSystem.Default, true),
        MaxDepth = (double)UnitsConverter.Convert((decimal)rawLimitations.MaxDepth, UnitsSystem.Metric, UnitsSystem.Default, true),

        MinWidth = (double)UnitsConverter.Convert((decimal)rawLimitations.MinWidth, UnitsSystem.Metric, UnitsSystem.Default, true),
        MaxWidth = (double)UnitsConverter.Convert((decimal)rawLimitations.MaxWidth, UnitsSystem.Metric, UnitsSystem.Default, true),

        MinXOffset = (double)UnitsConverter.Convert((decimal)rawLimitations.MinXOffset, UnitsSystem.Metric, UnitsSystem.Default, true),
        MaxXOffset = (double)UnitsConverter.Convert((decimal)rawLimitations.MaxXOffset, UnitsSystem.Metric, UnitsSystem.Default, true),

        MinYOffset = (double)UnitsConverter.Convert((decimal)rawLimitations.MinYOffset, UnitsSystem.Metric, UnitsSystem.Default, true),
        MaxYOffset = (double)UnitsConverter.Convert((decimal)rawLimitations.MaxYOffset, UnitsSystem.Metric, UnitsSystem.Default, true)
      };
    }
  }
}
