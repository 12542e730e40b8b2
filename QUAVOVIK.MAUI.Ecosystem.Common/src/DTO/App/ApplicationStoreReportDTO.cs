using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;

internal class ApplicationStoreReportDTO
{
    [JsonPropertyName("versionNumber")]
    public string VersionNumber { get; set; }

    [JsonPropertyName("urlStore")]
    public string UrlStore { get; set; }
}
