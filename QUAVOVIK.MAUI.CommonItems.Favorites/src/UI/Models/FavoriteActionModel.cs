/*
 * Holds which favorite action a UI item stands for.
 */
namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;

internal class FavoriteActionModel
{
    public FavoritesActionType ActionType { get; set; }
}
