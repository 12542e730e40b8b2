namespace QUAVOVIK.MAUI.Tools.Utilities.Helpers.Geolocation;

/// <summary>
/// Outcome of a location request: Location is set when Status is Success.
/// </summary>
public class GeolocationReport
{
    public GeolocationStatus Status { get; set; }

    public Location Location { get; set; }
}
