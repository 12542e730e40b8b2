/*
 * Domain unit system identified by the inherited Id and a name.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class UnitSystem : DomainBase
{
    public string Name { get; set; }
}
