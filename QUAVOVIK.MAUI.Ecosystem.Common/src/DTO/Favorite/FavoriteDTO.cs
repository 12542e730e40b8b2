/*
 * JSON shape of a favorite, with the owner as a nested sharing-user DTO and an optional sharing
 * id, creator email and timestamps.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;

internal class FavoriteDTO
{
    [JsonPropertyName("idFavorite")]
    public long Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("firmwareVersion")]
    public string FirmwareVersion { get; set; }

    /// <summary>
    /// The key is "jSon" in exactly this casing; System.Text.Json matches names case-sensitively by
    /// default.
    /// </summary>
    [JsonPropertyName("jSon")]
    public string JSon { get; set; }

    [JsonPropertyName("preset")]
    public bool Preset { get; set; }

    [JsonPropertyName("applicationCode")]
    public string ApplicationCode { get; set; }

    [JsonPropertyName("registeredUser")]
    public SharingUserInfoDto RegisteredUser { get; set; }

    [JsonPropertyName("creatorEmail")]
    public string? creatorEmail { get; set; }

    [JsonPropertyName("idSharingFavorite")]
    public long? IdSharingFavorite { get; set; }

    /// <summary>
    /// This is nullable while domain Favorite.CreatedAt is not, so any mapping to it has to handle
    /// null.
    /// </summary>
    [JsonPropertyName("createdAt")]
    public DateTime? CreatedAt { get; set; }

    [JsonPropertyName("deletedAt")]
    public DateTime? DeletedAt { get; set; }
}
