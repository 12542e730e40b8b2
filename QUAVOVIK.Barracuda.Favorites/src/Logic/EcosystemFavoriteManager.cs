/*
 * Builds favorites from a device parameter dump and keeps local and online favorites aligned.
 * CreateNewPreset fetches a dump without the excluded parameters, turns its non-empty entries into
 * a preset keyed by parameter number, and sends it through the base class's CreatePresetAsync.
 * SynchronizeLocalAndOnlineFavorite uploads offline favorites that are missing online, swaps each
 * local copy for the created one, then stores locally the online favorites not yet held. Both
 * services are taken from the static resolver in the constructor, so they must be registered
 * before this manager is first resolved.
 */
using System.Collections.Immutable;
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.Logic.User;
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using MetroLog;

namespace QUAVOVIK.Barracuda.Favorites.Logic;

/// <inheritdoc cref="IEcosystemFavoriteManager" />
public class EcosystemFavoriteManager : FavoriteManager, IEcosystemFavoriteManager
{
    private readonly ILocalFavoriteManager _localFavoriteManager;
    private readonly ILogger _logger = LoggerFactory.GetLogger(nameof(EcosystemFavoriteManager));
    private readonly IDumpFetcher _dumpFetcher;

    /// <inheritdoc cref="EcosystemFavoriteManager" />
    public EcosystemFavoriteManager(string apiUrl) : base(apiUrl)
    {
        // The factory registration passes only the URL, so the other services come from the
        // resolver; as a singleton, this manager keeps the transient local manager it gets here
        // for its whole life.
        _dumpFetcher = DependencyResolver.Resolve<IDumpFetcher>();
        _localFavoriteManager = DependencyResolver.Resolve<ILocalFavoriteManager>();
    }

    /// <inheritdoc cref="IEcosystemFavoriteManager.CreateNewPreset" />
    public async Task<bool> CreateNewPreset(string name)
    {
        try
        {
            var dump = await _dumpFetcher.GetDump(GetExcludedUserParametersForFavorite());
            
            // A null dump and a failed fetch both give false, and nothing is sent.
            if (dump is not { Success: true })
                return false;
            
            // Entries marked Empty are dropped, and each key is the parameter's integer value, so
            // a parameter with value 12 and current value 3 becomes 12 -> "3"; a parameter listed
            // twice in the dump makes ToDictionary throw, which the catch turns into false.
            var favorite = new Favorite
            {
                Name = name,
                FirmwareVersion = AppSessionContext.CurrentFirmwareVersion.ToString(),
                FavoriteValues = dump.Dump.Where(x => x.DumpDataCheckType != DumpDataCheckType.Empty).ToDictionary(dumpData => (int)dumpData.UserParameter, dumpData => dumpData.CurrentValue.ToString()),
                Preset = true
            };

            var report = await CreatePresetAsync(favorite);

            // Only Created counts as success; any other status gives false.
            return report.Status == CalvinixReportStatus.Created;
        }
        catch (Exception e)
        {
            _logger.Error($"Failed to create favorite preset : {e.Message}");
            return false;
        }
    }

    /// <inheritdoc cref="IEcosystemFavoriteManager.SynchronizeLocalAndOnlineFavorite" />
    public async Task<List<Favorite>> SynchronizeLocalAndOnlineFavorite(List<Favorite> offlineFavorites, List<Favorite> onlineFavorites)
    {
        _logger.Debug($"Synchronizing local and online favorites --  offlineFavorites({offlineFavorites.Count}) / onlineFavorites({onlineFavorites.Count}) ");
      
        var favoriteList = new List<Favorite>();

        foreach (var offlineFavorite in offlineFavorites)
        {
            // Favorites are matched by Id alone; an offline favorite already online is not
            // uploaded, because the online copy is appended below.
            if (onlineFavorites.Any(f => f.Id == offlineFavorite.Id))
                continue;

            var report = await CreateFavoriteAsync(offlineFavorite);

            if (report.Status != CalvinixReportStatus.Created)
            {
                _logger.Error($"Failed to create favorite {offlineFavorite.Name}");
                // A failed upload is logged and left out of the result, but its local entry is
                // kept.
                continue;
            }

            // The local entry stored under the old Id is replaced with the favorite the server
            // returned.
            _localFavoriteManager.ReplaceLocalFavorite(report.Data, offlineFavorite.Id);

            favoriteList.Add(report.Data);
        }

        // The result lists newly uploaded favorites first, then every online favorite.
        favoriteList.AddRange(onlineFavorites.Cast<Favorite>());

        foreach (var onlineFavorite in onlineFavorites)
        {
            if (offlineFavorites.Any(f => f.Id == onlineFavorite.Id))
                continue;

            _localFavoriteManager.AddFavorite(onlineFavorite);
        }

        return favoriteList;
    }

    /// <summary>
    /// Listed parameters are kept out of the dump, so presets carry no read-only device state and
    /// no password.
    /// </summary>
    private List<UserParameter> GetExcludedUserParametersForFavorite()
    {
        return
        [
            // Read only parameters
            UserParameter.DateHeure,
            UserParameter.Info_ProductName,
            UserParameter.ChargingStatus,
            UserParameter.GasSystemStatus,
            UserParameter.ErrorCode,
            UserParameter.NumberOfErrorsSinceLastReset,
            UserParameter.ErrorControlSum,
            UserParameter.DailyOperatingHours,
            UserParameter.BatteryNominalCapacity,
            UserParameter.BatteryNominalVoltageRated,
            UserParameter.BatteryStateOfCharge,
            UserParameter.BatteryStateOfFunction,
            UserParameter.BatteryEnergyFlowDirection,
            UserParameter.BatteryVoltage,
            UserParameter.HoursOfOperationSinceStart,
            UserParameter.BatteryStateOfChargeInfoMainDisplay,
            UserParameter.BatteryTemperatureInCelsius,
            UserParameter.NetworkStatus,
            UserParameter.DcDcConverterCurrent,
            UserParameter.DcDcConverterVoltage,
            UserParameter.SimCardIccid,
            UserParameter.CurrentPercentage,
            UserParameter.LimitedPercentage,

            UserParameter.WordPassword // Does not push the password to the firmware
        ];
    }
}
