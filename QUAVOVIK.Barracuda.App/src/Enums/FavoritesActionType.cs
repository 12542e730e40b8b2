/*
 * Favorite actions numbered 0 to 5; the default value is Apply.
 */
namespace QUAVOVIK.Barracuda.App.Enums;

public enum FavoritesActionType
{
    Apply,
    Share,
    Rename,
    Delete,
    Import,
    ImportApply
}
