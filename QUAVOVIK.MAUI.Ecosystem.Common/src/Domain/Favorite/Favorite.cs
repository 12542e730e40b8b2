/*
 * Domain favorite: metadata, JSON text, the owner, a sharing id, timestamps, and an optional
 * int-keyed map of values.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.Favorite;

public class Favorite : DomainBase
{
    public string Name { get; set; }
    public string FirmwareVersion { get; set; }
    public string JSon { get; set; }
    public bool Preset { get; set; }
    public string ApplicationCode { get; set; }
    public SharingUserInfo RegisteredUser { get; set; }
    public long? IdSharingFavorite { get; set; }
    /// <summary>
    /// This is non-nullable, so an unset value is DateTime.MinValue.
    /// </summary>
    public DateTime CreatedAt { get; set; }
    public DateTime? DeletedAt { get; set; }
    public Dictionary<int, string>? FavoriteValues { get; set; }
}
