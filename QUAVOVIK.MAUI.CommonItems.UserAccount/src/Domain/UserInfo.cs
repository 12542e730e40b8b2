/*
 * Defines a user record holding credentials, an expiring token, preferences, rights and support
 * zone, plus a units-system enum.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;

public class UserInfo
{
    public string Email { get; set; }
    public string Password { get; set; }
    public string Language { get; set; }
    public string Firstname { get; set; }
    public string CountryIsoCode { get; set; }
    public SupportZoneInfo SupportZoneInfo { get; set; }
    public string Token { get; set; }
    public bool IsAdmin { get; set; }
    public bool CanCreatePreset { get; set; }
    public UserUnitsSystem UserUnitsSystem { get; set; }
    public DateTime TokenMaxValidityDate { get; set; }
}

public enum UserUnitsSystem
{
    Unknown = 0,
    Metric = 1,
    Imperial = 2,

    // Names the callers use for the values above
    METRIC = Metric,
    /// <summary>
    /// These aliases share values with Metric and Imperial, so Enum.ToString on Imperial may yield
    /// any of its three names; compare values, not strings.
    /// </summary>
    US = Imperial,
    IngUS = Imperial
}
