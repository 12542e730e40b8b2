using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Authentication;

internal class LogonResultDTO
{
    [JsonPropertyName("status")]
    public LogonStatus Status { get; set; }

    [JsonPropertyName("failedCount")]
    public int FailedCount { get; set; }

    [JsonPropertyName("maxLogonAllowed")]
    public int MaxLogonAllowed { get; set; }

    [JsonPropertyName("securityCode")]
    public string SecurityCode { get; set; }

    [JsonPropertyName("webToken")]
    public string WebToken { get; set; }

    [JsonPropertyName("validityDate")]
    public long ValidityDate { get; set; }

    [JsonPropertyName("refreshToken")]
    public string RefreshToken { get; set; }
}
