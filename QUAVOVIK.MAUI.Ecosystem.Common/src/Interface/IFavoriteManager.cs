/*
 * A contract for favorite and preset storage and for sharing favorites. Every call returns a
 * report that may be null. Most calls also return data that may be null. Favorites and presets are
 * identified by long ids. Sharing takes one favorite plus recipient emails and returns one result
 * per recipient. DeleteFavoriteOrPresetAsync combines the two delete calls, using the flag to
 * choose between them.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Report;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Interface
{
    public interface IFavoriteManager : IManagerBase
    {
        Task<CalvinixReportWithData<List<SharingFavoriteResult>>?> ShareFavoriteAsync(SharingFavorite toShare);
        Task<CalvinixReportWithData<List<Domain.Favorite.Favorite>>?> GetSharedFavorites();
        Task<CalvinixReport?> RemoveSharingAsync(long idFavorite);
        /// <summary>
        /// Presets use the same Favorite type as favorites. The Preset property tells them apart.
        /// </summary>
        Task<CalvinixReportWithData<Domain.Favorite.Favorite?>?> CreatePresetAsync(Domain.Favorite.Favorite presetToCreate);
        Task<CalvinixReportWithData<List<Domain.Favorite.Favorite>>?> GetPresets();
        Task<CalvinixReport?> DeletePresetAsync(long idPreset);
        Task<CalvinixReportWithData<Domain.Favorite.Favorite?>?> PresetDetailsAsync(long idPreset);
        Task<CalvinixReportWithData<List<Domain.Favorite.Favorite>>?> ListFavoritesAsync();
        Task<CalvinixReportWithData<Domain.Favorite.Favorite?>?> FavoriteDetailsAsync(long idFavorite);
        Task<CalvinixReport?> DeleteFavoriteAsync(long idFavorite);
        Task<CalvinixReportWithData<Domain.Favorite.Favorite?>?> UpdateFavoriteAsync(Domain.Favorite.Favorite favorite);
        Task<CalvinixReportWithData<Domain.Favorite.Favorite?>?> CreateFavoriteAsync(Domain.Favorite.Favorite favorite);
        Task<CalvinixReport?> DeleteFavoriteOrPresetAsync(long idFavorite, bool preset);
    }
}
