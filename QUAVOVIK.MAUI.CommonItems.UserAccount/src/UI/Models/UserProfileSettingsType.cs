/*
 * Enumerates the profile fields a settings entry can refer to, with Unknown as the zero default.
 */
namespace QUAVOVIK.MAUI.CommonItems.UserAccount.UI.Models;

internal enum UserProfileSettingsType
{
    Unknown = 0,
    Firstname = 1,
    Lastname = 2,
    Company = 3,
    Email = 4,
    Phone = 5,
    Country = 6,
    Language = 7,
    Units = 8,
}
