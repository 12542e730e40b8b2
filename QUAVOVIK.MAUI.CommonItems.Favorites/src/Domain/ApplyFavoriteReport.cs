/*
 * Result of applying a favorite: a success flag and optional error texts.
 */
namespace QUAVOVIK.MAUI.CommonItems.Favorites.Domain;

public class ApplyFavoriteReport
{
    public bool Success { get; set; }
    public List<string>? Errors { get; set; }
}
