/*
 * Domain role with a name and a code, linked to one user and one application.
 */
using QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.User;

public class Role : DomainBase
{
    public string Name { get; set; }
    public string Code { get; set; }
    public User User { get; set; }
    public QuavovikApplication Application { get; set; }
}
