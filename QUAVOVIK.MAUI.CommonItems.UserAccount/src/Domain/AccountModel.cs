/*
 * Groups a User instance, created empty by default, with unit and country-code strings.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;

namespace QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;

internal class AccountModel
{
    public User User { get; set; } = new();

    public string Unit { get; set; }

    public string CountryCode { get; set; }
}
