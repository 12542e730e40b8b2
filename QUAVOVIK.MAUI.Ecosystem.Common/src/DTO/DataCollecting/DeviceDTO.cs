/*
 * JSON carrying a device's CanId as an unsigned 32-bit number.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.DataCollecting;

internal class DeviceDTO
{
    [JsonPropertyName("canId")]
    public uint CanId { get; set; }
}
