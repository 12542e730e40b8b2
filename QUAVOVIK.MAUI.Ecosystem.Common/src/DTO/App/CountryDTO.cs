/*
 * JSON shape of a country: the "name" key fills EnglishName and "isoCode" fills IsoCode.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;

internal class CountryDTO
{
    [JsonPropertyName("name")]
    public string EnglishName { get; set; }

    [JsonPropertyName("isoCode")]
    public string IsoCode { get; set; }
}
