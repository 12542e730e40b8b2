/*
 * Domain application record: a code, a name and two integer settings, TwoFactorDelay and
 * MaxLogonFailure, plus the Id.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class QuavovikApplication : DomainBase
{
    public string Code { get; set; }
    public string Name { get; set; }
    public int TwoFactorDelay { get; set; }
    public int MaxLogonFailure { get; set; }
}
