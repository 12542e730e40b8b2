/*
 * Domain country with an English name and an ISO code, and no DomainBase Id.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class Country
{
    public string EnglishName { get; set; }

    public string IsoCode { get; set; }
}
