/*
 * Domain record holding a version number and a store URL, along with the inherited Id.
 */
namespace QUAVOVIK.MAUI.Ecosystem.Common.Domain.App;

public class ApplicationStoreReport : DomainBase
{
    public string VersionNumber { get; set; }
    public string UrlStore { get; set; }
}
