/*
 * Support contact details: a name, a phone number and an email, all plain strings.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class SupportZoneInfo
{
    public string Name { get; set; }
    public string Phone { get; set; }
    public string Email { get; set; }
}
