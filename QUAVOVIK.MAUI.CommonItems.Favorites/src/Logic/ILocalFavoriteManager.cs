/*
 * Contract for favorites stored locally. It covers edits to stored favorites by id, and applying a
 * favorite either from storage or as passed in, with each apply returning an ApplyFavoriteReport.
 */
using QUAVOVIK.MAUI.CommonItems.Favorites.Domain;
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.Logic;

public interface ILocalFavoriteManager
{
    Task<bool> CreateNewLocalFavorite(string name);
    List<Favorite> GetLocalFavorites();
    void AddFavorite(Favorite favorite);
    bool UpdateLocalFavoriteName(long favoriteId, string newName);
    bool DeleteLocalFavorite(long favoriteToDeleteId);
    Task<ApplyFavoriteReport> ApplyLocalFavorite(long favoriteId);
    Task<ApplyFavoriteReport> ApplyFavorite(Favorite favoriteToApply);
    void ClearAllLocalFavorites();
    bool ReplaceLocalFavorite(Favorite favorite, long oldId);

    /// <summary>
    /// This default implementation approves every favorite, and implementations may supply their
    /// own check. Apply stops when it returns false.
    /// </summary>
    Task<bool> SafetyParamsInFavoriteValidated(Favorite favoriteToApply)
    {
        return Task.FromResult(true);
    }
}
