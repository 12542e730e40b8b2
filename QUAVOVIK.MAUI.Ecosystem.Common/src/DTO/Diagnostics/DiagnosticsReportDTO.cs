/*
 * JSON body of a diagnostics report that mirrors the domain DiagnosticsReport property for
 * property, with PascalCase keys spelled exactly as in the attributes.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Diagnostics;

internal class DiagnosticsReportDTO
{
    [JsonPropertyName("SubmiterName")]
    public string SubmitterName { get; set; }

    [JsonPropertyName("SubmiterCompanyName")]
    public string SubmitterCompanyName { get; set; }

    [JsonPropertyName("CanNumber")]
    public string? CanNumber { get; set; }

    [JsonPropertyName("SupportTeamEMail")]
    public string SupportTeamEMail { get; set; }

    [JsonPropertyName("CustomerEMail")]
    public string? CustomerEMail { get; set; }

    [JsonPropertyName("InstallerEMail")]
    public string? InstallerEMail { get; set; }

    /// <summary>
    /// Both report fields hold JSON text that is sent as escaped strings, not as nested objects.
    /// </summary>
    [JsonPropertyName("CustomerReportJson")]
    public string CustomerReportJson { get; set; }

    [JsonPropertyName("SupportReportJson")]
    public string SupportReportJson { get; set; }

    [JsonPropertyName("EventLogData")]
    public string? EventLogData { get; set; }

    /// <summary>
    /// System.Text.Json writes each byte[] as a Base64 string, so the attachments travel as an
    /// array of Base64 strings.
    /// </summary>
    [JsonPropertyName("PictureAttachments")]
    public List<byte[]>? PictureAttachments { get; set; }
}
