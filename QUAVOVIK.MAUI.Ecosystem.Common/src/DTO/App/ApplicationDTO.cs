using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;

internal class ApplicationDTO
{
    [JsonPropertyName("idApplication")]
    public long Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("code")]
    public string Code { get; set; }

    [JsonPropertyName("maxLogonFailure")]
    public int MaxLogonFailure { get; set; }

    [JsonPropertyName("twoFactorDelay")]
    public int TwoFactorDelay { get; set; }
}
