/*
 * Holds a user's account details, session token with its expiry, permission flags and preferences
 * as plain settable properties.
 */
using System;
using QUAVOVIK.Teldabex.Domain.Data;

namespace QUAVOVIK.Teldabex.Domain.User;

public class UserInfo
{
    public string Email { get; set; }
    public string Password { get; set; }
    public string Language { get; set; }
    public string Firstname { get; set; }
    public string CountryIsoCode { get; set; }
    public string Token { get; set; }
    public bool IsAdmin { get; set; }
    public bool CanCreatePreset { get; set; }
    public UnitsSystem UnitsSystem { get; set; }
    /// <summary>
    /// Until it is assigned, this property is DateTime.MinValue.
    /// </summary>
    public DateTime TokenMaxValidityDate { get; set; }
}
