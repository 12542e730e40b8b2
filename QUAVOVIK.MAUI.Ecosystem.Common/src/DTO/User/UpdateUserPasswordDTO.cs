/*
 * Request body for a password change, carrying the current and the new password under the keys
 * oldPassword and newPassword.
 */
using System.Text.Json.Serialization;

namespace QUAVOVIK.MAUI.Ecosystem.Common.DTO.User;

internal class UpdateUserPasswordDTO
{
    [JsonPropertyName("oldPassword")]
    public string OldPassword { get; set; }

    [JsonPropertyName("newPassword")]
    public string NewPassword { get; set; }
}
