/*
 * JSON shape of a user account as System.Text.Json reads and writes it, with the user's roles,
 * apps, parameters and regional settings nested as optional objects or lists. The keys use
 * lowercase spellings such as lastname and firstname, unlike SharingUserInfoDto's lastName, so the
 * two types can't share payloads.
 */
using System.Text.Json.Serialization;
using QUAVOVIK.MAUI.Ecosystem.Common.DTO.App;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.User;

internal class UserDTO
{
    /// <summary>
    /// The wire key idUser fills Id, which is 0 when the key is absent.
    /// </summary>
    [JsonPropertyName("idUser")]
    public long Id { get; set; }

    [JsonPropertyName("lastname")]
    public string Lastname { get; set; }

    [JsonPropertyName("firstname")]
    public string Firstname { get; set; }

    [JsonPropertyName("email")]
    public string Email { get; set; }

    /// <summary>
    /// Nullable, unlike Email, so a payload without newEmail deserializes to null.
    /// </summary>
    [JsonPropertyName("newEmail")]
    public string? NewEmail { get; set; }

    [JsonPropertyName("password")]
    public string Password { get; set; }

    [JsonPropertyName("company")]
    public string Company { get; set; }

    [JsonPropertyName("phone")]
    public string Phone { get; set; }

    [JsonPropertyName("country")]
    public string Country { get; set; }

    [JsonPropertyName("countryIsoCode")]
    public string CountryIsoCode { get; set; }

    /// <summary>
    /// The nested lists and objects below are all nullable, so callers must null-check them before
    /// iterating or reading.
    /// </summary>
    [JsonPropertyName("parameters")]
    public List<ParameterDTO>? Parameters { get; set; }

    /// <summary>
    /// Stays false when the key is absent.
    /// </summary>
    [JsonPropertyName("handShaked")]
    public bool HandShaked { get; set; }

    [JsonPropertyName("roles")]
    public List<RoleDTO>? Roles { get; set; }

    [JsonPropertyName("apps")]
    public List<RegisteredAppDTO>? Apps { get; set; }

    [JsonPropertyName("unitSystem")]
    public UnitSystemDTO? UnitSystem { get; set; }

    [JsonPropertyName("language")]
    public LanguageDTO? Language { get; set; }

    [JsonPropertyName("supportZoneInfo")]
    public SupportZoneInfoDTO? SupportZoneInfo { get; set; }
}
