namespace QUAVOVIK.Barracuda.App.Models;
/// <summary>
/// Entspricht den möglichen Profileinstellungen.
/// </summary>
public enum UserProfileSettingsType
{
    Unknown,
    Firstname,
    Lastname,
    Company,
    Email,
    Phone,
    Country,
    Language,
    Units
}
