/*
 * Domain user: identity and contact fields, preferences, a support zone, optional parameters,
 * roles and registered apps.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;

public class User : DomainBase
{
    public string Lastname { get; set; }
    public string Firstname { get; set; }
    public string Email { get; set; }
    /// <summary>
    /// NewEmail is nullable, while Email is not.
    /// </summary>
    public string? NewEmail { get; set; }
    public string Password { get; set; }
    public string Company { get; set; }
    public string Phone { get; set; }
    public string Country { get; set; }
    public string CountryIsoCode { get; set; }
    public bool Trusted { get; set; }
    public UnitSystem UnitSystem { get; set; }
    public Language Language { get; set; }
    public SupportZoneInfo SupportZoneInfo { get; set; }
    /// <summary>
    /// Parameters is the only list marked nullable; Roles and Apps are not.
    /// </summary>
    public List<Parameter>? Parameters { get; set; }
    public List<Role> Roles { get; set; }
    public List<RegisteredApp> Apps { get; set; }
}
