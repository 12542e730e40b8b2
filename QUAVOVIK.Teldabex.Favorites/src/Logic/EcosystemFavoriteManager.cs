/*
 * Creates presets from the device's current parameter values and keeps local and online favorites
 * consistent. The inherited base methods make the online calls. The local favorite manager and the
 * dump fetcher come from the dependency resolver when the object is built. Preset creation reads a
 * dump and turns it into a favorite. Synchronization uploads favorites that exist only locally,
 * then copies favorites that exist only online into local storage.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Logic;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Logic;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using QUAVOVIK.Teldabex.Dump.Domain;
using QUAVOVIK.Teldabex.Dump.Logic.Interface;
using QUAVOVIK.Teldabex.Logic.Commands;
using QUAVOVIK.Teldabex.Logic.User;
using MetroLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QUAVOVIK.Teldabex.Favorites.Logic;
public class EcosystemFavoriteManager : FavoriteManager, IEcosystemFavoriteManager
{
    private readonly ILocalFavoriteManager _localFavoriteManager;
    private readonly IDumpFetcher _dumpFetcher;

    private readonly ILogger _logger = LoggerFactory.GetLogger("EcosystemFavoriteManager");

    public EcosystemFavoriteManager(string apiUrl) : base(apiUrl)
    {
        // These resolve at construction, so both services must be registered with the resolver
        // before this manager is first created.
        _dumpFetcher = DependencyResolver.Resolve<IDumpFetcher>();
        _localFavoriteManager = DependencyResolver.Resolve<ILocalFavoriteManager>();
    }

    public async Task<bool> CreateNewPreset(string name)
    {
        try
        {
            var dumpReport= await _dumpFetcher.GetDump(AllCommands.GetFavoriteRelatedUserParams(false));
            if (dumpReport == null || !dumpReport.Success)
                return false;

            var favorite = new Favorite
            {
                Name = name,
                FirmwareVersion = AppSessionContext.CurrentFirmwareVersion.ToString(),
                FavoriteValues = dumpReport.Dump.Where(x => x.DumpDataCheckType != DumpDataCheckType.NoCheck).ToDictionary(dumpData => (int)dumpData.UserParameter,
                    dumpData => dumpData.CurrentValue.ToString()),
                Preset = true
            };
            var report = await CreatePresetAsync(favorite);

            return report.Status == CalvinixReportStatus.Successful;
        }
        catch (Exception ex)
        {
            // Any failure, from the dump or the upload, is logged by message only and reported as
            // false.
            _logger.Error("Failed to create favorite preset : "+ex.Message);
            return false;
        }
    }

    public async Task<List<Favorite>> SynchronizeLocalAndOnlineFavorite(List<Favorite> offlineFavorites,
        List<Favorite> onlineFavorites)
    {
        // Null lists count as empty, so a null online list uploads every offline favorite.
        offlineFavorites ??= new List<Favorite>();
        onlineFavorites ??= new List<Favorite>();

        _logger.Debug($"Synchronizing local and online favorites --  offlineFavorites({offlineFavorites.Count}) / onlineFavorites({onlineFavorites.Count}) ");


        List<Favorite> synchronizedFavorites = new();

        foreach (var offlineFavorite in offlineFavorites)
        {
            // Favorites are matched only by Id. An upload that fails is skipped, so that favorite
            // is missing from the returned list.
            if (!onlineFavorites.Any(f => f.Id == offlineFavorite.Id))
            {
                var foundOnlineFavorite = await CreateFavoriteAsync(offlineFavorite);
                if (foundOnlineFavorite.Status != CalvinixReportStatus.Successful)
                {
                    _logger.Error("Failed to create favorite "+offlineFavorite.Name);
                    continue;
                }

                // The server's copy, with its new Id, replaces the local entry stored under the
                // old Id.
                _localFavoriteManager.ReplaceLocalFavorite(foundOnlineFavorite.Data, offlineFavorite.Id);
                synchronizedFavorites.Add(foundOnlineFavorite.Data);
            }
        }

        // For example, with offline {A,B} and online {B,C}, A is uploaded as A' and the result is
        // [A', B, C].
        synchronizedFavorites.AddRange(onlineFavorites);

        foreach (var onlineFavorite in onlineFavorites)
        {
            if (!offlineFavorites.Any(f => f.Id == onlineFavorite.Id))
            {
                // Here C is stored locally, because no offline favorite has its Id.
                _localFavoriteManager.AddFavorite(onlineFavorite);
            }
        }

        return synchronizedFavorites;
    }
}
