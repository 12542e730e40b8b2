/*
 * JSON shape of a favorite as returned: like FavoriteDTO, but with the id under IdFavorite and no
 * creator email property.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;

internal class FavoriteResultDTO
{
    [JsonPropertyName("idFavorite")]
    public long IdFavorite { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("firmwareVersion")]
    public string FirmwareVersion { get; set; }

    [JsonPropertyName("jSon")]
    public string JSon { get; set; }

    [JsonPropertyName("preset")]
    public bool Preset { get; set; }

    [JsonPropertyName("applicationCode")]
    public string ApplicationCode { get; set; }

    [JsonPropertyName("registeredUser")]
    public SharingUserInfoDto RegisteredUser { get; set; }

    [JsonPropertyName("idSharingFavorite")]
    public long? IdSharingFavorite { get; set; }

    /// <summary>
    /// This is nullable, unlike domain Favorite.CreatedAt, so a mapping must choose a value when
    /// the JSON omits it or sends null.
    /// </summary>
    [JsonPropertyName("createdAt")]
    public DateTime? CreatedAt { get; set; }

    [JsonPropertyName("deletedAt")]
    public DateTime? DeletedAt { get; set; }
}
