/*
 * JSON shape of a registered app: the key "idRegisteredAp" binds to Id, alongside the nested
 * application DTO.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;

internal class RegisteredAppDTO
{
    [JsonPropertyName("idRegisteredAp")]
    public long Id { get; set; }

    [JsonPropertyName("application")]
    public ApplicationDTO Application { get; set; }
}
