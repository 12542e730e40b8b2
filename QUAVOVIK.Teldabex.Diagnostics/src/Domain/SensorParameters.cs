using QUAVOVIK.Teldabex.Domain.Dump;

namespace QUAVOVIK.Teldabex.Diagnostics.Domain
{
    /// <summary>
    /// Sensor data the report shows apart, by the id of the user parameter it is read under
    /// (the reference is the sensor's CAN number, as in the Barracuda report)
    /// </summary>
    public enum SensorParameters : ushort
    {
        SERIAL_NUMBER = UserParameter.CanNumber
    }
}
