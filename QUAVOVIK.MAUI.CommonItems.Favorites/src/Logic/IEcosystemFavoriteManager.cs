/*
 * Extends the shared favorite manager contract with preset creation and merging offline and online
 * favorite lists into one list.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;
using QUAVOVIK.MAUI.Ecosystem.Common.Interface;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.Logic;

public interface IEcosystemFavoriteManager : IFavoriteManager 
{
    Task<bool> CreateNewPreset(string name);
    Task<List<Favorite>> SynchronizeLocalAndOnlineFavorite(List<Favorite> offlineFavorites, List<Favorite> onlineFavorites);
}
