/*
 * JSON for one collection: the session id, the device, and a map from string keys to data entries,
 * which may be null.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.DataCollecting;

internal class DataToCollectDTO
{
    [JsonPropertyName("idSession")]
    public Guid IdSession { get; set; }

    [JsonPropertyName("device")]
    public DeviceDTO Device { get; set; }

    [JsonPropertyName("data")]
    public Dictionary<string, DataInfoDTO>? Data { get; set; }
}
