/*
 * JSON shape of a role, with optional nested application and user objects.
 */
using System.Text.Json.Serialization;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.User;

internal class RoleDTO
{
    /// <summary>
    /// The wire key idRole fills Id.
    /// </summary>
    [JsonPropertyName("idRole")]
    public long Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("code")]
    public string Code { get; set; }

    [JsonPropertyName("application")]
    public ApplicationDTO? Application { get; set; }

    /// <summary>
    /// UserDTO.Roles holds RoleDTOs in turn, so a graph where this user lists this role again makes
    /// default serialization fail with a cycle error.
    /// </summary>
    [JsonPropertyName("user")]
    public UserDTO? User { get; set; }
}
