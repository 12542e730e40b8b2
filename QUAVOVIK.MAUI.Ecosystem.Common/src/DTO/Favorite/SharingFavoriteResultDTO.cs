using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;

internal class SharingFavoriteResultDTO
{
    [JsonPropertyName("idFavorite")]
    public long IdFavorite { get; set; }

    [JsonPropertyName("email")]
    public string Email { get; set; }

    [JsonPropertyName("idSharing")]
    public long? IdSharing { get; set; }
}
