using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;

internal class UnitSystemDTO
{
    [JsonPropertyName("idUnitSystem")]
    public long Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }
}
