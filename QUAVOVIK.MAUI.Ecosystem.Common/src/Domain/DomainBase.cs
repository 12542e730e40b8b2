/*
 * Abstract base that gives domain types a shared long Id.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain;

public abstract class DomainBase
{
    public long Id { get; set; }
}
