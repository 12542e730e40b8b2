/*
 * Carries apply progress: current and maximum counts, a completion flag and optional error texts.
 */
namespace QUAVOVIK.MAUI.CommonItems.Favorites.Domain;

public class ApplyFavoriteProgressionData
{
    public int CurrentProcessing { get; set; }

    public int MaxToProcess { get; set; }

    public bool Completed { get; set; }
    
    public List<string>? Errors { get; set; }
}
