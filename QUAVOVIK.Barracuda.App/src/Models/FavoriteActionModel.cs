/*
 * Describes one favorites action: its action type plus the text and image it carries.
 */
using QUAVOVIK.Barracuda.App.Enums;

namespace QUAVOVIK.Barracuda.App.Models;

public class FavoriteActionModel
{
    public FavoritesActionType ActionType { get; set; }
    public string DisplayedText { get; set; }
    public string Image { get; set; }
}
