/*
 * Reads the phone's last known location without asking for a new fix, and reports why there is none
 * (no location yet, permission refused, location off or unsupported, other failure) instead of
 * throwing, so that callers can go on without it.
 */
namespace QUAVOVIK.MAUI.Tools.Utilities.Helpers.Geolocation;

public static class GeolocationHelper
{
    public static async Task<GeolocationReport> GetLastKnownLocation()
    {
        try
        {
            var location = await Microsoft.Maui.Devices.Sensors.Geolocation.Default.GetLastKnownLocationAsync();
            return new GeolocationReport
            {
                Status = location == null ? GeolocationStatus.NoLocation : GeolocationStatus.Success,
                Location = location
            };
        }
        catch (PermissionException)
        {
            return new GeolocationReport { Status = GeolocationStatus.PermissionDenied };
        }
        catch (Exception e) when (e is FeatureNotEnabledException or FeatureNotSupportedException)
        {
            return new GeolocationReport { Status = GeolocationStatus.NotAvailable };
        }
        catch (Exception)
        {
            return new GeolocationReport { Status = GeolocationStatus.Error };
        }
    }
}
