/*
 * JSON for one event-log entry: an error identifier, a count and a day value, each an unsigned
 * 16-bit number.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Diagnostics;

internal class EventLogDTO
{
    [JsonPropertyName("errorIdentifier")]
    public ushort ErrorIdentifier { get; set; }

    [JsonPropertyName("count")]
    public ushort Count { get; set; }

    [JsonPropertyName("days")]
    public ushort Days { get; set; }
}
