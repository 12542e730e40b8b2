/*
 * Domain language with a name and a code, plus the inherited Id.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class Language : DomainBase
{
    public string Name { get; set; }
    public string Code { get; set; }
}
