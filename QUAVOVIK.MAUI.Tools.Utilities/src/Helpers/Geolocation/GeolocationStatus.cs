/*
 * The outcomes GeolocationHelper reports, of which only Success comes with a Location, while
 * NoLocation means the read worked but the phone held none.
 */
namespace QUAVOVIK.MAUI.Tools.Utilities.Helpers.Geolocation;

public enum GeolocationStatus
{
    Success,
    NoLocation,
    PermissionDenied,
    NotAvailable,
    Error
}
