/*
 * Holds the old and new password strings for a password change.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;

public class UpdateUserPassword
{
    public string OldPassword { get; set; }
    public string NewPassword { get; set; }
}
