using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;

internal class ShareFavoriteDTO
{
    [JsonPropertyName("idFavorite")]
    public long IdFavorite { get; set; }

    [JsonPropertyName("emails")]
    public List<string> Emails { get; set; }
}
