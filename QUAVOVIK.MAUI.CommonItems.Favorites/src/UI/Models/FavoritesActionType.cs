/*
 * The six actions a favorite can offer; FavoriteActionHelper maps each to icons.
 */
namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Models;

internal enum FavoritesActionType
{
    Apply,
    Share,
    Rename,
    Delete,
    Import,
    ImportApply
}
