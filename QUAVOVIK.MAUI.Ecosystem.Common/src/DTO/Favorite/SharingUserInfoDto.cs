/*
 * JSON shape of another user's contact details in the favorites-sharing payload, read and written
 * by System.Text.Json under the keys its attributes set; no property is checked, so a key missing
 * from the payload leaves that property null.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.Favorite;

internal class SharingUserInfoDto
{
    [JsonPropertyName("firstName")]
    public string FirstName { get; set; }

    [JsonPropertyName("lastName")]
    public string LastName { get; set; }

    [JsonPropertyName("email")]
    public string Email { get; set; }

    [JsonPropertyName("companyName")]
    public string CompanyName { get; set; }

    [JsonPropertyName("phoneNumber")]
    public string PhoneNumber { get; set; }

    [JsonPropertyName("country")]
    public string Country { get; set; }

    /// <summary>
    /// The key is spelled countryISOCode here but countryIsoCode in UserDTO, and the attribute, not
    /// the property name, decides the key.
    /// </summary>
    [JsonPropertyName("countryISOCode")]
    public string CountryISOCode { get; set; }
}
