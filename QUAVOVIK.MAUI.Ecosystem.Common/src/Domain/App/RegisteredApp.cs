/*
 * Domain registered app: an inherited Id wrapping one application record.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class RegisteredApp : DomainBase
{
    public QuavovikApplication Application { get; set; }
}
