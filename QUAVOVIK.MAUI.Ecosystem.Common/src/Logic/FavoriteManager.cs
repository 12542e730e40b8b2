/*
 * Wraps the favorites REST API under v3 paths: sharing favorites, presets and the user's own
 * favorites. Each public method returns a CannotExecute report when the base guard refuses.
 * Otherwise it converts the domain object to a DTO with FavoriteConverter, calls the shared
 * RestCommunicator, and builds a report whose Status comes from GetStatus and whose Data is the
 * converted response body. Deletes return a status only. DeleteFavoriteOrPresetAsync just
 * dispatches to one of the two delete methods, so the guard is checked inside whichever one runs.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Logic;

using Converters;
using DTO.Favorite;
using Favorite = QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;

/// <summary>
/// Domain types are written Favorite.Favorite because the alias Favorite names the namespace, and
/// the class inside it has the same name.
/// </summary>
public abstract class FavoriteManager : ManagerBase, IFavoriteManager
{
    protected FavoriteManager(string apiUrl) : base(apiUrl)
    {
    }

    /// <summary>
    /// Posts the converted share request and expects one result per sharing back. Status and Data
    /// are filled separately from the same response, so callers should read Status before relying
    /// on Data.
    /// </summary>
    public async Task<CalvinixReportWithData<List<SharingFavoriteResult>>> ShareFavoriteAsync(
        SharingFavorite toShare)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<List<SharingFavoriteResult>>>(CalvinixReportStatus.CannotExecute);
        }
        
        var result =
            await RestCommunicator.Post<ShareFavoriteDTO, List<SharingFavoriteResultDTO>>("v3/favorite/sharing", FavoriteConverter.Convert(toShare));

        return new CalvinixReportWithData<List<SharingFavoriteResult>>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// Sends a GET to the same sharing path that ShareFavoriteAsync posts to, and returns the
    /// listed favorites as domain objects.
    /// </summary>
    public async Task<CalvinixReportWithData<List<Favorite.Favorite>>> GetSharedFavorites()
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<List<Favorite.Favorite>>>(CalvinixReportStatus.CannotExecute);
        }
        
        var result =
            await RestCommunicator.Get<List<FavoriteDTO>>("v3/favorite/sharing");
        
        return new CalvinixReportWithData<List<Favorite.Favorite>>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// The id goes straight into the path, so 42 gives a DELETE on v3/favorite/sharing/42, and only
    /// a status comes back.
    /// </summary>
    public async Task<CalvinixReport> RemoveSharingAsync(long idFavorite)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);
        }

        var result = await RestCommunicator.Delete($"v3/favorite/sharing/{idFavorite}");

        return GetReport(result);
    }
    
    /// <summary>
    /// Presets use the same FavoriteDTO as favorites. The server's response DTO, not the input, is
    /// converted and returned as Data.
    /// </summary>
    public async Task<CalvinixReportWithData<Favorite.Favorite>> CreatePresetAsync(Favorite.Favorite presetToCreate)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<Favorite.Favorite>>(CalvinixReportStatus.CannotExecute);
        }
        
        var result =
            await RestCommunicator.Post<FavoriteDTO, FavoriteDTO>("v3/favorite/preset",
                FavoriteConverter.Convert(presetToCreate));

        return new CalvinixReportWithData<Favorite.Favorite>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// Same pattern as DeleteFavoriteAsync, but under the preset path.
    /// </summary>
    public async Task<CalvinixReport> DeletePresetAsync(long idPreset)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);
        }
        
        var result = await RestCommunicator.Delete($"v3/favorite/preset/{idPreset}");

        return GetReport(result);
    }

    /// <summary>
    /// Lists presets the same way ListFavoritesAsync lists favorites, using the preset path.
    /// </summary>
    public async Task<CalvinixReportWithData<List<Favorite.Favorite>>> GetPresets()
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<List<Favorite.Favorite>>>(CalvinixReportStatus.CannotExecute);
        }
        
        var result =
            await RestCommunicator.Get<List<FavoriteDTO>>("v3/favorite/preset");
        
        return new CalvinixReportWithData<List<Favorite.Favorite>>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// The preset id goes into the path, so 5 gives a GET on v3/favorite/preset/5.
    /// </summary>
    public async Task<CalvinixReportWithData<Favorite.Favorite>> PresetDetailsAsync(long idPreset)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<Favorite.Favorite>>(CalvinixReportStatus.CannotExecute);
        }
        
        var result = await RestCommunicator.Get<FavoriteDTO>($"v3/favorite/preset/{idPreset}");

        return new CalvinixReportWithData<Favorite.Favorite>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// Sends a GET to the collection path with no paging parameters and converts the whole list.
    /// </summary>
    public async Task<CalvinixReportWithData<List<Favorite.Favorite>>> ListFavoritesAsync()
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<List<Favorite.Favorite>>>(CalvinixReportStatus.CannotExecute);
        }
        
        var result = await RestCommunicator.Get<List<FavoriteDTO>>("v3/favorite");

        return new CalvinixReportWithData<List<Favorite.Favorite>>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// Reads a single favorite by id from v3/favorite/{id}.
    /// </summary>
    public async Task<CalvinixReportWithData<Favorite.Favorite>> FavoriteDetailsAsync(long idFavorite)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<Favorite.Favorite>>(CalvinixReportStatus.CannotExecute);
        }
        
        var result = await RestCommunicator.Get<FavoriteDTO>($"v3/favorite/{idFavorite}");

        return new CalvinixReportWithData<Favorite.Favorite>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// The update uses PUT on the collection path v3/favorite, so the favorite's identity must
    /// travel inside the DTO and not in the URL.
    /// </summary>
    public async Task<CalvinixReportWithData<Favorite.Favorite>> UpdateFavoriteAsync(Favorite.Favorite favorite)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<Favorite.Favorite>>(CalvinixReportStatus.CannotExecute);
        }

        var toSend = FavoriteConverter.Convert(favorite);

        var result = await RestCommunicator.Put<FavoriteDTO, FavoriteDTO>("v3/favorite", toSend);

        return new CalvinixReportWithData<Favorite.Favorite>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };

    }

    /// <summary>
    /// Creation posts to the same path that the update sends its PUT to; only the HTTP verb
    /// differs. Data is the server's returned DTO after conversion.
    /// </summary>
    public async Task<CalvinixReportWithData<Favorite.Favorite>> CreateFavoriteAsync(Favorite.Favorite favorite)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReportWithData<Favorite.Favorite>>(CalvinixReportStatus.CannotExecute);
        }
        
        var toSend = FavoriteConverter.Convert(favorite);

        var result = await RestCommunicator.Post<FavoriteDTO, FavoriteDTO>("v3/favorite", toSend);

        return new CalvinixReportWithData<Favorite.Favorite>
        {
            Status = GetStatus(result),
            Data = FavoriteConverter.Convert(result.Data)
        };
    }

    /// <summary>
    /// Returns a status-only report built from the DELETE outcome.
    /// </summary>
    public async Task<CalvinixReport> DeleteFavoriteAsync(long idFavorite)
    {
        if (!CanExecute())
        {
            return GetReport<CalvinixReport>(CalvinixReportStatus.CannotExecute);
        }
        var result = await RestCommunicator.Delete($"v3/favorite/{idFavorite}");

        return GetReport(result);
    }

    /// <summary>
    /// Routes to the preset or the favorite delete. For example, preset=true with id 7 sends a
    /// DELETE to v3/favorite/preset/7, and false sends it to v3/favorite/7.
    /// </summary>
    public async Task<CalvinixReport> DeleteFavoriteOrPresetAsync(long idFavorite, bool preset)
    {
        if (preset)
        {
            return await DeletePresetAsync(idFavorite);
        }

        return await DeleteFavoriteAsync(idFavorite);
    }
}
