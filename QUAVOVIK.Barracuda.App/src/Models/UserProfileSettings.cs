/*
 * Settings row tagged with a user profile settings type.
 */
namespace QUAVOVIK.Barracuda.App.Models;

public class UserProfileSettings : SettingsModel
{
    public UserProfileSettingsType Type { get; set; }
}
