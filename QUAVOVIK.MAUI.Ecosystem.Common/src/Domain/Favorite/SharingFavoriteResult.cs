/*
 * One sharing entry: a favorite id, an optional sharing id, one email, and nullable creation and
 * deletion times.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;

public class SharingFavoriteResult
{
    public long IdFavorite { get; set; }
    public long? IdSharing { get; set; }
    public string Email { get; set; }
    public DateTime? CreatedAt { get; set; }
    public DateTime? DeletedAt { get; set; }
}
